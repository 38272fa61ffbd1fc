/*
 * Watches the computer factions choose targets while game time runs. Moves lists each computer
 * troop's target as a string, so whole sets of moves can be compared with one assert. The tests
 * check three things: one chosen move against the map's neighbour lists, that a paused game
 * changes nothing, and that a save and load reproduces the same think timer and the same next
 * moves. The button at (147, 702) switches the pause on and off.
 */
using System.Collections.Generic;
using GALRENEX;
using JaldaFen;
using Xunit;

namespace GALRENEX.Tests
{
    /// <summary>The computer factions, playing on game time.</summary>
    public class EnemyThinkTests
    {
        // Every computer troop's target, as faction:troop>point.
        static List<string> Moves()
        {
            List<string> ret = new List<string>();
            for (int s = 0; s < GAMEGLOBAL.SDataList.Count; s++)
            {
                // Player troops are left out, because only the computer's choices are under test.
                if (s == GAMEGLOBAL.PlayerSeiryoku) { continue; }
                for (int h = 0; h < GAMEGLOBAL.SDataList[s].HeishiList.Count; h++)
                {
                    HeishiData hd = GAMEGLOBAL.SDataList[s].HeishiList[h];
                    // Empty troop slots and troops with no target (-1) are skipped.
                    if (hd != null && hd.Tar_PoNum != -1) { ret.Add(s + ":" + h + ">" + hd.Tar_PoNum); }
                }
            }
            return ret;
        }

        [Fact]
        public void ComputerFactionMovesATroopOntoANeighbouringPoint()
        {
            using (GameRun run = new GameRun())
            {
                // Level 4, then speed 6 from Fastest, so a think round comes within the 600-frame
                // waits.
                run.ToFactionSelect(4);
                run.ToMap(0);
                run.Fastest();
                Assert.Equal(6, GAMEGLOBAL.GameSpeed);
                Assert.True(run.Until(() => Moves().Count > 0, 600));
                HeishiData hd = GAMEGLOBAL.SDataList[1].HeishiList[1];
                // Faction 1's troop on 10 goes for the weakest neighbour it does not hold.
                Assert.Contains(hd.Tar_PoNum, GAMEGLOBAL.MapPo[10].NextPoNum);
                Assert.NotEqual(1, GAMEGLOBAL.MapPo[hd.Tar_PoNum].CurSeiryoku);
                // The troop's attack target is the point it is moving to.
                Assert.Equal(hd.Tar_PoNum, hd.AttackTargetPoNum);
                // The computer gives no targets to the player's troops.
                Assert.Empty(Moves().FindAll(m => m.StartsWith(GAMEGLOBAL.PlayerSeiryoku + ":")));
            }
        }

        [Fact]
        public void PausedGameTimeMovesNothing()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect(4);
                run.ToMap(0);
                run.Fastest();
                run.Click(147, 702);
                // The pause shows as a speed of -1.
                Assert.Equal(-1, GAMEGLOBAL.GameSpeed);
                float timer = CL17G.EnemyCtrl.ThinkTimer;
                run.Frames(600);
                Assert.Empty(Moves());
                // An unchanged ThinkTimer over 600 frames shows that it counts game time only.
                Assert.Equal(timer, CL17G.EnemyCtrl.ThinkTimer);
            }
        }

        [Fact]
        public void SaveThenLoadGivesTheSameStateAndTheSameNextMoves()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect(4);
                run.ToMap(0);
                run.Fastest();
                run.Until(() => Moves().Count > 0, 600);
                // Saving mid-count, between 2 and 4, leaves a think round still to come.
                run.Until(() => CL17G.EnemyCtrl.ThinkTimer > 2f && CL17G.EnemyCtrl.ThinkTimer < 4f, 600);
                run.Click(147, 702);
                float timer = CL17G.EnemyCtrl.ThinkTimer;
                DdSW sw = new DdSW("enemythink.dat");
                GAMEGLOBAL.Save(sw, false);
                sw.End();

                run.Click(147, 702);
                // The timer drops below the saved value once a think round has run. The moves are
                // then read while paused.
                run.Until(() => CL17G.EnemyCtrl.ThinkTimer < timer, 600);
                run.Click(147, 702);
                List<string> next = Moves();

                DdSR sr = new DdSR("enemythink.dat", false, true);
                GAMEGLOBAL.Load(sr);
                sr.End();
                // The load brings back the exact timer value.
                Assert.Equal(timer, CL17G.EnemyCtrl.ThinkTimer);
                run.Click(147, 702);
                run.Until(() => CL17G.EnemyCtrl.ThinkTimer < timer, 600);
                // Restored state and timer lead to the same next moves, so the computer's choices
                // follow from the saved data alone.
                Assert.Equal(next, Moves());
            }
        }
    }
}
