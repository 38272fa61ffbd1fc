/*
 * Walks the start-up path through simulated input: logo to title, the three title buttons, the
 * story text, the game setup with scenario, level and clear condition, faction choice, and the
 * first look at the map. Each check waits with run.Until on the OP task's mode, the mode
 * controller or the interface, and some read private fields by name through GameRun.Field. The
 * title buttons sit at x=1177, 50 pixels apart from y=52: new game, continue and quit.
 */
using GALRENEX;
using JaldaFen;
using Xunit;
using OP = GALRENEX.OpeningEndingTask.Mode;

namespace GALRENEX.Tests
{
    /// <summary>The way from the program's start to the map.</summary>
    public class StartTests
    {
        [Fact]
        public void StartShowsLogoThenTitle()
        {
            using (GameRun run = new GameRun())
            {
                // The logo must appear within a limit of 10 and the title within 600.
                Assert.True(run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.LOGO_ANIMATION, 10));
                Assert.True(run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.TITLE, 600));
            }
        }

        [Fact]
        public void TitleMenuNewGameContinueQuit()
        {
            using (GameRun run = new GameRun())
            {
                run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.TITLE);
                run.Click(1177, 52);
                Assert.True(run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.GAMESTART_MAIN));
            }
            // A fresh GameRun for each button, since each button leaves the title.
            using (GameRun run = new GameRun())
            {
                run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.TITLE);
                run.Click(1177, 102);
                Assert.True(run.Until(() => CL17G.ModeCtr_Ref.CurMode == CUR_MODE.LOAD));
            }
            using (GameRun run = new GameRun())
            {
                run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.TITLE);
                run.Click(1177, 152);
                // Quit ends the main loop, which shows as run.Main.IsEnd.
                Assert.True(run.Until(() => run.Main.IsEnd));
            }
        }

        [Fact]
        public void StoryIntroClickGoesOnOnlyOnceEveryLineShows()
        {
            using (GameRun run = new GameRun())
            {
                run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.TITLE);
                run.Click(1177, 52);
                run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.GAMESTART_MAIN);
                // A click before all lines are drawn keeps GAMESTART_MAIN. Once CurDrawMaxLine
                // passes 17, a click moves on to faction select, with the interface at FuncNumber
                // 2.
                run.Click(600, 400);
                Assert.Equal(OP.GAMESTART_MAIN, CL17G.OP_Task_Ref.CurMode);
                run.Until(() => GameRun.Field<int>(CL17G.OP_Task_Ref, "CurDrawMaxLine") > 17, 1200);
                run.Click(600, 400);
                Assert.True(run.Until(() => CL17G.ModeCtr_Ref.CurMode == CUR_MODE.SELECT_SEIRYOKU && CL17G.Interface_Ref.FuncNumber == 2));
            }
        }

        [Fact]
        public void GameSetupScenarioRebuildsTheWorldThenLevelConditionAndOk()
        {
            using (GameRun run = new GameRun())
            {
                // As after a game played on the third scenario.
                GAMEGLOBAL.GameSenarioMode = 2;
                run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.TITLE);
                run.Click(1177, 52);
                run.Until(() => GameRun.Field<int>(CL17G.OP_Task_Ref, "CurDrawMaxLine") > 17, 1200);
                run.Click(600, 400);
                run.Until(() => GameRun.Field<int>(CL17G.Interface_Ref.GameLevelCtrl, "Status") == 1);
                // Entering setup resets the scenario to 0 and rebuilds the points: point 1 for
                // faction 0, point 4 independent.
                Assert.Equal(0, GAMEGLOBAL.GameSenarioMode);
                Assert.Equal(0, GAMEGLOBAL.MapPo[1].CurSeiryoku);
                Assert.Equal(CL17C.DOKURITU_SEIRYOKU, GAMEGLOBAL.MapPo[4].CurSeiryoku);
                // The second scenario button at (638, 187) sets mode 1 and rebuilds the points at
                // once.
                run.Click(421 + 217, 187);
                Assert.Equal(1, GAMEGLOBAL.GameSenarioMode);
                // Scenario 2 gives point 1 to the independent faction and point 4 to faction 0.
                Assert.Equal(CL17C.DOKURITU_SEIRYOKU, GAMEGLOBAL.MapPo[1].CurSeiryoku);
                Assert.Equal(0, GAMEGLOBAL.MapPo[4].CurSeiryoku);
                // Level buttons are 131 apart from x=377. The fifth, at (901, 315), gives
                // GameLevel 4, and the fourth condition button, at (770, 442), gives HALF.
                run.Click(377 + 131 * 4, 315);
                run.Click(377 + 131 * 3, 442);
                Assert.Equal(4, GAMEGLOBAL.GameLevel);
                Assert.Equal(CLEAR_CONDITION.HALF, GAMEGLOBAL.ClearCondition);
                // OK at (877, 578) moves the interface on to FuncNumber 3.
                run.Click(877, 578);
                Assert.True(run.Until(() => CL17G.Interface_Ref.FuncNumber == 3));
            }
        }

        [Fact]
        public void FactionSelectHoverClickStartAndCancel()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                MapPoint po = GAMEGLOBAL.MapPo[11];
                // Point 11 is hovered at its map position plus the scroll offset, moved (20, 10)
                // inward; the faction text then shows its owner.
                run.Move(po.X + GAMEGLOBAL.MapMove_X + 20, po.Y + GAMEGLOBAL.MapMove_Y + 10);
                DdOrgTextDraw text = GameRun.Field<DdOrgTextDraw>(CL17G.Interface_Ref, "TextForSelectSeiryoku");
                Assert.Equal("勢力名:ガルム帝国", text.Message);
                run.Click(po.X + GAMEGLOBAL.MapMove_X + 20, po.Y + GAMEGLOBAL.MapMove_Y + 10);
                Assert.Equal(11, GAMEGLOBAL.CurSelectedPoint);
                run.Frames(60);
                // (936, 27) clears the selection, and a right-click on the point does the same.
                run.Click(936, 27);
                Assert.True(run.Until(() => GAMEGLOBAL.CurSelectedPoint == -1));
                run.Click(po.X + GAMEGLOBAL.MapMove_X + 20, po.Y + GAMEGLOBAL.MapMove_Y + 10);
                run.Frames(60);
                run.Click(po.X + GAMEGLOBAL.MapMove_X + 20, po.Y + GAMEGLOBAL.MapMove_Y + 10, 3);
                Assert.True(run.Until(() => GAMEGLOBAL.CurSelectedPoint == -1));
                // Starting on point 11 makes its owner, faction 1, the player.
                run.ToMap(11);
                Assert.Equal(1, GAMEGLOBAL.PlayerSeiryoku);
                Assert.Equal(CUR_MODE.SLG, CL17G.ModeCtr_Ref.CurMode);
            }
        }

        [Fact]
        public void MapScrollInfoButtonsAndBottomLine()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                run.ToMap(0);
                int x0 = GAMEGLOBAL.MapMove_X;
                // A right-button drag scrolls the map.
                run.Move(600, 400);
                run.Press(3);
                run.Move(500, 350);
                run.Release(3);
                Assert.NotEqual(x0, GAMEGLOBAL.MapMove_X);

                // The two info buttons set KyotenInfoNum to 4 and UnitInfoNum to 1.
                run.Click(689, 25);
                Assert.Equal(4, CL17G.Interface_Ref.KyotenInfoNum);
                run.Click(806, 25);
                Assert.Equal(1, CL17G.Interface_Ref.UnitInfoNum);

                MapPoint po = GAMEGLOBAL.MapPo[11];
                run.Move(po.X + GAMEGLOBAL.MapMove_X + 20, po.Y + GAMEGLOBAL.MapMove_Y + 10);
                object lwr = CL17G.SLG_Task_Ref.LwrInfoWindowCtrl;
                DdOrgTextDraw text = GameRun.Field<DdOrgTextDraw>(lwr, "TextDraw");
                Assert.StartsWith("所属:ガルム帝国, 耐久値:250", text.Message);
                // After moving away and 120 more frames, the lower line's text contains 拠点.
                run.Move(600, 200);
                run.Frames(120);
                Assert.Contains("拠点", text.Message);
            }
        }
    }
}
