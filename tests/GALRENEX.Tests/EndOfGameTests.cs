/*
 * Checks win, loss and draw on the map. Capture makes a troop take a point at once, by setting its
 * target and calling its arrival directly. The test then runs two frames so the game can check the
 * end conditions. ClickResult waits for the result window, checks its IsClear value and clicks it
 * away. The tests then follow the ending or the return to the title. Across the three tests,
 * IsClear is 1 for a clear, -1 for a game over and 0 for a draw.
 */
using GALRENEX;
using JaldaFen;
using Xunit;
using OP = GALRENEX.OpeningEndingTask.Mode;

namespace GALRENEX.Tests
{
    /// <summary>Win, lose or draw when a point is taken, and the ending.</summary>
    public class EndOfGameTests
    {
        // Troop h of faction s sets out for point po and arrives there, taking it.
        static void Capture(GameRun run, int s, int h, int po)
        {
            HeishiData hd = GAMEGLOBAL.SDataList[s].HeishiList[h];
            // The target point is set first, so the arrival that follows is at po.
            hd.SetMoveData(po);
            hd.ArriveOrReturn(false, h);
            Assert.Equal(s, GAMEGLOBAL.MapPo[po].CurSeiryoku);
            // Two frames let the game see the new owner and run its end check.
            run.Frames(2);
        }

        static GameClearOverController End { get { return CL17G.SLG_Task_Ref.GameClearOverCtrl; } }

        // Waits for the result window, clicks it away and waits for the next screen.
        static void ClickResult(GameRun run, int isclear)
        {
            Assert.False(End.IsCanSelect());
            // The window has to reach its DRAW step before it takes the click. This step is not
            // the draw result.
            Assert.True(run.Until(() => GameRun.Field<object>(End, "CurStatus").ToString() == "DRAW", 600));
            Assert.Equal(isclear, GameRun.Field<int>(End, "IsClear"));
            run.Click(640, 500);
        }

        [Fact]
        public void ClearLeadsToTheEndingWhosePagesGoOnByClicksToTheTitle()
        {
            using (GameRun run = new GameRun())
            {
                run.ToSetup();
                // The level-3 button is at x = 377 + 131 * 3 = 770. The next assert shows that
                // this level plays to HALF.
                run.Click(377 + 131 * 3, 442);
                run.ToMap(0);
                Assert.Equal(CLEAR_CONDITION.HALF, GAMEGLOBAL.ClearCondition);
                // Five of the twelve points clear HALF: 0 and 1, then 2, 4 and 6.
                Capture(run, 0, 1, 2);
                Capture(run, 0, 0, 4);
                Assert.True(End.IsCanSelect());
                Capture(run, 0, 1, 6);
                ClickResult(run, 1);
                Assert.True(run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.ENDING_MAIN, 600));
                // Each of the five pages waits for its text alpha to reach 1 before the click. It
                // then waits for the alpha to reach 0 before checking the next page index.
                for (int page = 0; page < 5; page++)
                {
                    Assert.Equal(page, GameRun.Field<int>(CL17G.OP_Task_Ref, "CurEndingTextNum"));
                    run.Until(() => GameRun.Field<int>(CL17G.OP_Task_Ref, "EndingMojiAlpha0") == 1, 600);
                    run.Click(640, 400);
                    run.Until(() => GameRun.Field<int>(CL17G.OP_Task_Ref, "EndingMojiAlpha0") == 0, 600);
                }
                // After the fifth page, the ending returns to the title.
                Assert.True(run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.TITLE, 900));
            }
        }

        [Fact]
        public void LosingTheLastPointIsGameOverAndGoesToTheTitle()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                // The player takes point 3's faction, which the assert shows is faction 2.
                run.ToMap(3);
                Assert.Equal(2, GAMEGLOBAL.PlayerSeiryoku);
                // Faction 1 takes point 3, the player's last point.
                Capture(run, 1, 0, 3);
                ClickResult(run, -1);
                Assert.True(run.Until(() => CL17G.ModeCtr_Ref.CurMode == CUR_MODE.TITLE && CL17G.OP_Task_Ref.FuncNumber == 1, 600));
            }
        }

        [Fact]
        public void TurnLimitPassedWithAnotherLeaderIsADraw()
        {
            using (GameRun run = new GameRun())
            {
                run.ToSetup();
                // The level-0 button at x = 377 gives the TURN25 condition.
                run.Click(377, 442);
                run.ToMap(0);
                Assert.Equal(CLEAR_CONDITION.TURN25, GAMEGLOBAL.ClearCondition);
                // Turn 26 is past the limit. The capture by faction 1 only triggers the end check,
                // which finds another faction leading, so the result is a draw.
                GAMEGLOBAL.CurTurn = 26;
                Capture(run, 1, 0, 7);
                ClickResult(run, 0);
                Assert.True(run.Until(() => CL17G.ModeCtr_Ref.CurMode == CUR_MODE.TITLE, 600));
            }
        }
    }
}
