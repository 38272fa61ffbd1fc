/*
 * Drives the in-game menu, the save and load slot panels and the title's Continue through
 * simulated clicks, checking modes on CL17G.ModeCtr_Ref, CL17G.SelectTask_Ref and
 * CL17G.OP_Task_Ref. OpenMenu, MenuButton, Slot and Yes wrap each click, together with the wait
 * for the mode change or the confirmation window to finish. Saved writes the whole GAMEGLOBAL
 * state to menutest.dat and returns it as text, so two moments of a game can be compared as
 * strings. The save-and-load test uses it to show that loading brings back exactly the state that
 * was saved.
 */
using System.IO;
using GALRENEX;
using JaldaFen;
using Xunit;
using OP = GALRENEX.OpeningEndingTask.Mode;

namespace GALRENEX.Tests
{
    /// <summary>The in-game menu, save and load, and the way back to the title.</summary>
    public class MenuSaveLoadTests
    {
        static void OpenMenu(GameRun run)
        {
            // The wait ends only once CurMode is OPTION and the mode change has finished.
            run.Click(1188, 17);
            run.Until(() => CL17G.ModeCtr_Ref.CurMode == CUR_MODE.OPTION && !CL17G.ModeCtr_Ref.IsModeChange(), 600);
        }

        /// <summary>
        /// Buttons are 52 pixels apart from y=101. As the tests use them, 1 saves, 2 loads, 3 goes
        /// to the title and 4 goes back to the map.
        /// </summary>
        static void MenuButton(GameRun run, int i) { run.Click(182, 101 + 52 * i); }

        /// <summary>
        /// Slots sit in two columns 375 apart and in rows 83 apart, with x shifting the whole grid.
        /// Slot 3 at x=490 is clicked at (1042, 191), and slot 13 at x=275 at (827, 606).
        /// </summary>
        static void Slot(GameRun run, int i, int x = 490) { run.Click(x + 177 + 375 * (i % 2), 108 + 83 * (i / 2)); }

        static void Yes(GameRun run)
        {
            // Forty frames let the confirmation window open before (540, 358) is clicked; the wait
            // then lasts until the window is gone.
            run.Frames(40);
            run.Click(540, 358);
            run.Until(() => !CL17G.AlertWindowCtrlTask_Ref.IsEnableWindow(), 600);
        }

        static string Saved()
        {
            // Uses the game's own writer and GAMEGLOBAL.Save(sw, false), then reads the file back
            // as text.
            DdSW sw = new DdSW("menutest.dat");
            GAMEGLOBAL.Save(sw, false);
            sw.End();
            return File.ReadAllText("menutest.dat");
        }

