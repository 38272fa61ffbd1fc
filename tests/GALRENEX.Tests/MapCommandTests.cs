/*
 * Drives a started game with GameRun's simulated mouse input, with ToFactionSelect and then
 * ToMap(0) at the start of each test, and checks the results in GAMEGLOBAL, the faction data and
 * the CL17G task references. Small helpers turn a troop or a map point into screen coordinates,
 * pick a row from the sliding action list, drag with the left button, and play a field battle
 * through. Each test opens its own GameRun in a using block. Several tests set values directly
 * before clicking, such as points, HP, friendship or supplies, so that the outcome checked can
 * only come from the command under test. GAMEGLOBAL is used through its type name, so its state is
 * static.
 */
using System.Collections.Generic;
using GALRENEX;
using JaldaFen;
using Xunit;

namespace GALRENEX.Tests
{
    /// <summary>What a player does on the map, as faction 0 holding points 0 and 1.</summary>
    public class MapCommandTests
    {
        /// <summary>
        /// A property, so the controller is read from CL17G.SLG_Task_Ref on every use rather than
        /// kept from an earlier run.
        /// </summary>
        static HeishiController Heishi { get { return CL17G.SLG_Task_Ref.HeishiCtrl; } }

        /// <summary>
        /// Clicks the troop's on-screen position, as reported by the HeishiController, offset by
        /// (22, 30). Button 1 is the plain click used for selecting; the tests pass 3 for the
        /// right-click that cancels.
        /// </summary>
        static void ClickTroop(GameRun run, HeishiData h, int button = 1)
        {
            run.Click(Heishi.GetXPosiOnDisplay(h) + 22, Heishi.GetYPosiOnDisplay(h) + 30, button);
        }

        /// <summary>
        /// po must be a valid index into GAMEGLOBAL.MapPo; the click goes to that point's centre on
        /// the display.
        /// </summary>
        static void ClickPoint(GameRun run, int po, int button = 1)
        {
            run.Click(GAMEGLOBAL.MapPo[po].GetXOnDisplay_Center(), GAMEGLOBAL.MapPo[po].GetYOnDisplay_Center(), button);
        }

        // Waits for the action list to slide in, then picks page and slot as a player would.
        static void Action(GameRun run, int page, int slot)
        {
            // Fails here if the right panel never switches to ITEMSELECT, so a click that did not
            // open the list is reported at once and not as a wrong later assertion.
            Assert.True(run.Until(() => CL17G.Interface_Ref.RightMode == MainInterface.INTERFACE_MODE_RIGHT.ITEMSELECT, 300), "list for page " + page + " slot " + slot + " did not open");
            run.Frames(5);
            // Rows are 43 pixels apart from y=36, and the row at index 15 switches to the second
            // page. For page 1, slot 6 the clicks go to y=681 and then to y=294.
            if (page == 1) { run.Click(1184, 36 + 43 * 15); }
            run.Click(1184, 36 + 43 * slot);
            // A disabled row leaves the list open; a right-click closes it.
            if (CL17G.Interface_Ref.RightMode == MainInterface.INTERFACE_MODE_RIGHT.ITEMSELECT) { run.Click(600, 400, 3); }
            // Not asserted, because the list may return to OPTION either through the action itself
            // or through the right-click above; each test checks the outcome on its own.
            run.Until(() => CL17G.Interface_Ref.RightMode == MainInterface.INTERFACE_MODE_RIGHT.OPTION, 300);
        }

