/*
 * Runs the strategy map screen. FuncNumber picks one of three per-frame handlers: an idle one that
 * only passes the mouse to the map, the SELECT_SEIRYOKU handler with its white fade-in, and the
 * main handler. Each main frame first works out whether input is allowed, then advances the game
 * clock through TimerFunc and draws the map, map points, Heishi and windows. It then turns map
 * point or Heishi clicks into selection state in GAMEGLOBAL before Naisei, HeishiFunc and
 * UnitAction act on the interface's clicked item. All game state sits in GAMEGLOBAL.SDataList
 * (Seiryoku entries) and GAMEGLOBAL.MapPo (map points), which every timer, command and targeting
 * method reads and writes by index.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JaldaFen;

namespace GALRENEX
{
    /// <summary>
    /// SLGシステム
    /// </summary>
    public class SLG_System : Task
    {
        /// <summary>
        /// Sub-states of the screen. In the shown code only SELECT_SEIRYOKU_FADEIN and
        /// SELECT_SEIRYOKU are read, by SelectSeiryoku_1's switch. Enter sets the fade-in state and
        /// SetFadeOut sets FADEOUT_FOR_OPTION.
        /// </summary>
        public enum MODE
        {
            SELECT_SEIRYOKU_FADEIN, //「戻る」用のフェードイン処理
            SELECT_SEIRYOKU, //勢力選択中

            SLG,
            FADEIN_TO_SLG, //SLG画面へのフェードイン処理

            FADEOUT_FOR_OPTION //オプション画面へのフェードアウト処理
        }

        // ==============================
        //変数

        /// <summary>
        /// 「戻る」用のフェードインのアルファ値
        /// </summary>
        public float FadeIn_Alpha = 255;

        /// <summary>
        /// 地図
        /// </summary>
        public MapSystem Map;
        /// <summary>
        /// 拠点
        /// </summary>
        public MapPointController MapPointCtrl;
        /// <summary>
        /// Heishi controller. Each main frame takes the Heishi under the cursor and the clicked
        /// Heishi from it. The hit test uses its on-display positions, and the distance-70 checks
        /// in the targeting methods use its GetXPosi and GetYPosi positions.
        /// </summary>
        public HeishiController HeishiCtrl;
        /// <summary>
        /// ユニット描画用
        /// </summary>
        public UnitDrawController UnitDrawCtrl;
        public MapPoAndUnitInfoController MapPoUnitInfoCtrl;
        /// <summary>
        /// The same instance is handed to BattleCtrl in the constructor, so both work on one
        /// object, and End releases it once through this field.
        /// </summary>
        public AttackEffectController AttackDrawCtrl;
        /// <summary>
        /// 部隊派遣
        /// </summary>
        public BattleStrategy BattleStrategy;
        /// <summary>
        /// 戦闘
        /// </summary>
        public BattleController BattleCtrl;
        /// <summary>
        /// 配置
        /// </summary>
        public UnitSetInterface UnitSetItfc;

        /// <summary>
        /// Read only by SelectSeiryoku_1; Enter resets it to SELECT_SEIRYOKU_FADEIN when loadstatus
        /// is 0.
        /// </summary>
        public MODE CurMode;

        /// <summary>
        /// カーソルシステム
        /// </summary>
        public CursolSystem CurCtrl;

        /// <summary>
        /// Its IsCanSelect result is one of the input gates of the main screen. Its last message
        /// window is drawn every main frame, and GoOut calls Init on it through CL17G.SLG_Task_Ref.
        /// </summary>
        public GameClearOverController GameClearOverCtrl;

        /// <summary>
        /// Naisei and HeishiFunc post status text to it through CL17G.SLG_Task_Ref. It is drawn
        /// every main frame and reset with Init in GoOut.
        /// </summary>
        public LWR_SLGInfoWindow LwrInfoWindowCtrl;

        // ==============================
        //メソッド

        public SLG_System()
        {
            // Handler table indexed by FuncNumber: 0 only passes the mouse to the map, 1 is
            // SELECT_SEIRYOKU and 2 is the main screen. Enter sets 1 or 2 and GoOut sets 0, so the
            // slot order must match those numbers.
            MainFunc = new taskMainFunc[3];
            MainFunc[0] = Wait_0;
            MainFunc[1] = SelectSeiryoku_1;
            MainFunc[2] = MainSLGMode_2;
            FuncNumber = 0;

            Map = new MapSystem();
            MapPointCtrl = new MapPointController();
            HeishiCtrl = new HeishiController();
            UnitDrawCtrl = new UnitDrawController();
            MapPoUnitInfoCtrl = new MapPoAndUnitInfoController();
            AttackDrawCtrl = new AttackEffectController();
            BattleStrategy = new BattleStrategy();
            // UnitDrawCtrl and AttackDrawCtrl must already exist here, because BattleCtrl and
            // UnitSetItfc receive these very instances in their constructors.
            BattleCtrl = new BattleController(UnitDrawCtrl, AttackDrawCtrl);
            UnitSetItfc = new UnitSetInterface(UnitDrawCtrl);
            CurCtrl = new CursolSystem();
            GameClearOverCtrl = new GameClearOverController();
            LwrInfoWindowCtrl = new LWR_SLGInfoWindow();
        }

        /// <summary>
        /// Handler for FuncNumber 0, which GoOut sets. Nothing is drawn and no clock advances; only
        /// Map.OnlySetMousePoint runs.
        /// </summary>
        public void Wait_0()
        {
            Map.OnlySetMousePoint();
        }

        /// <summary>
        /// SELECT_SEIRYOKU handler. Map point hover and clicks are processed first in select mode.
        /// The sub-state then decides whether the map may take input. The map, the map points and a
        /// white overlay at FadeIn_Alpha are drawn in that order.
        /// </summary>
        public void SelectSeiryoku_1()
        {
            bool isinput = true;

            // Select mode with clicking allowed, even during the fade-in. Only map points are
            // hit-tested, and those owned by CL17C.DOKURITU_SEIRYOKU are dropped.
            CheckCursolAndSelect(true, true);

            switch (CurMode)
            {
                case MODE.SELECT_SEIRYOKU_FADEIN:

                    Map.OnlySetMousePoint();
                    // FadeIn_Alpha falls by 400 times the timer delta. From 255 it reaches 0 once
                    // the deltas add up to about 0.64; it is then pinned at 0 and the sub-state
                    // moves to SELECT_SEIRYOKU. Input stays off for the whole fade.
                    FadeIn_Alpha -= GV.P_Timer.GetDeltaTime() * 400;
                    if (FadeIn_Alpha <= 0)
                    {
                        FadeIn_Alpha = 0;
                        CurMode = MODE.SELECT_SEIRYOKU;
                    }
                    isinput = false;
                    break;

                case MODE.SELECT_SEIRYOKU:

                    // Once a map point is chosen (CurSelectedPoint is no longer -1), or the level
                    // controller refuses selection, the map and the map points take no more input.
                    if (GAMEGLOBAL.CurSelectedPoint != -1)
                    {
                        isinput = false;
                    }

                    if (!CL17G.Interface_Ref.GameLevelCtrl.IsCanSelect())
                    {
                        isinput = false;
                    }
                    break;
            }
            
            // Whenever input is off, Map.OnlySetMousePoint is called here as well, so during the
            // fade it runs twice in one frame.
            if (!isinput)
            {
                Map.OnlySetMousePoint();
            }

            //地図の描画
            Map.DrawAndInput(isinput);

            //拠点の描画
            Point ti = new Point(-1, -1);
            // ti = (-1, -1) passes no marked Heishi. The final true is the flag that MainSLGMode_2
            // passes as false.
            MapPointCtrl.Draw(isinput, ti, true);
            // The overlay is drawn every frame of this phase, still with alpha 0 after the fade
            // has ended.
            CL17G.FadeInOutCtr.DrawCall(FadeInout.COLOR.WHITE, FadeIn_Alpha);
        }


        /// <summary>
        /// Main handler while FuncNumber is 2. The order matters. The input gate is worked out
        /// first. TimerFunc then advances the clock, so this frame's GAMEGLOBAL.DeltaTime is ready
        /// for the Heishi drawing. Drawing follows, and click results are stored before the command
        /// handlers and the enemy logic run.
        /// </summary>
        public void MainSLGMode_2()
        {
            GAMEGLOBAL.Frame++;
            CL17G.Debug_Ref.ChangeSpeedMode();

            //デバッグ処理
            for (int i = 0; i < GAMEGLOBAL.SDataList.Count; i++)
            {
                // Debug hooks run every frame for every Seiryoku and every map point, before the
                // clock advances.
                GAMEGLOBAL.SDataList[i].CheckDebug();
                GAMEGLOBAL.SDataList[i].CheckDebug2();
            }
            for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
            {
                GAMEGLOBAL.MapPo[i].Debug();
            }
            
            //入力受付
            bool isinput = true;
            // Input is allowed only if none of the seven checks objects: a mode change, the
            // interface, UnitSetItfc, BattleCtrl, BattleStrategy, automatic map movement and
            // GameClearOverCtrl. Any one of them turns off map input and stops the game clock in
            // TimerFunc. It also makes HeishiFunc return at once and passes true to the enemy
            // logic.
            if (CL17G.ModeCtr_Ref.IsModeChange())
            {
                isinput = false;
            }
            if (!CL17G.Interface_Ref.IsCanClick())
            {
                isinput = false;
            }
            if (!UnitSetItfc.IsCanSelect())
            {
                isinput = false;
            }
            if (!BattleCtrl.CanInput())
            {
                isinput = false;
            }
            if (!BattleStrategy.CanClick())
            {
                isinput = false;
            }
            if (Map.IsMapAutoMove)
            {
                isinput = false;
            }
            if (!GameClearOverCtrl.IsCanSelect())
            {
                isinput = false;
            }

            //ゲーム時間の更新
            float delta = GV.P_Timer.GetDeltaTime() * GAMEGLOBAL.GameSpeed * 3;
            // delta runs at GameSpeed times 3, six times the rate TimerFunc uses for
            // GAMEGLOBAL.DeltaTime (speed / 2). With GameSpeed 2 and a timer delta of 0.01, delta
            // is 0.06 while DeltaTime is 0.01. A negative speed such as the -1 that TimerFunc
            // treats as stopped is clamped to 0. delta is not zeroed when input is off.
            if (delta < 0)
            {
                delta = 0;
            }
            // isinput doubles as canselect. It both enables the main-screen hover and click check
            // and decides whether the clock moves at all.
            TimerFunc(GAMEGLOBAL.GameSpeed, isinput);


            //SLG描画
            Map.DrawAndInput(isinput);

            Point marked_unit;
            // The Heishi under the cursor is passed to the map point drawing; SELECT_SEIRYOKU
            // passes (-1, -1) instead.
            marked_unit = HeishiCtrl.GetCursolUnit();
            MapClickInfo mapclick = MapPointCtrl.Draw(isinput, marked_unit, false);
            // Uses the GAMEGLOBAL.DeltaTime that TimerFunc set just above, which is 0 whenever the
            // clock is stopped.
            MapClickInfo heishiclick = HeishiCtrl.DrawAndGetClick(isinput, GAMEGLOBAL.DeltaTime);

            MapPoUnitInfoCtrl.Draw();

            // BattleStrategy gets delta, not GAMEGLOBAL.DeltaTime, so it runs at the faster rate
            // and still receives time when input is off.
            BattleStrategy.MainFunc(delta);

            BattleCtrl.Draw();

            UnitSetItfc.Draw();

            LwrInfoWindowCtrl.Draw();

            GameClearOverCtrl.DrawLastMessageWindow();

            //クリック時の処理
            CL17G.UnitSelectCtrl.DrawAndFunc(mapclick);

            // A map point click wins over a Heishi click in the same frame. The point becomes
            // CurSelectedPoint and the interface moves to its item list at the click position. The
            // cursor is then placed at the fixed screen position (1188, 34).
            if (mapclick != null)
            {
                GAMEGLOBAL.CurSelectedPoint = mapclick.PointNum;
                CL17G.Interface_Ref.MoveToItemInterface(mapclick.ClickPoint);
                GV.P_Input.SetCurPosition(1188, 34, true);
            }
            else if (heishiclick != null)
            {
                GAMEGLOBAL.CurSelectedUnit = heishiclick.UnitNum;
                GAMEGLOBAL.CurSelectedUnit_Seiryoku = heishiclick.UnitNum_Seiryoku;

                // In UnitDirectionMode the Heishi is stored as selected, but the item interface is
                // not opened and the cursor is not moved.
                if (!HeishiCtrl.UnitDirectionMode)
                {
                    CL17G.Interface_Ref.MoveToItemInterface(heishiclick.ClickPoint);
                    GV.P_Input.SetCurPosition(1188, 34, true);
                }
            }

            // Naisei and UnitAction read the same page and clicked item from the interface; each
            // acts only on its own action numbers. HeishiFunc, between them, advances Heishi
            // states only while input is allowed.
            Naisei(CL17G.Interface_Ref.CurItemListPage, CL17G.Interface_Ref.ClickItemNum);
            HeishiFunc(isinput, delta);
            UnitAction(CL17G.Interface_Ref.CurItemListPage, CL17G.Interface_Ref.ClickItemNum);

            //敵の処理
            CL17G.EnemyCtrl.MainFunc(!isinput);
        }

        /// <summary>
        /// Advances the game clock and runs everything tied to it. CurTime stays below 100; each
        /// wrap raises CurTurn, and its integer part divided by 25 gives a quarter from 0 to 3.
        /// Per-frame work uses GAMEGLOBAL.DeltaTime. A quarter change triggers point gains, HP of
        /// set units, the action 14 and 15 effects and Heishi TimerFunc. Landing in quarter 0 adds
        /// Shikin and Bussi. CurTimerForHPHeal drives a round for waiting units every 2 clock
        /// units.
        /// </summary>
        public void TimerFunc(float speed, bool canselect)
        {
            // DeltaTime is half the timer delta times speed, clamped at 0. Below it is forced to 0
            // whenever the clock is stopped, so every Heishi, action and map point timer freezes
            // with it.
            GAMEGLOBAL.DeltaTime = GV.P_Timer.GetDeltaTime() * speed / 2.0f;
            if (GAMEGLOBAL.DeltaTime < 0)
            {
                GAMEGLOBAL.DeltaTime = 0;
            }
            // The cast binds before the division: (int)CurTime is truncated first and then divided
            // by 25, so 74.9 gives 74 / 25 = 2.
            int pre_time = (int)GAMEGLOBAL.CurTime / 25;

            // Main-screen hover and clicks are handled here, before the clock test, so they also
            // run at speed -1. They are skipped when canselect is false.
            CheckCursolAndSelect(false, canselect);

            // A speed of -1 or blocked input stops the clock: CurTime and CurTimerForHPHeal stay
            // put and DeltaTime becomes 0. Otherwise both clocks advance by the same amount as
            // DeltaTime.
            if ((speed != -1) && (canselect))
            {
                GAMEGLOBAL.CurTime = GAMEGLOBAL.CurTime + GV.P_Timer.GetDeltaTime() * speed / 2.0f;
                GAMEGLOBAL.CurTimerForHPHeal = GAMEGLOBAL.CurTimerForHPHeal + GV.P_Timer.GetDeltaTime() * speed / 2.0f;
            }
            else
            {
                GAMEGLOBAL.DeltaTime = 0;
            }

            // Subtracts 100 per whole turn, so a large step can add several turns. For example, 98
            // plus 205 is 303, which ends as 3 with CurTurn raised by 3.
            while (true)
            {
                if (GAMEGLOBAL.CurTime < 100)
                {
                    break;
                }
                GAMEGLOBAL.CurTurn++;
                GAMEGLOBAL.CurTime = GAMEGLOBAL.CurTime - 100;
            }

            // Comparing curtime with pre_time detects a quarter boundary. One round of quarter
            // work runs per call however many boundaries the step crossed. Going from 98 to 102
            // gives pre_time 3 and curtime 0.
            int curtime = (int)GAMEGLOBAL.CurTime / 25;

            //兵士の待機時間の減少
            for (int s = 0; s < GAMEGLOBAL.SDataList.Count; s++)
            {
                // HeishiList keeps null slots, because SetButai fills the first null slot before
                // appending, so every per-Heishi loop here skips nulls.
                for (int h = 0; h < GAMEGLOBAL.SDataList[s].HeishiList.Count; h++)
                {
                    if (GAMEGLOBAL.SDataList[s].HeishiList[h]!=null)
                    {
                        GAMEGLOBAL.SDataList[s].HeishiList[h].MainFunc_CalcWaitTimer(GAMEGLOBAL.DeltaTime);
                    }
                }
            }

            //アクションの減少
            for (int s = 0; s < GAMEGLOBAL.SDataList.Count; s++)
            {
                for (int a = 0; a < GAMEGLOBAL.SDataList[s].ActionList.Count; a++)
                {
                    // Every ActionList entry of every Seiryoku counts down by DeltaTime each
                    // frame, with no null check.
                    GAMEGLOBAL.SDataList[s].ActionList[a].CalcTime(GAMEGLOBAL.DeltaTime);
                }
            }
            //地図の拠点の時間減少
            for (int p = 0; p < GAMEGLOBAL.MapPo.Count; p++)
            {
                GAMEGLOBAL.MapPo[p].TimerFunc(GAMEGLOBAL.DeltaTime);
            }


            //毎フレーム計算
            for (int s = 0; s < GAMEGLOBAL.SDataList.Count; s++)
            {
                // Both technology rates are recomputed every frame for every Seiryoku except
                // CL17C.DOKURITU_SEIRYOKU, which keeps whatever values it had.
                if (s != CL17C.DOKURITU_SEIRYOKU)
                {
                    GAMEGLOBAL.SDataList[s].GunjiGijyutu_Up = GAMEGLOBAL.SDataList[s].CalcGunjiGijyutuUp();
                    GAMEGLOBAL.SDataList[s].MajyutuGijyutu_Up = GAMEGLOBAL.SDataList[s].CalcMajyutuGijyutuUp();
                }
            }

            if (pre_time != curtime)
            {
                //ターン計算
                for (int s = 0; s < GAMEGLOBAL.SDataList.Count; s++)
                {
                    // On each quarter boundary GunjiNaisei_Up and GaikouTyouryaku_Up are
                    // recomputed for every Seiryoku, CL17C.DOKURITU_SEIRYOKU included.
                    GAMEGLOBAL.SDataList[s].GunjiNaisei_Up = GAMEGLOBAL.SDataList[s].CalcGunjiNaiseiUp();
                    GAMEGLOBAL.SDataList[s].GaikouTyouryaku_Up = GAMEGLOBAL.SDataList[s].CalcGaikouTyouryakuUp();
                }

                for (int s = 0; s < GAMEGLOBAL.SDataList.Count; s++)
                {
                    //***** 内政ポイントと兵士の治癒 *****

                    //内政ポイントの増加
                    GAMEGLOBAL.SDataList[s].GunjiNaiseiPoint += (GAMEGLOBAL.SDataList[s].CurGunjiNaisei / 10) + (GAMEGLOBAL.SDataList[s].MajyutuGijyutu / 15);
                    // Each quarter adds CurGunjiNaisei / 10 plus MajyutuGijyutu / 15, capped at
                    // 99; with 50 and 30 the gain is 5 + 2 = 7. GaikouTyouryakuPoint below pairs
                    // CurGaikouTyouryaku with GunjiGijyutu in the same way.
                    if (GAMEGLOBAL.SDataList[s].GunjiNaiseiPoint > 99)
                    {
                        GAMEGLOBAL.SDataList[s].GunjiNaiseiPoint = 99;
                    }

                    GAMEGLOBAL.SDataList[s].GaikouTyouryakuPoint += (GAMEGLOBAL.SDataList[s].CurGaikouTyouryaku / 10) + (GAMEGLOBAL.SDataList[s].GunjiGijyutu / 15);
                    if (GAMEGLOBAL.SDataList[s].GaikouTyouryakuPoint > 99)
                    {
                        GAMEGLOBAL.SDataList[s].GaikouTyouryakuPoint = 99;
                    }


                    //兵士の治癒
                    for (int b = 0; b < GAMEGLOBAL.SDataList[s].UnitList_Set.Count; b++)
                    {
                        // Each UnitList_Set entry is indexed at [0] and [1], so every entry must
                        // hold at least two units, and both gain HP_ForSet.
                        for (int p = 0; p < 2; p++)
                        {
                            float upv = 0;

                            // Below the border, the gain is half of CalcUpHP_Plus(s); at or above
                            // it, only single random points are added. The border is HP_Base × 4
                            // plus (GunjiGijyutu + MajyutuGijyutu) / 15. HP_Base 10 with
                            // technologies 20 and 25 gives 40 + 3 = 43.
                            int upborder = GAMEGLOBAL.SDataList[s].UnitList_Set[b][p].HP_Base * 4;
                            upborder += (GAMEGLOBAL.SDataList[s].GunjiGijyutu + GAMEGLOBAL.SDataList[s].MajyutuGijyutu) / 15;
                            if ((float)GAMEGLOBAL.SDataList[s].UnitList_Set[b][p].HP_ForSet < upborder)
                            {
                                upv = GAMEGLOBAL.SDataList[s].UnitList_Set[b][p].CalcUpHP_Plus(s) * 0.5f;
                            }
                            else
                            {
                                // One GetRandomTrue roll with argument Level_ForSet × 8 may add a
                                // point. For non-STANDARD categories, MajyutuGijyutu − 20 feeds
                                // extra rolls, lowered by 100 each time while positive. With 150
                                // there are rolls at 130 and 30, so up to two more points.
                                int h = GAMEGLOBAL.SDataList[s].UnitList_Set[b][p].Level_ForSet * 8;
                                if (DdFunc.GetRandomTrue(h))
                                {
                                    upv++;
                                }
                                if (GAMEGLOBAL.SDataList[s].UnitList_Set[b][p].Categoly != CATEGOLY.STANDARD)
                                {
                                    h = GAMEGLOBAL.SDataList[s].MajyutuGijyutu - 20;
                                    while (true)
                                    {
                                        if (h <= 0)
                                        {
                                            break;
                                        }
                                        if (DdFunc.GetRandomTrue(h))
                                        {
                                            upv++;
                                        }
                                        h -= 100;
                                    }
                                }
                            }

                            // Only entries other than PlayerSeiryoku are scaled by level.
                            // GameLevel 4 multiplies the gain by 1.3 and GameLevel 0 by 0.8, so a
                            // gain of 10 becomes 13 or 8. HP_ForSet is then capped at 999.
                            if (s != GAMEGLOBAL.PlayerSeiryoku)
                            {
                                if (GAMEGLOBAL.GameLevel == 4)
                                {
                                    upv *= 1.3f;
                                }
                                else if (GAMEGLOBAL.GameLevel == 0)
                                {
                                    upv *= 0.8f;
                                }
                            }

                            GAMEGLOBAL.SDataList[s].UnitList_Set[b][p].HP_ForSet += upv;
                            if (GAMEGLOBAL.SDataList[s].UnitList_Set[b][p].HP_ForSet > 999)
                            {
                                GAMEGLOBAL.SDataList[s].UnitList_Set[b][p].HP_ForSet = 999;
                            }
                        }
                    }
                }

                //*** 数ターン毎にやる拠点の処理 *********************

                for (int p = 0; p < GAMEGLOBAL.MapPo.Count; p++)
                {
                    // Per quarter, each map point not owned by CL17C.DOKURITU_SEIRYOKU whose
                    // ActionNum is 14 or 15 (the numbers Naisei sets in those cases) calls
                    // ChangeYuukoudo toward each distinct neighbouring owner. The argument is 2
                    // for 14 and 1 for 15. Action 15 counts only neighbours whose Yuukoudo from
                    // this owner is at least 70.
                    int mys = GAMEGLOBAL.MapPo[p].CurSeiryoku;
                    if (mys != CL17C.DOKURITU_SEIRYOKU)
                    {
                        if ((GAMEGLOBAL.MapPo[p].ActionNum == 14) || (GAMEGLOBAL.MapPo[p].ActionNum == 15))
                        {
                            List<int> nextmysnum = new List<int>();
                            for (int i = 0; i < GAMEGLOBAL.MapPo[p].NextPoNum.Count; i++)
                            {
                                int tmysnum = GAMEGLOBAL.MapPo[GAMEGLOBAL.MapPo[p].NextPoNum[i]].CurSeiryoku;
                                if (tmysnum != CL17C.DOKURITU_SEIRYOKU && mys != tmysnum)
                                {
                                    if (GAMEGLOBAL.MapPo[p].ActionNum != 15 ||
                                        GAMEGLOBAL.Yuukoudo[GAMEGLOBAL.MapPo[p].CurSeiryoku, tmysnum] >= 70)
                                    {
                                        bool isadd = true;
                                        // The scan keeps nextmysnum free of duplicates. An owner
                                        // bordering this map point through three neighbours still
                                        // gets one change per map point; two map points of the
                                        // same owner each count.
                                        for (int n = 0; n < nextmysnum.Count; n++)
                                        {
                                            if (nextmysnum[n] == tmysnum)
                                            {
                                                isadd = false;
                                            }
                                        }
                                        if (isadd)
                                        {
                                            nextmysnum.Add(tmysnum);
                                        }
                                    }
                                }
                            }
                            for (int n = 0; n < nextmysnum.Count; n++)
                            {
                                if (GAMEGLOBAL.MapPo[p].ActionNum == 14)
                                {
                                    GAMEGLOBAL.ChangeYuukoudo(mys, nextmysnum[n], 2);
                                }
                                else if (GAMEGLOBAL.MapPo[p].ActionNum == 15)
                                {
                                    GAMEGLOBAL.ChangeYuukoudo(mys, nextmysnum[n], 1);
                                }
                            }
                        }
                    }
                }
            }

            bool kariume = false;
            // Runs whenever a boundary lands in quarter 0. Shikin and Bussi each gain their
            // computed amount, capped at 9999. kariume marks the frame so waiting units also gain
            // HP at the end.
            if ((pre_time != curtime) && (curtime == 0))
            {
                for (int i = 0; i < GAMEGLOBAL.SDataList.Count; i++)
                {
                    //軍資金と物資の増減
                    //Shikin
                    GAMEGLOBAL.SDataList[i].Shikin += GAMEGLOBAL.SDataList[i].CalcShikinSyuunyuu();
                    if (GAMEGLOBAL.SDataList[i].Shikin > 9999)
                    {
                        GAMEGLOBAL.SDataList[i].Shikin = 9999;
                    }
                    GAMEGLOBAL.SDataList[i].Bussi += GAMEGLOBAL.SDataList[i].CalcBusshiSyuunyuu();
                    if (GAMEGLOBAL.SDataList[i].Bussi > 9999)
                    {
                        GAMEGLOBAL.SDataList[i].Bussi = 9999;
                    }
                }
                kariume = true;
            }

            //拠点の行動の終了チェック
            for (int p = 0; p < GAMEGLOBAL.MapPo.Count; p++)
            {
                // Every map point is checked every frame; the flag tells it whether this frame
                // crossed a quarter boundary.
                GAMEGLOBAL.MapPo[p].DeleteActionCheck(pre_time != curtime);
            }

            //兵士の伝令
            if (pre_time != curtime)
            {
                // Each Heishi's TimerFunc runs once per quarter boundary, after the point, HP and
                // Shikin steps above.
                for (int s = 0; s < GAMEGLOBAL.SDataList.Count; s++)
                {
                    for (int h = 0; h < GAMEGLOBAL.SDataList[s].HeishiList.Count; h++)
                    {
                        if (GAMEGLOBAL.SDataList[s].HeishiList[h] != null)
                        {
                            GAMEGLOBAL.SDataList[s].HeishiList[h].TimerFunc();
                        }
                    }
                }
            }


            //兵士の治癒
            if (GAMEGLOBAL.CurTimerForHPHeal >= 2)
            {
                // One round per 2 clock units. Only 2 is subtracted, so a larger backlog carries
                // over and is worked off one round per frame.
                GAMEGLOBAL.CurTimerForHPHeal -= 2;

                // For each Seiryoku, Heishi on the map first run TimerFunc_HPHeal. Waiting units
                // then gain Seni and HP, and if none of them lacked HP a random one may grow
                // instead.
                for (int s = 0; s < GAMEGLOBAL.SDataList.Count; s++)
                {
                    for (int p = 0; p < GAMEGLOBAL.SDataList[s].HeishiList.Count; p++)
                    {
                        if (GAMEGLOBAL.SDataList[s].HeishiList[p] != null)
                        {
                            GAMEGLOBAL.SDataList[s].HeishiList[p].TimerFunc_HPHeal(s);
                        }
                    }

                    bool ishitden = false;
                    for (int p = 0; p < GAMEGLOBAL.SDataList[s].WaitingUnitList.Count; p++)
                    {
                        UnitData unit;
                        unit = GAMEGLOBAL.SDataList[s].WaitingUnitList[p];

                        // Waiting slots count only when non-null and CL17D_Num is not -1.
                        if ((unit != null) && (unit.CL17D_Num != -1))
                        {
                            // Seni below 100 gains 2 on a roll with argument 33 and 1 otherwise,
                            // capped at 100. A unit at 95 reaches 100 in three to five rounds.
                            if (unit.Seni < 100)
                            {
                                if (DdFunc.GetRandomTrue(33))
                                {
                                    unit.Seni = unit.Seni + 2;
                                }
                                else
                                {
                                    unit.Seni = unit.Seni + 1;
                                }
                                if (unit.Seni > 100)
                                {
                                    unit.Seni = 100;
                                }
                            }

                            //予備兵士の治癒
                            if (unit.CurHP < unit.MaxHP)
                            {
                                // ishitden records that at least one waiting unit of this Seiryoku
                                // had CurHP below MaxHP, whether or not it gained HP this round.
                                // This blocks the growth step below.
                                ishitden = true;

                                //結界の値
                                int kekkai = 20;
                                // Seni at exactly 100 raises the roll argument from 20 to 30.
                                if (unit.Seni == 100)
                                {
                                    kekkai = 30;
                                }

                                //一定間隔で治す
                                int addhp = (unit.MaxHP - unit.CurHP) / 70;
                                // The step is the missing HP divided by 70, at least 1. A gap of
                                // 150 gives 2; a gap of 69 gives 0, which is raised to 1.
                                if (addhp == 0)
                                {
                                    addhp = 1;
                                }

                                // The gain also needs Shikin other than 0. After a gain, a roll
                                // with argument 27 takes 1 Shikin, never leaving it below 0.
                                if (DdFunc.GetRandomTrue(kekkai))
                                {
                                    if (GAMEGLOBAL.SDataList[s].Shikin != 0)
                                    {
                                        unit.CurHP += addhp;
                                        if (unit.CurHP > unit.MaxHP)
                                        {
                                            unit.CurHP = unit.MaxHP;
                                        }
                                        if (DdFunc.GetRandomTrue(27))
                                        {
                                            GAMEGLOBAL.SDataList[s].Shikin--;
                                            if (GAMEGLOBAL.SDataList[s].Shikin < 0)
                                            {
                                                GAMEGLOBAL.SDataList[s].Shikin = 0;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Growth path when no waiting unit lacks HP. Candidates are the valid slots
                    // from the start of WaitingUnitList up to the first null or CL17D_Num -1 slot.
                    // Seiryoku indices above 22 get no candidates.
                    if (ishitden == false)
                    {
                        List<int> newbutai_heishi = new List<int>();
                        for (int p = 0; p < GAMEGLOBAL.SDataList[s].WaitingUnitList.Count; p++)
                        {
                            if (s > 22)
                            {
                                break;
                            }

                            UnitData unit;
                            unit = GAMEGLOBAL.SDataList[s].WaitingUnitList[p];
                            if ((unit == null) || (unit.CL17D_Num == -1))
                            {
                                break;
                            }
                            newbutai_heishi.Add(p);
                        }

                        if (newbutai_heishi.Count != 0)
                        {
                            // One candidate is picked and given randhp, which is zeroed unless a
                            // roll with argument 10 succeeds. MaxHP and CurHP rise together. If
                            // MaxHP passes 99, both are set to 99, which can also raise CurHP.
                            int rand = newbutai_heishi[DdFunc.GetRandomNum(0, newbutai_heishi.Count)];
                            int randhp = DdFunc.GetRandomNum(0, 2);
                            if (DdFunc.GetRandomTrue(10) == false)
                            {
                                randhp = 0;
                            }
                            GAMEGLOBAL.SDataList[s].WaitingUnitList[rand].MaxHP += randhp;
                            GAMEGLOBAL.SDataList[s].WaitingUnitList[rand].CurHP += randhp;
                            if (GAMEGLOBAL.SDataList[s].WaitingUnitList[rand].MaxHP > 99)
                            {
                                GAMEGLOBAL.SDataList[s].WaitingUnitList[rand].MaxHP = 99;
                                GAMEGLOBAL.SDataList[s].WaitingUnitList[rand].CurHP = 99;
                            }
                        }
                    }
                }
            }

            // Once per quarter-0 landing, every valid waiting unit gets GetRandomNum(0, 3) added
            // to MaxHP and CurHP, with the same cap that sets both to 99. This runs after the
            // round above, so that round saw the old values.
            if (kariume)
            {
                //予備兵士のHP増加処理
                for (int s = 0; s < GAMEGLOBAL.SDataList.Count; s++)
                {
                    for (int p = 0; p < GAMEGLOBAL.SDataList[s].WaitingUnitList.Count; p++)
                    {
                        UnitData unit;
                        unit = GAMEGLOBAL.SDataList[s].WaitingUnitList[p];
                        if ((unit != null) && (unit.CL17D_Num != -1))
                        {
                            int rand = DdFunc.GetRandomNum(0, 3);
                            GAMEGLOBAL.SDataList[s].WaitingUnitList[p].MaxHP += rand;
                            GAMEGLOBAL.SDataList[s].WaitingUnitList[p].CurHP += rand;
                            if (GAMEGLOBAL.SDataList[s].WaitingUnitList[p].MaxHP > 99)
                            {
                                GAMEGLOBAL.SDataList[s].WaitingUnitList[p].MaxHP = 99;
                                GAMEGLOBAL.SDataList[s].WaitingUnitList[p].CurHP = 99;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 内政コマンドが選択された時の処理
        /// </summary>
        /// <param name="page"></param>
        /// <param name="clickitemnum"></param>
        public void Naisei(int page, int clickitemnum)
        {
            // Runs every main frame; -1 means nothing was clicked. Items come 15 to a page, so
            // page 1 item 3 is ActionList[18]. Either way, the cursor mode is reset to NOTSELECT
            // at the end.
            if (clickitemnum != -1)
            {
                ActionItemData ait;
                ait = GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].ActionList[page * 15 + clickitemnum];

                // ninmu_action marks commands that become the standing ActionNum of the map point
                // at PrevSelectedPoint. Their cases only post a message, and the number is stored
                // after the switch. Case 25 posts a message without storing it.
                bool ninmu_action = false;

                switch (ait.CL17D_Num)
                {
                    case 0:

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("町開発を開始しました。");
                        ninmu_action = true;
                        break;

                    case 1:

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("農地開発を開始しました。");
                        ninmu_action = true;
                        break;

                    case 2:

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("魔術研究を開始しました。");
                        ninmu_action = true;
                        break;

                    case 3:

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("技術研究を開始しました。");
                        ninmu_action = true;
                        break;

                    case 4://兵士生産


                        // isunitset -1 matches neither branch of SetButai, so a Heishi with an
                        // empty unit list is registered at the map point. It is then handed to the
                        // placement interface by its list index.
                        int listnum = SetButai(
                            GAMEGLOBAL.PlayerSeiryoku, GAMEGLOBAL.PrevSelectedPoint, -1);

                        UnitSetItfc.StartUnitSet(
                            GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].HeishiList[listnum], listnum);
                        break;

                    case 7:

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("修復を開始しました。");
                        ninmu_action = true;
                        break;

                    case 9:

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("防衛体制に入ります。");
                        ninmu_action = true;
                        break;

                    case 10:

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("敵部隊を迎撃します。");
                        ninmu_action = true;
                        break;

                    case 11:

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("敵部隊を砲撃します。");
                        ninmu_action = true;
                        break;

                    case 12:

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("結界を張って被害を抑えます。");
                        ninmu_action = true;
                        break;

                    case 13:

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("敵部隊に小競り合いを仕掛けます。");
                        ninmu_action = true;
                        break;

                    case 14:

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("隣接勢力と友好関係を深めます。");
                        ninmu_action = true;
                        break;

                    case 15:

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("隣接勢力と同盟を結び、より親交を深めます。");
                        ninmu_action = true;
                        break;

                    case 16:

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("隣接勢力との流通を図ります。");
                        ninmu_action = true;
                        break;

                    case 21://内応工作

                        // The roll runs from 1 with GunjiGijyutu / 5 as the other bound and is
                        // capped at 20. A CheckTyouhouEffect hit multiplies it by 1.5, truncated,
                        // so 12 becomes 18 and 20 becomes 30.
                        int randdame = DdFunc.GetRandomNum(1, GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].GunjiGijyutu / 5);

                        if (randdame > 20)
                        {
                            randdame = 20;
                        }

                        if (CheckTyouhouEffect(GAMEGLOBAL.PlayerSeiryoku, null, GAMEGLOBAL.MapPo[GAMEGLOBAL.PrevSelectedPoint]))
                        {
                            randdame = (int)((float)randdame * 1.5f);
                        }
                        
                        int dame = GAMEGLOBAL.MapPo[GAMEGLOBAL.PrevSelectedPoint].Taikyuu - randdame;
                        // Whenever the drop would take durability below 50, the amount is cut so
                        // that the base ends at exactly 50. Example: 60 with a roll of 15 gives a
                        // drop of 10. A base already below 50 drops by 0. The message shows the
                        // cut amount.
                        if(dame < 50)
                        {
                            randdame -= (50 - dame);
                            if (randdame < 0)
                            {
                                randdame = 0;
                            }
                        }
                        GAMEGLOBAL.MapPo[GAMEGLOBAL.PrevSelectedPoint].Taikyuu -= randdame;

                        // Costs 1 Shikin when at least 1 is available; the drop in Taikyuu happens
                        // either way.
                        if (GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].Shikin >= 1)
                        {
                            GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].Shikin -= 1;
                        }

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("敵拠点の耐久値が" + randdame.ToString() + "下がりました。");
                        break;

                    case 22://狙

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("敵部隊に射撃攻撃します。");
                        ninmu_action = true;
                        break;

                    case 23:

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("敵部隊に奇襲を仕掛けます。");
                        ninmu_action = true;
                        break;

                    case 24://救援

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("隣接拠点からの救援を要請します。");
                        ninmu_action = true;
                        break;

                    case 25://援軍

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("隣接勢力から援軍を要請します。");
                        break;

                    case 26://交流

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("隣接勢力との交流を開始します。");
                        ninmu_action = true;
                        break;

                    case 27://解き放つ

                        // ActionNum -1 matches none of the numbers read by HeishiFunc,
                        // CheckTyouhouEffect or the quarter step, so the map point's action stops
                        // having effect there.
                        GAMEGLOBAL.MapPo[GAMEGLOBAL.PrevSelectedPoint].ActionNum = -1;
                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("敵拠点の行動を取り消しました。");
                        break;

                    case 28://開発

                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("民衆を動員し、開発を進めます。");
                        ninmu_action = true;
                        break;

                    default:

                        // An unhandled number shows a message only when its DACTION.TARGET is
                        // below 1. UnitAction's default reports targets above 1, so a target of
                        // exactly 1 is reported by neither. Numbers handled only by UnitAction
                        // also land here.
                        if (CL17D.GetInt(FORMAT.ACTION, 0, DACTION.TARGET, ait.CL17D_Num) < 1)
                        {
                            MsgBox.Show("実装されていない処理です。");
                        }
                        break;
                }

                // Only flagged commands overwrite the map point's ActionNum; HeishiFunc,
                // CheckTyouhouEffect and the quarter step read it later.
                if (ninmu_action)
                {
                    GAMEGLOBAL.MapPo[GAMEGLOBAL.PrevSelectedPoint].ActionNum = ait.CL17D_Num;
                }
                // Target type 3 acts on an enemy Heishi stored in PrevSelectedUnit_Seiryoku and
                // PrevSelectedUnit. SearchHeishiForActionEnemy picks a nearby PlayerSeiryoku
                // Heishi, and the target's DamageFunc gets it together with this action number.
                if (CL17D.GetInt(FORMAT.ACTION, 0, DACTION.TARGET, ait.CL17D_Num) == 3)
                {
                    HeishiData heishi = SearchHeishiForActionEnemy(
                        GAMEGLOBAL.PlayerSeiryoku,
                        GAMEGLOBAL.SDataList[GAMEGLOBAL.PrevSelectedUnit_Seiryoku].HeishiList[GAMEGLOBAL.PrevSelectedUnit],
                        GAMEGLOBAL.PrevSelectedUnit);
                    
                    GAMEGLOBAL.SDataList[GAMEGLOBAL.PrevSelectedUnit_Seiryoku].HeishiList[GAMEGLOBAL.PrevSelectedUnit].DamageFunc(
                         false, GAMEGLOBAL.PlayerSeiryoku, ait.CL17D_Num, heishi, null, GAMEGLOBAL.PrevSelectedUnit, -1);
                }

                // DACTION.TYPE 0 charges CurCost to GunjiNaiseiPoint, and any other type charges
                // it to GaikouTyouryakuPoint. NeedSpecialPointCost comes off SpecialPoint in every
                // case, then AfterSetFunc runs.
                if (CL17D.GetInt(FORMAT.ACTION, 0, DACTION.TYPE, ait.CL17D_Num) == 0)
                {
                    GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].GunjiNaiseiPoint -= ait.CurCost;
                }
                else
                {
                    GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].GaikouTyouryakuPoint -= ait.CurCost;
                }
                GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].SpecialPoint -= ait.NeedSpecialPointCost;
                ait.AfterSetFunc();
            }

            CurCtrl.Set(CursolSystem.CURMODE.NOTSELECT);
        }

        /// <summary>
        /// 兵士関係コマンドが選択された時の処理
        /// </summary>
        /// <param name="isfunc"></param>
        public void HeishiFunc(bool isfunc, float time_delta)
        {
            // Heishi state machine, run only while input is allowed, so it stops together with the
            // game clock. time_delta is the main frame's delta, not GAMEGLOBAL.DeltaTime.
            if (!isfunc)
            {
                return;
            }

            for (int s = 0; s < GAMEGLOBAL.SDataList.Count; s++)
            {
                for (int h = 0; h < GAMEGLOBAL.SDataList[s].HeishiList.Count; h++)
                {
                    HeishiData hd;
                    hd = GAMEGLOBAL.SDataList[s].HeishiList[h];

                    if (hd == null)
                    {
                        continue;
                    }

                    switch (hd.Status)
                    {
                        case HeishiData.HeishiStatus.SENTOU:

                            // Once UnitActionTimer reaches UnitActionMaxTime, one exchange runs
                            // and the max time is subtracted, keeping the remainder. At most one
                            // exchange runs per frame.
                            hd.UnitActionTimer += time_delta;
                            if (hd.UnitActionTimer >= hd.UnitActionMaxTime)
                            {
                                // Each exchange calls ChangeYuukoudo with -1 between the target
                                // map point's owner and the Heishi's Seiryoku, unless either is
                                // CL17C.DOKURITU_SEIRYOKU.
                                if (GAMEGLOBAL.MapPo[hd.Tar_PoNum].CurSeiryoku != CL17C.DOKURITU_SEIRYOKU &&
                                    hd.Seiryoku != CL17C.DOKURITU_SEIRYOKU)
                                {
                                    GAMEGLOBAL.ChangeYuukoudo(GAMEGLOBAL.MapPo[hd.Tar_PoNum].CurSeiryoku, hd.Seiryoku, -1);
                                }

                                //戦闘
                                if (GAMEGLOBAL.MapPo[hd.Tar_PoNum].ActionNum != 9)
                                {
                                    // Taikyuu drops by 2 per exchange. A map point with ActionNum
                                    // 9 instead loses 1 or 2 depending on a roll with argument 50.
                                    // The result is floored at 0.
                                    GAMEGLOBAL.MapPo[hd.Tar_PoNum].Taikyuu -= 2;
                                }
                                else
                                {
                                    if (DdFunc.GetRandomTrue(50))
                                    {
                                        GAMEGLOBAL.MapPo[hd.Tar_PoNum].Taikyuu -= 1;
                                    }
                                    else
                                    {
                                        GAMEGLOBAL.MapPo[hd.Tar_PoNum].Taikyuu -= 2;
                                    }
                                }
                                if (GAMEGLOBAL.MapPo[hd.Tar_PoNum].Taikyuu < 0)
                                {
                                    GAMEGLOBAL.MapPo[hd.Tar_PoNum].Taikyuu = 0;
                                }

                                // The Heishi loses 1 Seni per exchange while Taikyuu is above 0. A
                                // map point with ActionNum 12 may take one more, by a roll whose
                                // argument is its owner's MajyutuGijyutu capped at 100.
                                if (GAMEGLOBAL.MapPo[hd.Tar_PoNum].Taikyuu != 0)
                                {
                                    hd.Seni--;
                                }


                                //兵士の戦意減少
                                if (GAMEGLOBAL.MapPo[hd.Tar_PoNum].ActionNum == 12)
                                {
                                    int hansyou = GAMEGLOBAL.SDataList[GAMEGLOBAL.MapPo[hd.Tar_PoNum].CurSeiryoku].MajyutuGijyutu;
                                    if (hansyou > 100)
                                    {
                                        hansyou = 100;
                                    }
                                    if (DdFunc.GetRandomTrue(hansyou))
                                    {
                                        hd.Seni--;
                                    }
                                }

                                //敗走

                                bool ishaibo = false;
                                // At 0 Seni, Seni is reset to 25, ArriveOrReturn(true, h) is
                                // called and the damage exchange is skipped for this tick. The
                                // Bussi charge below still applies.
                                if (hd.Seni <= 0)
                                {
                                    hd.Seni = 25;
                                    hd.ArriveOrReturn(true, h);
                                    ishaibo = true;
                                }

                                //拠点・兵士側ダメージ計算
                                if (!ishaibo)
                                {
                                    if (GAMEGLOBAL.MapPo[hd.Tar_PoNum].Taikyuu != 0)
                                    {
                                        // With Taikyuu left, the Heishi takes damage from the map
                                        // point. Map points with ActionNum 10, 11, 13, 22, 23 or
                                        // 24 add a second DamageFunc carrying their owner and
                                        // action number.
                                        hd.DamageFunc(true, -1, -1, null, GAMEGLOBAL.MapPo[hd.Tar_PoNum], h, -1);

                                        int pact = GAMEGLOBAL.MapPo[hd.Tar_PoNum].ActionNum;
                                        if (pact == 10 || pact == 11 || pact == 13 || pact == 22 || pact == 23 || pact == 24)
                                        {
                                            hd.DamageFunc(false, GAMEGLOBAL.MapPo[hd.Tar_PoNum].CurSeiryoku,
                                                GAMEGLOBAL.MapPo[hd.Tar_PoNum].ActionNum, null, GAMEGLOBAL.MapPo[hd.Tar_PoNum], h, -1);
                                        }
                                    }
                                }

                                //物資の減少
                                float busshi_su = hd.GetHP() / 500.0f;
                                // Each exchange takes GetHP() / 500 Bussi from the Heishi's
                                // Seiryoku, so 1000 HP costs 2. Going below 0 zeroes Bussi and
                                // posts a message for PlayerSeiryoku. It also calls ArriveOrReturn
                                // and takes 50 Seni with a floor of 10.
                                GAMEGLOBAL.SDataList[hd.Seiryoku].Bussi -= busshi_su;
                                if (GAMEGLOBAL.SDataList[hd.Seiryoku].Bussi < 0)
                                {
                                    if (hd.Seiryoku == GAMEGLOBAL.PlayerSeiryoku)
                                    {
                                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("物資がなくなったため部隊を撤退させます。");
                                    }
                                    GAMEGLOBAL.SDataList[hd.Seiryoku].Bussi = 0;

                                    hd.ArriveOrReturn(true, h);
                                    hd.Seni -= 50;

                                    if (hd.Seni < 10)
                                    {
                                        hd.Seni = 10;
                                    }
                                }

                                hd.UnitActionTimer -= hd.UnitActionMaxTime;
                            }
                            break;

                        case HeishiData.HeishiStatus.KUNREN:

                            // UnitActionMaxTime is reset to 1.5 every frame, and each 1.5 of delta
                            // adds 1 Seni, so going from 90 to 100 needs about 15. At 100 the
                            // status returns to NORMAL.
                            hd.UnitActionMaxTime = 1.5f;
                            hd.UnitActionTimer += time_delta;

                            if (hd.UnitActionTimer > hd.UnitActionMaxTime)
                            {
                                hd.UnitActionTimer -= hd.UnitActionMaxTime;
                                hd.Seni++;
                                if (hd.Seni >= 100)
                                {
                                    hd.Seni = 100;
                                    hd.Status = HeishiData.HeishiStatus.NORMAL;
                                }
                            }
                            break;

                        case HeishiData.HeishiStatus.ASHIDOME:

                            // Changes happen only while time_delta is not 0. Each frame a roll
                            // with argument 10 may take 1 Seni, never below 1. Once
                            // UnitActionTimer passes UnitActionMaxTime, the status returns to
                            // NORMAL and both timers are cleared.
                            if (time_delta != 0)
                            {
                                if (DdFunc.GetRandomTrue(10))
                                {
                                    hd.Seni--;
                                    if (hd.Seni <= 0)
                                    {
                                        hd.Seni = 1;
                                    }
                                }

                                hd.UnitActionTimer += time_delta;
                                if (hd.UnitActionTimer > hd.UnitActionMaxTime)
                                {
                                    hd.Status = HeishiData.HeishiStatus.NORMAL;
                                    hd.UnitActionTimer = 0;
                                    hd.UnitActionMaxTime = 0;
                                }
                            }
                            break;

                    }


                }
            }

        }

        /// <summary>
        /// 兵士へのコマンドが選択された時の処理
        /// </summary>
        /// <param name="page"></param>
        /// <param name="clicknum"></param>
        public void UnitAction(int page, int clicknum)
        {
            // Same 15-per-page lookup on the same click as Naisei. Commands act on the Heishi at
            // PrevSelectedUnit_Seiryoku and PrevSelectedUnit, and numbers 17 to 20 are accepted
            // with no effect.
            if (clicknum != -1)
            {
                ActionItemData ait;
                ait = GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].ActionList[page * 15 + clicknum];

                switch (ait.CL17D_Num)
                {
                    case 5://配置


                        // Opens placement for an existing Heishi, passing its list index just as
                        // Naisei's case 4 passes SetButai's result.
                        UnitSetItfc.StartUnitSet(
                            GAMEGLOBAL.SDataList[GAMEGLOBAL.PrevSelectedUnit_Seiryoku].HeishiList[GAMEGLOBAL.PrevSelectedUnit],
                            GAMEGLOBAL.PrevSelectedUnit);

                        break;

                    case 6://帰還

                        GAMEGLOBAL.SDataList[GAMEGLOBAL.PrevSelectedUnit_Seiryoku].HeishiList[GAMEGLOBAL.PrevSelectedUnit].ArriveOrReturn(true, GAMEGLOBAL.PrevSelectedUnit);

                        break;

                    case 8://訓練

                        // KUNREN starts only below 100 Seni; a Heishi already at 100 is set to
                        // SAISYUUKETU instead.
                        if (GAMEGLOBAL.SDataList[GAMEGLOBAL.PrevSelectedUnit_Seiryoku].HeishiList[GAMEGLOBAL.PrevSelectedUnit].Seni != 100)
                        {
                            GAMEGLOBAL.SDataList[GAMEGLOBAL.PrevSelectedUnit_Seiryoku].HeishiList[GAMEGLOBAL.PrevSelectedUnit].Status =
                                HeishiData.HeishiStatus.KUNREN;
                        }
                        else
                        {
                            GAMEGLOBAL.SDataList[GAMEGLOBAL.PrevSelectedUnit_Seiryoku].HeishiList[GAMEGLOBAL.PrevSelectedUnit].Status =
                                HeishiData.HeishiStatus.SAISYUUKETU;
                        }
                        break;

                    case 17:
                        break;

                    case 18:
                        break;

                    case 19:
                        break;

                    case 20:
                        break;

                    default:

                        if (CL17D.GetInt(FORMAT.ACTION, 0, DACTION.TARGET, ait.CL17D_Num) > 1)
                        {
                            MsgBox.Show("実装されていない処理です。");
                        }
                        break;

                }

            }


        }

        /// <summary>
        /// 配置用データの作成
        /// </summary>
        /// <param name="snum"></param>
        /// <param name="po_num"></param>
        /// <param name="isunitset"></param>
        public int SetButai(int snum, int po_num, int isunitset)
        {
            HeishiData heishi_data;
            // Builds a Heishi for Seiryoku snum at map point po_num and stores it in that
            // Seiryoku's HeishiList. isunitset 0 fills a 2 by 3 block with set units; 1 draws
            // waiting units and tops up with set units. Any other value leaves the unit list
            // empty. Returns the list index.
            heishi_data = new HeishiData(snum, po_num, -1, false);

            SeiryokuData seiryoku_data = GAMEGLOBAL.SDataList[snum];

            if (isunitset == 0)
            {
                //部隊が存在しない場合、固定兵士で部隊を設置
                for (int x = 0; x < 3; x++)
                {
                    for (int y = 0; y < 2; y++)
                    {
                        // Each of the six positions copies the first unit of a random UnitList_Set
                        // entry, starting at HP_Base × 4 for both MaxHP and CurHP; an entry can be
                        // picked more than once.
                        int rand = DdFunc.GetRandomNum(0, seiryoku_data.UnitList_Set.Count);
                        UnitData unit_data = seiryoku_data.UnitList_Set[rand][0];

                        heishi_data.UnitList[y, x] = new UnitData(0, false);
                        heishi_data.UnitList[y, x].UnitSet(snum, unit_data, false);
                        heishi_data.UnitList[y, x].MaxHP = unit_data.HP_Base * 4;
                        heishi_data.UnitList[y, x].CurHP = unit_data.HP_Base * 4;
                    }
                }
            }
            else if (isunitset == 1)
            {
                //部隊が存在している場合、予備兵士から部隊を構成する

                int cur_retu = 0;
                int cur_gyou = 0;

                //転外できる数
                List<int> tenkan_num1 = new List<int>();
                List<int> tenkan_num2 = new List<int>();
                // Waiting units are split by CurHP: 35 or more go into tenkan_num1, 15 to 34 into
                // tenkan_num2. Lower ones and null slots are not used.
                for (int h = 0; h < seiryoku_data.WaitingUnitList.Count; h++)
                {
                    UnitData unit;
                    unit = seiryoku_data.WaitingUnitList[h];

                    if (unit != null)
                    {
                        if (unit.CurHP >= 35)
                        {

                            tenkan_num1.Add(h);
                        }
                        else if (unit.CurHP >= 15)
                        {
                            tenkan_num2.Add(h);
                        }
                    }
                }

                // max counts down from 9 for each waiting unit taken, and add_num counts every
                // unit placed. Positions fill cur_gyou from 0 to 3 and then move to the next
                // cur_retu.
                int max = 9;
                int add_num = 0;

                //まず転外できる数の云々をする
                while (true)
                {
                    if (tenkan_num1.Count == 0)
                    {
                        break;
                    }

                    // A random unit from tenkan_num1 is copied in. Its waiting slot is ended and
                    // replaced by a new UnitData, and its index is removed, so it cannot be taken
                    // twice. The loop stops when the list is empty or cur_retu reaches
                    // CL17C.BUTAI_YOKO.
                    int rand = DdFunc.GetRandomNum(0, tenkan_num1.Count);
                    heishi_data.UnitList[cur_gyou, cur_retu] = new UnitData(0, false);
                    heishi_data.UnitList[cur_gyou, cur_retu].UnitSet(snum, seiryoku_data.WaitingUnitList[tenkan_num1[rand]], true);
                    seiryoku_data.WaitingUnitList[tenkan_num1[rand]].End();
                    seiryoku_data.WaitingUnitList[tenkan_num1[rand]] = new UnitData();
                    tenkan_num1.RemoveAt(rand);

                    max--;
                    add_num++;
                    cur_gyou++;
                    if (cur_gyou > 3)
                    {
                        cur_retu++;
                        cur_gyou = 0;
                        if (cur_retu >= CL17C.BUTAI_YOKO)
                        {
                            break;
                        }
                    }
                }

                // Units from tenkan_num2 follow in random order while max is still 0 or more, with
                // the same slot replacement.
                while (true)
                {
                    if (tenkan_num2.Count == 0)
                    {
                        break;
                    }
                    if (max < 0)
                    {
                        break;
                    }

                    int rand = DdFunc.GetRandomNum(0, tenkan_num2.Count);
                    heishi_data.UnitList[cur_gyou, cur_retu] = new UnitData(0, false);
                    heishi_data.UnitList[cur_gyou, cur_retu].UnitSet(snum, seiryoku_data.WaitingUnitList[tenkan_num2[rand]], true);
                    seiryoku_data.WaitingUnitList[tenkan_num2[rand]].End();
                    seiryoku_data.WaitingUnitList[tenkan_num2[rand]] = new UnitData();
                    tenkan_num2.RemoveAt(rand);

                    max--;
                    add_num++;
                    cur_gyou++;
                    if (cur_gyou > 3)
                    {
                        cur_retu++;
                        cur_gyou = 0;
                        if (cur_retu >= CL17C.BUTAI_YOKO)
                        {
                            break;
                        }
                    }
                }

                //部隊が完成していない場合、固定兵士で足りない分を作る
                while (true)
                {
                    // Top-up with set units. When no waiting unit was taken (max still 9), it
                    // stops at 5 units, otherwise at 6 in total. Taking two waiting units adds
                    // four set units; taking seven adds none.
                    if ((max == 9) && (add_num >= 5))
                    {
                        break;
                    }
                    if (add_num >= 6)
                    {
                        break;
                    }

                    int rand = DdFunc.GetRandomNum(0, seiryoku_data.UnitList_Set.Count);

                    UnitData unit_data = seiryoku_data.UnitList_Set[rand][0];

                    heishi_data.UnitList[cur_gyou, cur_retu] = new UnitData(0, false);
                    heishi_data.UnitList[cur_gyou, cur_retu].UnitSet(snum, unit_data, false);
                    heishi_data.UnitList[cur_gyou, cur_retu].MaxHP = unit_data.HP_Base * 4;
                    heishi_data.UnitList[cur_gyou, cur_retu].CurHP = unit_data.HP_Base * 4;

                    add_num++;
                    cur_gyou++;
                    if (cur_gyou > 3)
                    {
                        cur_retu++;
                        cur_gyou = 0;
                    }
                }
            }

            // The first null slot of HeishiList is reused. ListNum_Temp records the index, and the
            // map point gets a stock entry for it.
            for (int h = 0; h < GAMEGLOBAL.SDataList[snum].HeishiList.Count; h++)
            {
                if (GAMEGLOBAL.SDataList[snum].HeishiList[h] == null)
                {
                    heishi_data.ListNum_Temp = h;
                    GAMEGLOBAL.SDataList[snum].HeishiList[h] = heishi_data;
                    GAMEGLOBAL.MapPo[po_num].AddStock(h, false, "ユニットの補充");
                    return h;
                }
            }

            // With no free slot the Heishi is appended. Only this path also sets HeishiStockNum,
            // to the index of the new stock entry.
            heishi_data.ListNum_Temp = GAMEGLOBAL.SDataList[snum].HeishiList.Count;
            GAMEGLOBAL.SDataList[snum].HeishiList.Add(heishi_data);
            GAMEGLOBAL.MapPo[po_num].AddStock(GAMEGLOBAL.SDataList[snum].HeishiList.Count - 1, false, "ユニットの補充");
            heishi_data.HeishiStockNum = GAMEGLOBAL.MapPo[po_num].GetStockData().Count - 1;

            return GAMEGLOBAL.SDataList[snum].HeishiList.Count - 1;
        }

        /// <summary>
        /// Hit-tests the mouse against map points and, outside select mode, Heishi, then applies
        /// CurCtrl's cursor rules. A left click can set both the selected and the cursor numbers;
        /// hovering sets only the cursor numbers.
        /// </summary>
        public void CheckCursolAndSelect(bool isselectmode, bool iscanclick)
        {
            int cur_pNum;
            int cur_hNum;
            int cur_hSNum;

            cur_pNum = -1;
            cur_hNum = -1;
            cur_hSNum = -1;

            // UpDate runs before the early returns, so it is called every frame even while the
            // cursor moves or clicks are off.
            CurCtrl.UpDate();

            Point mousepoint = GV.P_Input.GetCurPoint();

            if (GV.P_Input.IsCurMove())
            {
                return;
            }
            if (iscanclick == false)
            {
                return;
            }

            //何かウィンドウがあるとこにいるなら無視
            bool isignore;

            //地図の拠点用
            if (isselectmode == false)
            {
                // Outside select mode, hits count only when RightMode is OPTION. They are also
                // ignored off the window and inside three fixed rectangles: x below 895 with y
                // below 45; x between 1109 and 1267 with y below 36; x below 210 with y above 685.
                isignore = false;

                if (CL17G.Interface_Ref.RightMode != MainInterface.INTERFACE_MODE_RIGHT.OPTION)
                {
                    isignore = true;
                }
                if ((mousepoint.X < 0) || (mousepoint.X > CL17G.WindowWidth) || (mousepoint.Y < 0) || (mousepoint.Y > CL17G.WindowHeight))
                {
                    isignore = true;
                }
                else if ((mousepoint.X < 895) && (mousepoint.Y < 45))
                {
                    isignore = true;
                }
                else if ((mousepoint.X > 1109) && (mousepoint.X < 1267) && (mousepoint.Y < 36))
                {
                    isignore = true;
                }
                else if ((mousepoint.X < 210) && (mousepoint.Y > 685))
                {
                    isignore = true;
                }

                if (isignore)
                {
                    return;
                }
            }

            //クリックできる物判定

            for (int p = 0; p < GAMEGLOBAL.MapPo.Count; p++)
            {
                // Map points of Type -1 are hit within 34 of their display position offset by (23,
                // 12), others within 46 of an offset by (44, 8). Every map point is tested, so
                // when circles overlap the highest index wins.
                int type = GAMEGLOBAL.MapPo[p].Type;

                int pxd = GAMEGLOBAL.MapPo[p].GetXOnDisplay();
                int pyd = GAMEGLOBAL.MapPo[p].GetYOnDisplay();

                if ((DdFunc.GetDistance(mousepoint.X, mousepoint.Y, pxd + 23, pyd + 12) < 34) && (type == -1))
                {
                    cur_pNum = p;
                }
                else if ((DdFunc.GetDistance(mousepoint.X, mousepoint.Y, pxd + 44, pyd + 8) < 46) && (type != -1))
                {
                    cur_pNum = p;
                }
            }

            //独立勢力の補給地点ならクリック不可
            if (isselectmode)
            {
                // In select mode, a hit on a map point owned by CL17C.DOKURITU_SEIRYOKU is
                // dropped.
                if (cur_pNum != -1)
                {
                    if (GAMEGLOBAL.MapPo[cur_pNum].CurSeiryoku == CL17C.DOKURITU_SEIRYOKU)
                    {
                        cur_pNum = -1;
                    }
                }
            }

            for (int s = 0; s < GAMEGLOBAL.SDataList.Count; s++)
            {
                if (isselectmode)
                {
                    break;
                }
                for (int h = 0; h < GAMEGLOBAL.SDataList[s].HeishiList.Count; h++)
                {
                    HeishiData hd;
                    hd = GAMEGLOBAL.SDataList[s].HeishiList[h];

                    if (hd == null)
                    {
                        continue;
                    }

                    // Only Heishi with HeishiStockNum 0 are tested, and those in PREPARATION or
                    // ASHIDOME cannot be hit. The circle has radius 28 around the display position
                    // plus (20, 37), and later Heishi win on overlap.
                    if (hd.HeishiStockNum != 0)
                    {
                        continue;
                    }

                    int heix = HeishiCtrl.GetXPosiOnDisplay(hd);
                    int heiy = HeishiCtrl.GetYPosiOnDisplay(hd);

                    if ((hd.Status != HeishiData.HeishiStatus.PREPARATION) &&
                        (hd.Status != HeishiData.HeishiStatus.ASHIDOME))
                    {
                        if (DdFunc.GetDistance(heix + 20, heiy + 37, mousepoint.X, mousepoint.Y) < 28)
                        {
                            cur_hNum = h;
                            cur_hSNum = s;
                        }
                    }

                    //行動しようとしてる兵士はその兵士のみ選択可能
                    if (GAMEGLOBAL.CurSelectedUnit != -1)
                    {
                        // While GAMEGLOBAL holds a chosen Heishi, a hit on any other Heishi is
                        // cleared after each iteration. The chosen one stays hit through later
                        // misses.
                        if (GAMEGLOBAL.CurSelectedUnit != cur_hNum || GAMEGLOBAL.CurSelectedUnit_Seiryoku != cur_hSNum)
                        {
                            cur_hNum = -1;
                            cur_hSNum = -1;
                        }
                    }
                }

                // Within this method IsNotOnClickItem is only cleared, and only outside select
                // mode when something was hit.
                if (cur_pNum != -1)
                {
                    CurCtrl.IsNotOnClickItem = false;
                }
                if (cur_hNum != -1)
                {
                    CurCtrl.IsNotOnClickItem = false;
                }
            }

            // Left-click path with both a map point and a Heishi hit. A CAN_SELECT CurUnit takes
            // the Heishi. In ONLY_SELECTEDITEM_SELECT mode the chosen Heishi is taken again;
            // failing that, an adjacent map point is taken if CurPoint is ONLY_RINSETU_POINT.
            // Otherwise a CAN_SELECT CurPoint takes the map point.
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
            {

                //交互に選択した

                if ((cur_pNum != -1) && (cur_hNum != -1))
                {
                    if (CurCtrl.CurUnit == CursolSystem.CURSTATUS.CAN_SELECT)
                    {
                        CurCtrl.SelectedHeishiNum = cur_hNum;
                        CurCtrl.SelectedHeishiSeiryokuNum = cur_hSNum;

                        CurCtrl.CursolHeishiNum = cur_hNum;
                        CurCtrl.CursolHeishiSeiryokuNum = cur_hSNum;
                    }
                    else if (CurCtrl.CurUnit == CursolSystem.CURSTATUS.ONLY_SELECTEDITEM_SELECT)
                    {
                        if (GAMEGLOBAL.CurSelectedUnit_Seiryoku == cur_hSNum && GAMEGLOBAL.CurSelectedUnit == cur_hNum)
                        {
                            CurCtrl.SelectedHeishiNum = cur_hNum;
                            CurCtrl.SelectedHeishiSeiryokuNum = cur_hSNum;

                            CurCtrl.CursolHeishiNum = cur_hNum;
                            CurCtrl.CursolHeishiSeiryokuNum = cur_hSNum;
                        }
                        else if (CurCtrl.CurPoint == CursolSystem.CURSTATUS.ONLY_RINSETU_POINT &&
                            CheckRinsetuPointHantei(cur_pNum))
                        {
                            CurCtrl.SelectedPointNum = cur_pNum;

                            CurCtrl.CursolPointNum = cur_pNum;
                        }
                    }
                    else if (CurCtrl.CurPoint == CursolSystem.CURSTATUS.CAN_SELECT)
                    {
                        CurCtrl.SelectedPointNum = cur_pNum;

                        CurCtrl.CursolPointNum = cur_pNum;
                    }
                }
                else if (cur_pNum != -1)
                {
                    // Map point only: ONLY_RINSETU_POINT requires CheckRinsetuPointHantei,
                    // CAN_SELECT sets both numbers, and CAN_CURSOL sets only the cursor number.
                    switch (CurCtrl.CurPoint)
                    {
                        case CursolSystem.CURSTATUS.ONLY_RINSETU_POINT:

                            if (CheckRinsetuPointHantei(cur_pNum))
                            {
                                CurCtrl.SelectedPointNum = cur_pNum;

                                CurCtrl.CursolPointNum = cur_pNum;
                            }
                            break;

                        case CursolSystem.CURSTATUS.CAN_SELECT:

                            CurCtrl.SelectedPointNum = cur_pNum;

                            CurCtrl.CursolPointNum = cur_pNum;
                            break;

                        case CursolSystem.CURSTATUS.CAN_CURSOL:

                            CurCtrl.CursolPointNum = cur_pNum;
                            break;
                    }
                }
                else if (cur_hNum != -1)
                {
                    // Heishi only: CAN_SELECT takes any hit Heishi, while ONLY_SELECTEDITEM_SELECT
                    // accepts only the Heishi already chosen in GAMEGLOBAL.
                    switch (CurCtrl.CurUnit)
                    {
                        case CursolSystem.CURSTATUS.CAN_SELECT:

                            CurCtrl.SelectedHeishiNum = cur_hNum;
                            CurCtrl.SelectedHeishiSeiryokuNum = cur_hSNum;

                            CurCtrl.CursolHeishiNum = cur_hNum;
                            CurCtrl.CursolHeishiSeiryokuNum = cur_hSNum;
                            break;

                        case CursolSystem.CURSTATUS.ONLY_SELECTEDITEM_SELECT:

                            if (GAMEGLOBAL.CurSelectedUnit_Seiryoku == cur_hSNum && GAMEGLOBAL.CurSelectedUnit == cur_hNum)
                            {
                                CurCtrl.SelectedHeishiNum = cur_hNum;
                                CurCtrl.SelectedHeishiSeiryokuNum = cur_hSNum;

                                CurCtrl.CursolHeishiNum = cur_hNum;
                                CurCtrl.CursolHeishiSeiryokuNum = cur_hSNum;
                            }
                            break;

                    }
                }
            }
            else
            {
                // Hover path: only cursor numbers change, never the selected ones. When both are
                // hit, the Heishi wins if CurUnit is CAN_SELECT.
                if ((cur_pNum != -1) && (cur_hNum != -1))
                {
                    if (CurCtrl.CurUnit == CursolSystem.CURSTATUS.CAN_SELECT)
                    {
                        CurCtrl.CursolHeishiNum = cur_hNum;
                        CurCtrl.CursolHeishiSeiryokuNum = cur_hSNum;
                    }
                    else if (CurCtrl.CurPoint == CursolSystem.CURSTATUS.CAN_SELECT)
                    {
                        CurCtrl.CursolPointNum = cur_pNum;
                    }
                }
                else if (cur_pNum != -1)
                {
                    switch (CurCtrl.CurPoint)
                    {
                        case CursolSystem.CURSTATUS.CAN_CURSOL:

                            CurCtrl.CursolPointNum = cur_pNum;
                            break;

                        case CursolSystem.CURSTATUS.CAN_SELECT:

                            CurCtrl.CursolPointNum = cur_pNum;
                            break;
                    }
                }
                else if (cur_hNum != -1)
                {
                    switch (CurCtrl.CurUnit)
                    {
                        case CursolSystem.CURSTATUS.CAN_SELECT:

                            CurCtrl.CursolHeishiNum = cur_hNum;
                            CurCtrl.CursolHeishiSeiryokuNum = cur_hSNum;
                            break;
                    }
                }
            }
        }

        public bool CheckRinsetuPointHantei(int tarpo)
        {
            // CurSelectedUnit and CurSelectedUnit_Seiryoku must index a live Heishi. A moving
            // Heishi (MoveRate not 0) accepts only its Base_PoNum or Tar_PoNum; a stationary one
            // accepts any neighbour of its Base_PoNum.
            HeishiData h = GAMEGLOBAL.SDataList[GAMEGLOBAL.CurSelectedUnit_Seiryoku].HeishiList[GAMEGLOBAL.CurSelectedUnit];

            if (h.MoveRate != 0)
            {
                if (tarpo == h.Tar_PoNum)
                {
                    return true;
                }
                if (tarpo == h.Base_PoNum)
                {
                    return true;
                }
            }
            else
            {
                List<int> li = GAMEGLOBAL.MapPo[h.Base_PoNum].NextPoNum;
                for (int i = 0; i < li.Count; i++)
                {
                    if (li[i] == tarpo)
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// 画面への入場処理｜SLG画面へのフェードイン
        /// </summary>
        /// <param name="before_mode"></param>
        /// <param name="loadstatus"></param>
        public void Enter(CUR_MODE before_mode, int loadstatus)
        {
            // loadstatus 0 starts SELECT_SEIRYOKU with the overlay at 255 and the fade-in
            // sub-state. Any other value resumes the main screen with FIELD_MUSIC.
            switch (loadstatus)
            {
                case 0://勢力選択から来たとき

                    FuncNumber = 1;
                    CurMode = MODE.SELECT_SEIRYOKU_FADEIN;
                    CL17G.Interface_Ref.ModeMove(CUR_MODE.SELECT_SEIRYOKU);
                    FadeIn_Alpha = 255;
                    break;

                case 1://オプションに行って帰ってきたとき
                default:

                    FuncNumber = 2;
                    CL17G.MusicCtrl.Play(MusicController.TYPE.FIELD_MUSIC, true);
                    CL17G.Interface_Ref.ModeMove(CUR_MODE.SLG);
                    break;
            }
        }

        public void GoOut(CUR_MODE next_mode)
        {
            // Resets the last message window and the info window and drops to the idle handler, so
            // no clock advances until the next Enter.
            CL17G.SLG_Task_Ref.GameClearOverCtrl.Init();
            LwrInfoWindowCtrl.Init();

            FuncNumber = 0;
        }

        public void SetFadeOut(CUR_MODE nextmode)
        {
            // Only OPTION has a fade-out; any other mode shows a message and leaves CurMode
            // unchanged.
            switch (nextmode)
            {
                case CUR_MODE.OPTION:
                    CurMode = MODE.FADEOUT_FOR_OPTION;
                    break;

                default:
                    MsgBox.Show("設定されていないモード移行です：" + nextmode.ToString());
                    break;
            }
        }

        public void End()
        {
            // End is called on each sub-controller field that is non-null, and Dispose runs last.
            if (Map != null)
            {
                Map.End();
            }
            if (MapPointCtrl != null)
            {
                MapPointCtrl.End();
            }
            if (HeishiCtrl != null)
            {
                HeishiCtrl.End();
            }
            if (UnitDrawCtrl != null)
            {
                UnitDrawCtrl.End();
            }
            if (MapPoUnitInfoCtrl != null)
            {
                MapPoUnitInfoCtrl.End();
            }
            if (AttackDrawCtrl != null)
            {
                AttackDrawCtrl.End();
            }
            if (BattleCtrl != null)
            {
                BattleCtrl.End();
            }
            if (BattleStrategy != null)
            {
                BattleStrategy.End();
            }
            if (UnitSetItfc != null)
            {
                UnitSetItfc.End();
            }
            if (GameClearOverCtrl != null)
            {
                GameClearOverCtrl.End();
            }
            if (LwrInfoWindowCtrl != null)
            {
                LwrInfoWindowCtrl.End();
            }
            Dispose();
        }

        public bool IsCanSelectAction_EnemyHeishi(int mysnum, int listnum, HeishiData tarheishi, int tarheishi_listnum)
        {
            // Decides whether Seiryoku mysnum can use action listnum on an enemy Heishi. Its own
            // Heishi, Heishi in PREPARATION, and target types other than 3 all give false. For
            // type 3, mysnum must own a map point next to the target, and one of its Heishi must
            // be within distance 70 of the target by HeishiCtrl's GetXPosi and GetYPosi.
            if (tarheishi.Seiryoku == mysnum || tarheishi.Status == HeishiData.HeishiStatus.PREPARATION)
            {
                return false;
            }

            int action_num = GAMEGLOBAL.SDataList[mysnum].ActionList[listnum].CL17D_Num;

            int targettype = CL17D.GetInt(FORMAT.ACTION, 0, DACTION.TARGET, action_num);

            switch (targettype)
            {
                case 0:

                    return false;

                case 1:

                    return false;

                case 3:

                    //引数の兵士と隣接している拠点を取得する
                    List<int> results = new List<int>();

                    // A moving target counts its Base_PoNum and Tar_PoNum; a stationary one counts
                    // the neighbours of its Base_PoNum, skipping -1 entries.
                    if (tarheishi.MoveRate != 0)
                    {
                        if (GAMEGLOBAL.MapPo[tarheishi.Base_PoNum].CurSeiryoku == mysnum)
                        {
                            results.Add(tarheishi.Base_PoNum);
                        }
                        if (GAMEGLOBAL.MapPo[tarheishi.Tar_PoNum].CurSeiryoku == mysnum)
                        {
                            results.Add(tarheishi.Tar_PoNum);
                        }
                    }
                    else
                    {
                        for (int p = 0; p < GAMEGLOBAL.MapPo[tarheishi.Base_PoNum].NextPoNum.Count; p++)
                        {
                            int check_num = GAMEGLOBAL.MapPo[tarheishi.Base_PoNum].NextPoNum[p];
                            if (check_num != -1)
                            {
                                if (GAMEGLOBAL.MapPo[check_num].CurSeiryoku == mysnum)
                                {
                                    results.Add(check_num);
                                }
                            }
                        }
                    }

                    if (results.Count == 0)
                    {
                        return false;
                    }

                    //自分の部隊が指定した兵士に近い場合trueを返す
                    for (int h = 0; h < GAMEGLOBAL.SDataList[mysnum].HeishiList.Count; h++)
                    {
                        if (GAMEGLOBAL.SDataList[mysnum].HeishiList[h] == null)
                        {
                            continue;
                        }
                        for (int p = 0; p < results.Count; p++)
                        {
                            if (GAMEGLOBAL.SDataList[mysnum].HeishiList[h].Base_PoNum == results[p] ||
                                GAMEGLOBAL.SDataList[mysnum].HeishiList[h].Tar_PoNum == results[p])
                            {
                                break;
                            }
                        }
                        HeishiData heishi = GAMEGLOBAL.SDataList[mysnum].HeishiList[h];

                        // Every non-null Heishi of mysnum is tested by distance, and the first one
                        // closer than 70 returns true.
                        if (DdFunc.GetDistance(HeishiCtrl.GetXPosi(heishi), HeishiCtrl.GetYPosi(heishi),
                            HeishiCtrl.GetXPosi(tarheishi), HeishiCtrl.GetYPosi(tarheishi)) < 70)
                        {
                            return true;
                        }
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Same adjacency and distance rules as IsCanSelectAction_EnemyHeishi, but it returns a
        /// Heishi. Each close Heishi overwrites res, so the last close one in list order is
        /// returned. With none, a message is shown and null is returned, which Naisei passes on to
        /// DamageFunc.
        /// </summary>
        public HeishiData SearchHeishiForActionEnemy(int mysnum, HeishiData tarheishi, int tarheishi_listnum)
        {
            HeishiData res = null;

            //引数の兵士と隣接している拠点を取得する
            List<int> results = new List<int>();

            if (tarheishi.MoveRate != 0)
            {
                if (GAMEGLOBAL.MapPo[tarheishi.Base_PoNum].CurSeiryoku == mysnum)
                {
                    results.Add(tarheishi.Base_PoNum);
                }
                if (GAMEGLOBAL.MapPo[tarheishi.Tar_PoNum].CurSeiryoku == mysnum)
                {
                    results.Add(tarheishi.Tar_PoNum);
                }
            }
            else
            {
                for (int p = 0; p < GAMEGLOBAL.MapPo[tarheishi.Base_PoNum].NextPoNum.Count; p++)
                {
                    int check_num = GAMEGLOBAL.MapPo[tarheishi.Base_PoNum].NextPoNum[p];
                    if (check_num != -1)
                    {
                        if (GAMEGLOBAL.MapPo[check_num].CurSeiryoku == mysnum)
                        {
                            results.Add(check_num);
                        }
                    }
                }
            }
            // An empty adjacency list only shows a message; the distance search still runs.
            if (results.Count == 0)
            {
                MsgBox.Show("対象となる兵士データが見つかりません。：No.1");
            }
            //自分の部隊が指定した兵士に近い場合その部隊を返す
            for (int h = 0; h < GAMEGLOBAL.SDataList[mysnum].HeishiList.Count; h++)
            {
                if (GAMEGLOBAL.SDataList[mysnum].HeishiList[h] == null)
                {
                    continue;
                }
                for (int p = 0; p < results.Count; p++)
                {
                    if (GAMEGLOBAL.SDataList[mysnum].HeishiList[h].Base_PoNum == results[p] ||
                        GAMEGLOBAL.SDataList[mysnum].HeishiList[h].Tar_PoNum == results[p])
                    {
                        break;
                    }
                }
                HeishiData heishi = GAMEGLOBAL.SDataList[mysnum].HeishiList[h];

                if (DdFunc.GetDistance(HeishiCtrl.GetXPosi(heishi), HeishiCtrl.GetYPosi(heishi),
                    HeishiCtrl.GetXPosi(tarheishi), HeishiCtrl.GetYPosi(tarheishi)) < 70)
                {
                    res = heishi;
                }
            }
            if (res == null)
            {
                MsgBox.Show("対象となる兵士データが見つかりません。:No.2");
            }
            return res;
        }

        /// <summary>
        /// 調略の影響を受けている場合はtrueが返ってくる
        /// </summary>
        /// <param name="snum0"></param>
        /// <param name="snum1_tarheishi"></param>
        /// <param name="snum1_tarpo"></param>
        /// <returns></returns>
        public bool CheckTyouhouEffect(int snum0, HeishiData snum1_tarheishi, MapPoint snum1_tarpo)
        {
            // True when Seiryoku snum0 owns a map point with ActionNum 29 next to the fight. For a
            // moving Heishi these are its Base_PoNum and Tar_PoNum; for a stationary one, its
            // base's neighbours. Without a Heishi, the neighbours of snum1_tarpo are used, which
            // is how Naisei's case 21 gets its 1.5 factor.
            if (snum1_tarheishi != null)
            {
                //部隊の攻撃
                if (snum1_tarheishi.MoveRate != 0)
                {
                    if (GAMEGLOBAL.MapPo[snum1_tarheishi.Base_PoNum].CurSeiryoku == snum0)
                    {
                        if (GAMEGLOBAL.MapPo[snum1_tarheishi.Base_PoNum].ActionNum == 29)
                        {
                            return true;
                        }
                    }
                    if (GAMEGLOBAL.MapPo[snum1_tarheishi.Tar_PoNum].CurSeiryoku == snum0)
                    {
                        if (GAMEGLOBAL.MapPo[snum1_tarheishi.Tar_PoNum].ActionNum == 29)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    MapPoint po = GAMEGLOBAL.MapPo[snum1_tarheishi.Base_PoNum];
                    for (int i = 0; i < po.NextPoNum.Count; i++)
                    {
                        if (GAMEGLOBAL.MapPo[po.NextPoNum[i]].CurSeiryoku == snum0)
                        {
                            if (GAMEGLOBAL.MapPo[po.NextPoNum[i]].ActionNum == 29)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            else
            {
                //拠点の反撃
                for (int i = 0; i < snum1_tarpo.NextPoNum.Count; i++)
                {
                    MapPoint po = GAMEGLOBAL.MapPo[snum1_tarpo.NextPoNum[i]];

                    if (po.CurSeiryoku == snum0)
                    {
                        if (po.ActionNum == 29)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public int CalcEngunDamage(int snum0, HeishiData snum1_tarheishi)
        {
            int res = 0;

            // Sums the contributions of third Seiryoku for snum0 against the Heishi's Seiryoku. A
            // moving Heishi counts the neighbours of its base and its destination when snum0 owns
            // them. A stationary one counts the neighbours of its base, whoever owns it.
            if (snum1_tarheishi.MoveRate != 0)
            {
                if (GAMEGLOBAL.MapPo[snum1_tarheishi.Base_PoNum].CurSeiryoku == snum0)
                {
                    res += CalcEngunDamage_Rinsetu(snum1_tarheishi.Base_PoNum, snum0, snum1_tarheishi.Seiryoku);
                }
                if (GAMEGLOBAL.MapPo[snum1_tarheishi.Tar_PoNum].CurSeiryoku == snum0)
                {
                    res += CalcEngunDamage_Rinsetu(snum1_tarheishi.Tar_PoNum, snum0, snum1_tarheishi.Seiryoku);
                }
            }
            else
            {
                res += CalcEngunDamage_Rinsetu(snum1_tarheishi.Base_PoNum, snum0, snum1_tarheishi.Seiryoku);
            }

            return res;
        }

        int CalcEngunDamage_Rinsetu(int ponum, int mysnum, int curbattle_snum)
        {
            int res = 0;
            for (int p = 0; p < GAMEGLOBAL.MapPo[ponum].NextPoNum.Count; p++)
            {
                MapPoint po = GAMEGLOBAL.MapPo[GAMEGLOBAL.MapPo[ponum].NextPoNum[p]];

                int po_snum = po.CurSeiryoku;

                // A neighbour contributes when its owner is neither CL17C.DOKURITU_SEIRYOKU,
                // mysnum nor curbattle_snum, and Yuukoudo[mysnum, owner] is at least 50. The share
                // is (Yuukoudo − 50) × 0.006 of GetHeiryoku, truncated: 80 gives 0.18, so 500
                // becomes 90, and 100 gives 0.3. A neighbour reached from both map points counts
                // twice.
                if (po_snum != CL17C.DOKURITU_SEIRYOKU && po_snum != mysnum && po_snum != curbattle_snum
                    && GAMEGLOBAL.Yuukoudo[mysnum, po_snum] >= 50)
                {
                    float rate = (GAMEGLOBAL.Yuukoudo[mysnum, po_snum] - 50) * 0.006f;
                    res += (int)(po.GetHeiryoku() * rate);
                }
            }
            return res;
        }
    }
}