        [Fact]
        public void MenuShowsFactionInfoAndGoesBackByButtonOrRightClick()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                run.ToMap(0);
                OpenMenu(run);
                Assert.Equal(1, CL17G.SelectTask_Ref.FuncNumber);
                Assert.Equal(SelectMode.MODE.INFO_CHECK, CL17G.SelectTask_Ref.CurMode);
                MenuButton(run, 4);
                Assert.True(run.Until(() => CL17G.ModeCtr_Ref.CurMode == CUR_MODE.SLG && !CL17G.ModeCtr_Ref.IsModeChange(), 600));
                OpenMenu(run);
                run.Click(700, 400, 3);
                Assert.True(run.Until(() => CL17G.ModeCtr_Ref.CurMode == CUR_MODE.SLG, 600));
            }
        }

        [Fact]
        public void SaveAfterSomeTurnsAndLoadBackGivesTheSameGame()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect(4);
                run.ToMap(0);
                run.Fastest();
                run.Until(() => GAMEGLOBAL.CurTurn >= 2, 3000);
                OpenMenu(run);
                MenuButton(run, 1);
                Assert.Equal(SelectMode.MODE.SAVE, CL17G.SelectTask_Ref.CurMode);
                // Hovering over slot 3 moves the panel's cursor to 3 before any click.
                run.Move(490 + 177 + 375, 108 + 83);
                object panel = GameRun.Field<object>(CL17G.SelectTask_Ref, "SaveLoadCtrl");
                Assert.Equal(3, GameRun.Field<int>(panel, "CursolDataNum"));
                // Taken at the moment of saving. After 600 more frames on the map the state must
                // differ, and loading slot 3 must bring back exactly this text.
                string before = Saved();
                Slot(run, 3);
                Assert.True(CL17G.AlertWindowCtrlTask_Ref.IsEnableWindow());
                Yes(run);
                // IsInit false marks slot 3 as used. The save file and a Latest mark in
                // control.dat are checked on disk.
                Assert.False(CL17G.SaveLoadCtrl.SaveDataList[3].IsInit);
                Assert.True(File.Exists("data/save/3.dat"));
                Assert.Contains("Latest", File.ReadAllText("data/save/control.dat"));
                MenuButton(run, 4);
                run.Until(() => CL17G.ModeCtr_Ref.CurMode == CUR_MODE.SLG && !CL17G.ModeCtr_Ref.IsModeChange(), 600);
                run.Frames(600);
                Assert.NotEqual(before, Saved());

                OpenMenu(run);
                MenuButton(run, 2);
                Slot(run, 3);
                Yes(run);
                Assert.Equal(before, Saved());
                Assert.True(run.Until(() => CL17G.ModeCtr_Ref.CurMode == CUR_MODE.SLG && !CL17G.ModeCtr_Ref.IsModeChange(), 600));

                // The same save loads from the title's Continue after going back to the title.
                OpenMenu(run);
                MenuButton(run, 3);
                Yes(run);
                run.Until(() => CL17G.OP_Task_Ref.FuncNumber == 2 && CL17G.OP_Task_Ref.CurMode == OP.TITLE, 600);
                run.Click(1177, 102);
                run.Until(() => CL17G.ModeCtr_Ref.CurMode == CUR_MODE.LOAD && !CL17G.ModeCtr_Ref.IsModeChange(), 600);
                Slot(run, 3, 275);
                Yes(run);
                Assert.True(run.Until(() => CL17G.ModeCtr_Ref.CurMode == CUR_MODE.SLG && !CL17G.ModeCtr_Ref.IsModeChange(), 600));
                // Loaded through the title's Continue, the game is back at turn 2 with player
                // faction 0.
                Assert.Equal(2, GAMEGLOBAL.CurTurn);
                Assert.Equal(0, GAMEGLOBAL.PlayerSeiryoku);
            }
        }

        [Fact]
        public void TitleContinueCannotChooseAnEmptySlotAndRightClickReturns()
        {
            using (GameRun run = new GameRun())
            {
                run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.TITLE);
                run.Click(1177, 102);
                run.Until(() => CL17G.ModeCtr_Ref.CurMode == CUR_MODE.LOAD && !CL17G.ModeCtr_Ref.IsModeChange(), 600);
                // Slot 13 is unused, so clicking it opens no confirmation window.
                Assert.True(CL17G.SaveLoadCtrl.SaveDataList[13].IsInit);
                Slot(run, 13, 275);
                Assert.False(CL17G.AlertWindowCtrlTask_Ref.IsEnableWindow());
                run.Click(700, 400, 3);
                Assert.True(run.Until(() => CL17G.OP_Task_Ref.FuncNumber == 2 && CL17G.OP_Task_Ref.CurMode == OP.TITLE, 600));
            }
        }

        [Fact]
        public void MenuReturnsToTitleAfterConfirming()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                run.ToMap(0);
                OpenMenu(run);
                MenuButton(run, 3);
                Yes(run);
                Assert.True(run.Until(() => CL17G.OP_Task_Ref.FuncNumber == 2 && CL17G.OP_Task_Ref.CurMode == OP.TITLE, 600));
                Assert.Equal(0, CL17G.SLG_Task_Ref.FuncNumber);
            }
        }
    }
}