        // Plays a field battle through as the player, picking enemy units until the result, then
        // closes it.
        static void FightThrough(GameRun run)
        {
            // The loop treats Step 0 as waiting for a pick, 1 as a round running and 2 as the
            // result.
            BattleController ctrl = CL17G.SLG_Task_Ref.BattleCtrl;
            // At most ten rounds, so a battle that never reaches Step 2 cannot hold the test
            // forever; the click after the loop closes the result.
            for (int i = 0; i < 10 && ctrl.Step != 2; i++)
            {
                // Up to fifteen clicks over a 5-column by 3-row grid of 90-pixel cells from (680,
                // 220), each at a cell's centre (+40). For n=7 the click goes to (900, 350).
                // Clicking stops as soon as Step leaves 0.
                for (int n = 0; n < 15 && ctrl.Step == 0; n++) { run.Click(680 + (n / 3) * 90 + 40, 220 + (n % 3) * 90 + 40); }
                // Waits for the round to finish before the next pick.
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
                // The same button pauses with speed -1 and, pressed again, brings back the
                // previous speed of 6. While paused, sixty frames leave CurTime unchanged.
                run.Click(147, 702);
                Assert.Equal(-1, GAMEGLOBAL.GameSpeed);
                float time = GAMEGLOBAL.CurTime;
                run.Frames(60);
                Assert.Equal(time, GAMEGLOBAL.CurTime);
                run.Click(147, 702);
                Assert.Equal(6, GAMEGLOBAL.GameSpeed);

                // 謀略 (26) on a point gives a bonus for a friendly foreign neighbour above 60.
                MapPoint p = GAMEGLOBAL.MapPo.Find(m => m.CurSeiryoku != CL17C.DOKURITU_SEIRYOKU && m.NextPoNum.Exists(n =>
                    GAMEGLOBAL.MapPo[n].CurSeiryoku != m.CurSeiryoku && GAMEGLOBAL.MapPo[n].CurSeiryoku != CL17C.DOKURITU_SEIRYOKU));
                // t is the faction of p's first neighbour that is neither p's faction nor
                // independent. p was chosen so that such a neighbour exists, so this Find returns
                // a real index.
                int t = GAMEGLOBAL.MapPo[p.NextPoNum.Find(n => GAMEGLOBAL.MapPo[n].CurSeiryoku != p.CurSeiryoku
                    && GAMEGLOBAL.MapPo[n].CurSeiryoku != CL17C.DOKURITU_SEIRYOKU)].CurSeiryoku;
                // The old friendship and action are kept so they can be put back after the check
                // and do not affect the turn that follows.
                int yuukoudo = GAMEGLOBAL.Yuukoudo[p.CurSeiryoku, t], action = p.ActionNum;
                GAMEGLOBAL.Yuukoudo[p.CurSeiryoku, t] = 80;
                p.ActionNum = 26;
                // Only GetGunjiNaiseiUp is called; no time passes for this check.
                Assert.True(p.GetGunjiNaiseiUp() > 0);
                GAMEGLOBAL.Yuukoudo[p.CurSeiryoku, t] = yuukoudo;
                p.ActionNum = action;

                // The first troop's unit at cell [0, 0] drops to MaxHP/2 (integer division), so
                // any healing by the next turn can be seen.
                UnitData hurt = me.HeishiList[0].UnitList[0, 0];
                hurt.CurHP = hurt.MaxHP / 2;
                int hp = hurt.CurHP;
                int naisei = me.GunjiNaiseiPoint, gaikou = me.GaikouTyouryakuPoint;
                // Waits for CurTurn to reach 2, then compares both point pools and the unit's HP
                // with the values taken just before.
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
                // Clicking an own troop enters direction mode, and a right-click leaves it.
                ClickTroop(run, h1);
                Assert.True(Heishi.UnitDirectionMode);
                run.Click(640, 400, 3);
                Assert.False(Heishi.UnitDirectionMode);

                ClickTroop(run, h1);
                // Point 3 is out of reach, so Tar_PoNum stays -1. The troop stays in direction
                // mode, which is why the next point click needs no new troop click.
                ClickPoint(run, 3);
                Assert.Equal(-1, h1.Tar_PoNum);
                ClickPoint(run, 0);
                Assert.Equal(0, h1.Tar_PoNum);
                // While on its way, h1 (index 1) is not in point 1's stock list; after arrival it
                // must be in point 0's.
                Assert.DoesNotContain(1, GAMEGLOBAL.MapPo[1].GetStockData());
                run.Fastest();
                // Tar_PoNum goes back to -1 on arrival.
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
                // A low durability of 20 lets the siege reach 0 within the wait.
                p2.Taikyuu = 20;
                // Enough supplies that the siege doesn't end in a retreat.
                GAMEGLOBAL.SDataList[0].Bussi = 100;
                // Every unit of faction 47's first troop is set to 1 HP, so any field battle that
                // starts is easy to win.
                foreach (UnitData u in GAMEGLOBAL.SDataList[47].HeishiList[0].UnitList) { if (u != null) { u.CurHP = 1; } }
                ClickTroop(run, h1);
                ClickPoint(run, 2);
                run.Fastest();
                Assert.True(run.Until(() => h1.Status == HeishiData.HeishiStatus.SENTOU, 3000));
                List<int> rounds = new List<int>();
                // Records each distinct Taikyuu value seen until it reaches 0. A count above two
                // means the value fell through at least one middle value and not in a single step.
                run.Until(() => { if (!rounds.Contains(p2.Taikyuu)) { rounds.Add(p2.Taikyuu); } return p2.Taikyuu == 0; }, 3000);
                Assert.True(rounds.Count > 2);
                // Waits until BattleStrategy.CanClick() is false or faction 0 already holds the
                // point. In the first case the point is still held by the enemy, and the battle is
                // played through below.
                Assert.True(run.Until(() => !CL17G.SLG_Task_Ref.BattleStrategy.CanClick() || p2.CurSeiryoku == 0, 3000));
                if (p2.CurSeiryoku != 0)
                {
                    run.Until(() => CL17G.SLG_Task_Ref.BattleCtrl.Step == 0, 600);
                    FightThrough(run);
                }
                Assert.True(run.Until(() => p2.CurSeiryoku == 0, 3000));
                Assert.Equal(2, h1.SyozokuPoNum);
                // The lower info window's text is read by field name and must contain the capture
                // message.
                Assert.Contains("の拠点を攻略しました。", GameRun.Field<DdOrgTextDraw>(CL17G.SLG_Task_Ref.LwrInfoWindowCtrl, "TextDraw").Message);
            }
        }
    
