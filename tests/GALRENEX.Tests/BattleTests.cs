/*
 * Plays whole games through GameRun to check field battles: two between computer-run troops, one
 * lost on HP and one ending in a wipe-out, and one with the player, followed from the flashing
 * through unit picks and the result to the click that frees the map. Meet sends two troops toward
 * each other's point, both partway along, so that they run into each other on that road.
 */
using System.Linq;
using GALRENEX;
using JaldaFen;
using Xunit;

namespace GALRENEX.Tests
{
    /// <summary>Field battles: troops of two factions meeting on the road between 10 and 9.</summary>
    public class BattleTests
    {
        // Faction 1 holds 10 and 11, faction 3 holds 9 and 8; their first troops stand on 10 and 9.
        static void Meet(HeishiData a, HeishiData b)
        {
            a.SetMoveData(9);
            b.SetMoveData(10);
            a.MoveRate = 0.45f;
            b.MoveRate = 0.45f;
        }

        [Fact]
        public void StrongerTroopWinsAndTheLoserGoesHome()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                run.ToMap(0);
                HeishiData weak = GAMEGLOBAL.SDataList[1].HeishiList[1];
                HeishiData strong = GAMEGLOBAL.SDataList[3].HeishiList[0];
                // Lowering this troop's HP sets up its loss; the asserts then expect it to stop
                // moving, wait in PREPARATION at 10 with lowered morale.
                foreach (UnitData u in weak.UnitList) { if (u != null) { u.CurHP = u.MaxHP * 3 / 4; } }
                Meet(weak, strong);
                Assert.True(run.Until(() => weak.Tar_PoNum == -1, 60));
                Assert.Equal(HeishiData.HeishiStatus.PREPARATION, weak.Status);
                Assert.Equal(10, weak.Base_PoNum);
                Assert.True(weak.Seni < 100);
                // The winner keeps its march toward 10.
                Assert.Equal(10, strong.Tar_PoNum);
                Assert.True(strong.GetHP() < strong.GetMaxHP() || strong.GetUnitNum() < 6);
            }
        }

        [Fact]
        public void WipedOutTroopIsRemoved()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                run.ToMap(0);
                HeishiData weak = GAMEGLOBAL.SDataList[1].HeishiList[1];
                HeishiData strong = GAMEGLOBAL.SDataList[3].HeishiList[0];
                // With 1 HP per unit any blow finishes a unit, so the troop is wiped out and its
                // HeishiList slot becomes null.
                foreach (UnitData u in weak.UnitList) { if (u != null) { u.CurHP = 1; } }
                Meet(weak, strong);
                Assert.True(run.Until(() => GAMEGLOBAL.SDataList[1].HeishiList[1] == null, 60));
                Assert.DoesNotContain(1, GAMEGLOBAL.MapPo[10].GetStockData());
                Assert.Equal(10, strong.Tar_PoNum);
            }
        }

        [Fact]
        public void PlayerBattleBlocksMapInputUntilItEnds()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                run.ToMap(9);
                Assert.Equal(3, GAMEGLOBAL.PlayerSeiryoku);
                HeishiData enemy = GAMEGLOBAL.SDataList[1].HeishiList[1];
                HeishiData mine = GAMEGLOBAL.SDataList[3].HeishiList[0];
                Meet(enemy, mine);
                // Faction 3 is the player's, so Start only flashes, and troop 0 of faction 3 is
                // among the flashing ones.
                Assert.True(run.Until(() => CL17G.SLG_Task_Ref.BattleStrategy.IsFlashing(), 60));
                Assert.True(CL17G.SLG_Task_Ref.BattleStrategy.IsFlasingHeishi(3, 0));
                BattleController ctrl = CL17G.SLG_Task_Ref.BattleCtrl;
                Assert.True(run.Until(() => ctrl.Step == 0, 600));
                float time = GAMEGLOBAL.CurTime;
                MapPoint po = GAMEGLOBAL.MapPo[8];
                run.Click(po.X + GAMEGLOBAL.MapMove_X + 20, po.Y + GAMEGLOBAL.MapMove_Y + 10);
                Assert.NotEqual(8, GAMEGLOBAL.CurSelectedPoint);
                Assert.Equal(MainInterface.INTERFACE_MODE_RIGHT.OPTION, CL17G.Interface_Ref.RightMode);
                // While the battle screen is up, a click on map point 8 selects nothing and game
                // time stands still.
                Assert.Equal(time, GAMEGLOBAL.CurTime);

                // The player picks an enemy unit on the right each round until the result shows;
                // each effect that starts is listed once.
                System.Collections.IList effects = GameRun.Field<System.Collections.IList>(GameRun.Field<object>(ctrl, "AttackDrawCtrl"), "ParamSet");
                int seen = 0;
                for (int i = 0; i < 10 && ctrl.Step != 2; i++)
                {
                    for (int n = 0; n < 15 && ctrl.Step == 0; n++)
                    {
                        // Tries the 5 × 3 enemy grid laid out by GetX and GetY, 40 pixels into
                        // each cell, stopping at the first click that starts a round.
                        run.Click(680 + (n / 3) * 90 + 40, 220 + (n % 3) * 90 + 40);
                    }
                    // No effect object, read from ParamSet by reflection, may appear twice.
                    Assert.Equal(effects.Count, new System.Collections.Generic.HashSet<object>(effects.Cast<object>()).Count);
                    seen += effects.Count;
                    run.Until(() => ctrl.Step != 1, 600);
                }
                Assert.Equal(2, ctrl.Step);
                Assert.True(seen > 0);
                // Finish has already set the phase back to NONE, yet map input stays blocked until
                // the result is clicked away.
                Assert.True(CL17G.SLG_Task_Ref.BattleStrategy.CanClick());
                Assert.False(ctrl.CanInput());
                // The loser went home or, wiped out, is gone.
                Assert.True(enemy.Tar_PoNum == -1 || mine.Tar_PoNum == -1 || GAMEGLOBAL.SDataList[1].HeishiList[1] == null || GAMEGLOBAL.SDataList[3].HeishiList[0] == null);

                // Any left click in Step 2 ends the battle, after which the map click that failed
                // before selects point 8.
                run.Click(640, 100);
                Assert.True(ctrl.CanInput());
                run.Frames(10);
                run.Click(po.X + GAMEGLOBAL.MapMove_X + 20, po.Y + GAMEGLOBAL.MapMove_Y + 10);
                Assert.Equal(8, GAMEGLOBAL.CurSelectedPoint);
            }
        }
    }
}
