using System.Collections.Generic;
using GALRENEX;
using JaldaFen;
using Xunit;

namespace GALRENEX.Tests
{
    /// <summary>What a player does on the map, as faction 0 holding points 0 and 1.</summary>
    public class MapCommandTests
    {
        static HeishiController Heishi { get { return CL17G.SLG_Task_Ref.HeishiCtrl; } }

        static void ClickTroop(GameRun run, HeishiData h, int button = 1)
        {
            run.Click(Heishi.GetXPosiOnDisplay(h) + 22, Heishi.GetYPosiOnDisplay(h) + 30, button);
        }

        static void ClickPoint(GameRun run, int po, int button = 1)
        {
            run.Click(GAMEGLOBAL.MapPo[po].GetXOnDisplay_Center(), GAMEGLOBAL.MapPo[po].GetYOnDisplay_Center(), button);
        }

        // Plays a field battle through as the player, picking enemy units until the result, then
        // closes it.
        static void FightThrough(GameRun run)
        {
            BattleController ctrl = CL17G.SLG_Task_Ref.BattleCtrl;
            for (int i = 0; i < 10 && ctrl.Step != 2; i++)
            {
                for (int n = 0; n < 15 && ctrl.Step == 0; n++) { run.Click(680 + (n / 3) * 90 + 40, 220 + (n % 3) * 90 + 40); }
                run.Until(() => ctrl.Step != 1, 600);
            }
            run.Click(640, 100);
        }

        [Fact]
        public void TimeButtonsAndTurnsWithIncomePointsAndHealing()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                run.ToMap(0);
                SeiryokuData me = GAMEGLOBAL.SDataList[0];
                run.Click(100, 702);
                Assert.Equal(1, GAMEGLOBAL.GameSpeed);
                run.Fastest();
                Assert.Equal(6, GAMEGLOBAL.GameSpeed);
                run.Click(147, 702);
                Assert.Equal(-1, GAMEGLOBAL.GameSpeed);
                float time = GAMEGLOBAL.CurTime;
                run.Frames(60);
                Assert.Equal(time, GAMEGLOBAL.CurTime);
                run.Click(147, 702);
                Assert.Equal(6, GAMEGLOBAL.GameSpeed);

                UnitData hurt = me.HeishiList[0].UnitList[0, 0];
                hurt.CurHP = hurt.MaxHP / 2;
                int hp = hurt.CurHP;
                int naisei = me.GunjiNaiseiPoint, gaikou = me.GaikouTyouryakuPoint;
                Assert.True(run.Until(() => GAMEGLOBAL.CurTurn == 2, 3000));
                Assert.True(me.GunjiNaiseiPoint > naisei);
                Assert.True(me.GaikouTyouryakuPoint > gaikou);
                Assert.True(hurt.CurHP > hp);
            }
        }

        [Fact]
        public void MoveATroopToAReachablePointWhereItJoinsTheGarrison()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                run.ToMap(0);
                HeishiData h1 = GAMEGLOBAL.SDataList[0].HeishiList[1];
                ClickTroop(run, h1);
                Assert.True(Heishi.UnitDirectionMode);
                run.Click(640, 400, 3);
                Assert.False(Heishi.UnitDirectionMode);

                ClickTroop(run, h1);
                ClickPoint(run, 3);
                Assert.Equal(-1, h1.Tar_PoNum);
                ClickPoint(run, 0);
                Assert.Equal(0, h1.Tar_PoNum);
                Assert.DoesNotContain(1, GAMEGLOBAL.MapPo[1].GetStockData());
                run.Fastest();
                Assert.True(run.Until(() => h1.Tar_PoNum == -1, 3000));
                Assert.Equal(0, h1.SyozokuPoNum);
                Assert.Contains(1, GAMEGLOBAL.MapPo[0].GetStockData());
            }
        }

        [Fact]
        public void SiegeWearsThePointDownRoundByRoundThenItIsTaken()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                run.ToMap(0);
                HeishiData h1 = GAMEGLOBAL.SDataList[0].HeishiList[1];
                MapPoint p2 = GAMEGLOBAL.MapPo[2];
                p2.Taikyuu = 20;
                // Enough supplies that the siege doesn't end in a retreat.
                GAMEGLOBAL.SDataList[0].Bussi = 100;
                foreach (UnitData u in GAMEGLOBAL.SDataList[47].HeishiList[0].UnitList) { if (u != null) { u.CurHP = 1; } }
                ClickTroop(run, h1);
                ClickPoint(run, 2);
                run.Fastest();
                Assert.True(run.Until(() => h1.Status == HeishiData.HeishiStatus.SENTOU, 3000));
                List<int> rounds = new List<int>();
                run.Until(() => { if (!rounds.Contains(p2.Taikyuu)) { rounds.Add(p2.Taikyuu); } return p2.Taikyuu == 0; }, 3000);
                Assert.True(rounds.Count > 2);
                Assert.True(run.Until(() => !CL17G.SLG_Task_Ref.BattleStrategy.CanClick() || p2.CurSeiryoku == 0, 3000));
                if (p2.CurSeiryoku != 0)
                {
                    run.Until(() => CL17G.SLG_Task_Ref.BattleCtrl.Step == 0, 600);
                    FightThrough(run);
                }
                Assert.True(run.Until(() => p2.CurSeiryoku == 0, 3000));
                Assert.Equal(2, h1.SyozokuPoNum);
                Assert.Contains("の拠点を攻略しました。", GameRun.Field<DdOrgTextDraw>(CL17G.SLG_Task_Ref.LwrInfoWindowCtrl, "TextDraw").Message);
            }
        }
    }
}