        [Fact]
        public void PointCommandsPayTheirCostAndOnlyEnabledRowsAct()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                run.ToMap(0);
                SeiryokuData me = GAMEGLOBAL.SDataList[0];
                int naisei = me.GunjiNaiseiPoint, gaikou = me.GaikouTyouryakuPoint;
                ActionItemData dev = me.ActionList[0];
                // CalcTime(100) runs before CurCost is read, so the expected deduction uses the
                // cost at the moment of the click.
                dev.CalcTime(100);
                int cost = dev.CurCost;

                // Development on an own point: its action starts, the cost is paid, the recharge restarts.
                ClickPoint(run, 0);
                // Page 0, slot 0 is the development row.
                Action(run, 0, 0);
                Assert.Equal(0, GAMEGLOBAL.MapPo[0].ActionNum);
                Assert.Equal(naisei - cost, me.GunjiNaiseiPoint);
                Assert.Equal(dev.Cost_Base, dev.CurCost);

                // 内応工作 is for other factions' points: disabled on an own point, it acts on point 2.
                ClickPoint(run, 1);
                // On own point 1 the row is disabled, so Action's right-click closes the list and
                // no points are spent.
                Action(run, 1, 6);
                Assert.Equal(gaikou, me.GaikouTyouryakuPoint);
                int taikyuu = GAMEGLOBAL.MapPo[2].Taikyuu;
                ClickPoint(run, 2);
                // Point 2 belongs to another faction. The cost charged equals
                // ActionList[21].Cost_Base, which matches page 1, slot 6 as entry 15 + 6 = 21.
                Action(run, 1, 6);
                Assert.True(GAMEGLOBAL.MapPo[2].Taikyuu < taikyuu);
                Assert.Equal(gaikou - me.ActionList[21].Cost_Base, me.GaikouTyouryakuPoint);

                // 内応工作 on a point already below 50 takes nothing off it.
                me.GaikouTyouryakuPoint = 99;
                // Points are topped up to 99 just before, so only the durability of 40, below 50,
                // can stop the effect.
                GAMEGLOBAL.MapPo[2].Taikyuu = 40;
                ClickPoint(run, 2);
                Action(run, 1, 6);
                Assert.Equal(40, GAMEGLOBAL.MapPo[2].Taikyuu);

                // Cancelling an enemy point's action.
                GAMEGLOBAL.MapPo[2].ActionNum = 9;
                ClickPoint(run, 2);
                // ActionNum was set to 9 just before, so there is an action to cancel; page 1,
                // slot 12 sets it to -1.
                Action(run, 1, 12);
                Assert.Equal(-1, GAMEGLOBAL.MapPo[2].ActionNum);

                // Raising a troop opens the troop screen on the new troop.
                int troops = me.HeishiList.Count;
                ClickPoint(run, 1);
                // Page 0, slot 4 raises a troop on point 1. HeishiList grows by one, and the troop
                // screen is open, shown by IsCanSelect being false.
                Action(run, 0, 4);
                Assert.Equal(troops + 1, me.HeishiList.Count);
                Assert.False(CL17G.SLG_Task_Ref.UnitSetItfc.IsCanSelect());
            }
        }

        [Fact]
        public void TroopCommandsPlaceTrainAndReturnHome()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                run.ToMap(0);
                HeishiData h0 = GAMEGLOBAL.SDataList[0].HeishiList[0];
                // A second click on an own troop leaves move mode and opens its command list.
                ClickTroop(run, h0);
                ClickTroop(run, h0);
                // Slot 5 opens the troop screen. The test waits until the screen's CurMode, read
                // by field name, shows UNITSET before right-clicking out.
                Action(run, 0, 5);
                Assert.False(CL17G.SLG_Task_Ref.UnitSetItfc.IsCanSelect());
                run.Until(() => GameRun.Field<object>(CL17G.SLG_Task_Ref.UnitSetItfc, "CurMode").ToString() == "UNITSET", 300);
                run.Click(640, 400, 3);
                // IsCanSelect true again means the screen has closed.
                Assert.True(run.Until(() => CL17G.SLG_Task_Ref.UnitSetItfc.IsCanSelect(), 300));

                // Seni is set to 80 before slot 8, which puts the troop in KUNREN.
                h0.Seni = 80;
                ClickTroop(run, h0);
                ClickTroop(run, h0);
                Action(run, 0, 8);
                Assert.Equal(HeishiData.HeishiStatus.KUNREN, h0.Status);

                // The status is reset to NORMAL by hand before slot 6, which gives PREPARATION.
                h0.Status = HeishiData.HeishiStatus.NORMAL;
                ClickTroop(run, h0);
                ClickTroop(run, h0);
                Action(run, 0, 6);
                Assert.Equal(HeishiData.HeishiStatus.PREPARATION, h0.Status);
            }
        }
    
        [Fact]
        public void StrategiesAgainstAnEnemyTroopWithinReach()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                run.ToMap(0);
                SeiryokuData me = GAMEGLOBAL.SDataList[0];
                me.GaikouTyouryakuPoint = 99;
                // The tactics go by the caster's magic, not the target's.
                me.MajyutuGijyutu_Base = 200;
                GAMEGLOBAL.SDataList[47].MajyutuGijyutu_Base = 0;
                GAMEGLOBAL.SDataList[47].MajyutuGijyutu_Up = 0;
                // Troop 1 stands 65 short of point 2, whose garrison is point 1's neighbour.
                HeishiData h1 = me.HeishiList[1];
                // The move is set directly instead of by clicking, and the button at (100, 702)
                // then sets speed 1.
                h1.SetMoveData(2);
                h1.MoveRate = 0.75f;
                run.Click(100, 702);
                HeishiData enemy = GAMEGLOBAL.SDataList[47].HeishiList[0];
                DdOrgTextDraw text = GameRun.Field<DdOrgTextDraw>(CL17G.SLG_Task_Ref.LwrInfoWindowCtrl, "TextDraw");

                // The page 1 slots and the text each one must leave in the lower info window are
                // paired by index. Slot 10 is the reinforcement row used again below.
                int[] slots = { 2, 3, 5, 10, 4 };
                string[] says = { "撹乱", "戦意を", "遠隔魔法", "援軍", "足止め" };
                for (int i = 0; i < slots.Length; i++)
                {
                    int points = me.GaikouTyouryakuPoint;
                    ClickTroop(run, enemy);
                    Action(run, 1, slots[i]);
                    // Each command spends some of the 99 points; the expected text doubles as the
                    // assertion message.
                    Assert.True(me.GaikouTyouryakuPoint < points, says[i]);
                    Assert.Contains(says[i], text.Message);
                    // Index 1 must also lower the enemy's Seni, and index 4 must set ASHIDOME with
                    // an action time of at least 5.
                    if (i == 1) { Assert.True(enemy.Seni < 100); }
                    if (i == 4) { Assert.Equal(HeishiData.HeishiStatus.ASHIDOME, enemy.Status); Assert.True(enemy.UnitActionMaxTime >= 5); }
                }

                // Reinforcements stronger than the troop wipe it out, whatever the weak attacker's strength.
                enemy.Status = HeishiData.HeishiStatus.NORMAL;
                // Each neighbour of point 2 held by a faction other than 0 or the independents
                // gets friendship 100 towards faction 0. That faction's troops stationed there get
                // 500 HP per unit. At least one such neighbour must exist.
                bool helper = false;
                foreach (int n in GAMEGLOBAL.MapPo[2].NextPoNum)
                {
                    int s = GAMEGLOBAL.MapPo[n].CurSeiryoku;
                    if (s == 0 || s == CL17C.DOKURITU_SEIRYOKU) { continue; }
                    helper = true;
                    GAMEGLOBAL.Yuukoudo[0, s] = 100;
                    foreach (HeishiData h in GAMEGLOBAL.SDataList[s].HeishiList)
                    {
                        if (h != null && h.SyozokuPoNum == n) { foreach (UnitData u in h.UnitList) { if (u != null) { u.CurHP = 500; } } }
                    }
                }
                Assert.True(helper);
                // Every own unit drops to 1 HP and every enemy unit to 3, so only the helpers'
                // strength can bring the enemy to 0.
                foreach (HeishiData h in me.HeishiList) { if (h != null) { foreach (UnitData u in h.UnitList) { if (u != null) { u.CurHP = 1; } } } }
                foreach (UnitData u in enemy.UnitList) { if (u != null) { u.CurHP = 3; } }
                ClickTroop(run, enemy);
                Action(run, 1, 10);
                Assert.Equal(0, enemy.GetHP());
            }
        }
    
        [Fact]
        public void BringAGarrisonedTroopToTheFrontFromThePointsPanel()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                run.ToMap(0);
                HeishiData h1 = GAMEGLOBAL.SDataList[0].HeishiList[1];
                // h1 is put 99% of the way along a move to point 0, so it arrives within the short
                // wait; point 0 then lists troops 0 and 1 in that order.
                h1.SetMoveData(0);
                h1.MoveRate = 0.99f;
                run.Until(() => h1.Tar_PoNum == -1, 300);
                Assert.Equal(new List<int> { 0, 1 }, GAMEGLOBAL.MapPo[0].GetStockData());

                ClickPoint(run, 0);
                // The panel's CurStatus is read by field name and must show NORMAL_DRAW before the
                // next click.
                Assert.True(run.Until(() => GameRun.Field<object>(CL17G.UnitSelectCtrl, "CurStatus").ToString() == "NORMAL_DRAW", 300));
                // The button at (915, 40) reverses the order to 1, 0, and each troop's
                // HeishiStockNum follows its new position.
                run.Click(915, 40);
                Assert.Equal(new List<int> { 1, 0 }, GAMEGLOBAL.MapPo[0].GetStockData());
                Assert.Equal(0, h1.HeishiStockNum);
                Assert.Equal(1, GAMEGLOBAL.SDataList[0].HeishiList[0].HeishiStockNum);
            }
        }
    
        /// <summary>
        /// Presses and releases button 1; where the drop lands decides what the drag does on the
        /// troop screen.
        /// </summary>
        static void Drag(GameRun run, int x0, int y0, int x1, int y1)
        {
            run.Move(x0, y0);
            run.Press(1);
            run.Move(x1, y1);
            run.Release(1);
        }

        [Fact]
        public void TroopScreenArmsCallsSetsOffersAndReservesAddsStrengthDismissesAndRemovesTheEmptyTroop()
        {
            using (GameRun run = new GameRun())
            {
                run.ToFactionSelect();
                run.ToMap(0);
                SeiryokuData me = GAMEGLOBAL.SDataList[0];
                // Funds and supplies as after some turns (an offer costs 30, adding strength 45).
                me.Shikin = 100;
                me.Bussi = 300;
                // A unit that fell in battle waits in the reserve, healed over some turns.
                me.HeishiList[0].UnitList[0, 0].CurHP = 0;
                me.HeishiList[0].RemoveUnitAfterBattle();
                Assert.NotEqual(-1, me.WaitingUnitList[0].CL17D_Num);
                me.WaitingUnitList[0].CurHP = me.WaitingUnitList[0].MaxHP;
                ClickPoint(run, 1);
                Action(run, 0, 4);
                // The new troop is the last entry of HeishiList and starts with no units.
                int listnum = me.HeishiList.Count - 1;
                HeishiData troop = me.HeishiList[listnum];
                Assert.Equal(0, troop.GetUnitNum());
                run.Until(() => GameRun.Field<object>(CL17G.SLG_Task_Ref.UnitSetItfc, "CurMode").ToString() == "UNITSET", 300);

                // Arming strengthens one offer, an emergency call every offer not yet set; both by the
                // player's technology, for supplies.
                UnitSetInterface screen = CL17G.SLG_Task_Ref.UnitSetItfc;
                // NormalUnitPanels[1], read by field name, is offer 1. Its HP_ForSet is the base
                // for the checks below.
                UnitData offer1 = GameRun.Field<UnitSetInterface.UnitSetPanel[]>(screen, "NormalUnitPanels")[1].UnitDataRef;
                float hp1 = offer1.HP_ForSet;

                // An emergency call let go away from every panel stays unused: a later release over
                // an offer too dear to pick up charges nothing.
                Drag(run, 958 + 40, 256 + 40, 600, 390);
                me.Shikin = 0;
                // Picked up again at the drop point and released over offer 1 at (788, 170) with
                // Shikin 0. No supplies are charged, Bussi stays 300 and offer 1 is unchanged.
                Drag(run, 600, 390, 656 + 92 + 40, 130 + 40);
                me.Shikin = 100;
                Assert.Equal(300, (int)me.Bussi);

                Assert.Equal(hp1, offer1.HP_ForSet);

                Drag(run, 1050 + 40, 130 + 40, 656 + 92 + 40, 130 + 40);
                // Arming, dragged from (1090, 170) onto offer 1, adds 2.5 times CalcUpHP_Plus(0)
                // to its HP_ForSet, compared to three decimals.
                Assert.Equal(hp1 + offer1.CalcUpHP_Plus(0) * 2.5f, offer1.HP_ForSet, 3);
                hp1 = offer1.HP_ForSet;
                Drag(run, 958 + 40, 256 + 40, 656 + 40, 130 + 40);
                // The emergency call, dropped on offer 0 at (696, 170), still raises offer 1 by
                // one CalcUpHP_Plus(0). The two steps together take 35 + 90 = 125 of the 300
                // supplies.
                Assert.Equal(hp1 + offer1.CalcUpHP_Plus(0), offer1.HP_ForSet, 3);
                Assert.Equal(300 - 35 - 90, (int)me.Bussi);

                // An offer dragged onto the grid's front cell joins the troop for its price.
                int shikin = me.Shikin;
                // Offer 0 is dropped on the front cell at (524, 143), which fills UnitList[0, 0].
                Drag(run, 656 + 40, 130 + 40, 484 + 40, 103 + 40);
                UnitData unit = troop.UnitList[0, 0];
                Assert.NotNull(unit);
                Assert.True(me.Shikin < shikin);

                // Adding strength raises its HP for supplies.
                int maxhp = unit.MaxHP;
                // Adding strength from (1090, 296) onto the same cell costs 45 more, leaving 300 -
                // 35 - 90 - 45 = 130.
                Drag(run, 1050 + 40, 256 + 40, 484 + 40, 103 + 40);
                Assert.True(unit.MaxHP > maxhp);
                Assert.Equal(300 - 35 - 90 - 45, (int)me.Bussi);

                // A reserve dragged onto the grid joins the troop and leaves the reserve.
                Drag(run, 139 + 40, 431 + 40, 484 - 86 + 40, 103 + 40);
                // Dropped one cell to the left (484 - 86), the reserve lands in UnitList[1, 0],
                // and its reserve entry's CL17D_Num becomes -1.
                Assert.NotNull(troop.UnitList[1, 0]);
                Assert.Equal(-1, me.WaitingUnitList[0].CL17D_Num);
                // The cell is cleared directly so that dismissing the front unit leaves the troop
                // with no units.
                troop.UnitList[1, 0] = null;

                // Dismissing empties the cell; the troop left empty is removed when the screen closes.
                Drag(run, 958 + 40, 130 + 40, 484 + 40, 103 + 40);
                Assert.Null(troop.UnitList[0, 0]);
                // The right-click closes the screen. The empty troop's entry becomes null instead
                // of being taken out of the list, so listnum still indexes it.
                run.Click(640, 600, 3);
                Assert.True(run.Until(() => CL17G.SLG_Task_Ref.UnitSetItfc.IsCanSelect(), 300));
                Assert.Null(me.HeishiList[listnum]);
            }
        }
    }
}
