/*
 * Simulates and draws every unit on the strategy map once per frame, and answers which unit the
 * cursor is over and where a resting unit may move. DrawAndGetClick is the per-frame entry point:
 * it advances a shared walk animation, moves each travelling unit toward its target point, holds
 * it back when it crowds a friendly unit, starts battles against units of the target's owner, and
 * switches it to siege status near a hostile point that still has Taikyuu. It then draws each
 * unit's shadow, highlight and sprite, and reports the controller's selected unit in a
 * MapClickInfo. Every unit position is a blend of its base and target points by MoveRate, from the
 * GetXPosi family. The constructor sets up the textures and End releases them.
 */
using JaldaFen;
using JaldaFen_SECOND;

namespace GALRENEX {
    public class HeishiController : System.IDisposable {
        /// <summary>
        /// Sprite strips indexed [side, VertNum]. Row 0 is used for the player's side and row 1 for
        /// every other side. Each entry holds five 64x64 walk frames.
        /// </summary>
        private DsMultiTex[ , ] HeishiTex; 
        /// <summary>
        /// One 64x32 frame, drawn under every unit that is visible this frame.
        /// </summary>
        private Tex2D ShadowTex; 
        /// <summary>
        /// Highlight ring with three frames: 0 marks the cursored unit, 1 the selected unit and 2 a
        /// unit flashing during battle.
        /// </summary>
        private DsMultiTex LightTex;
        /// <summary>
        /// Ping-pong frame order 0,1,2,3,4,3,2,1, so the walk cycle plays forward and back without
        /// a jump from frame 4 to frame 0.
        /// </summary>
        int[ ] HeishiDrawTexOrder = new int[ ]{ 0, 1, 2, 3, 4, 3, 2, 1 }; 
        /// <summary>
        /// Vertical bob paired with HeishiDrawTexOrder at the same step index, so it must keep the
        /// same length of 8.
        /// </summary>
        int[ ] HeishiDrawY_Hosei = new int[ ]{ 2, 1, 0, 1, 2, 1, 0, 1 }; 
        /// <summary>
        /// Time carried over toward the next 0.2 s animation step.
        /// </summary>
        float HeishiAnimationTimer;
        /// <summary>
        /// Current step 0..7 into both animation arrays. It is shared by all units, so they all
        /// walk in step.
        /// </summary>
        int HeishiAnimVertNum;
        /// <summary>
        /// Toggled each time the player's own unit is reported selected, and picks which cursor
        /// mode is set next.
        /// </summary>
        public bool UnitDirectionMode;
        public HeishiController (){
            // Each entry gets 5 frames laid out 64 px apart in the sheet. SetTexUV(frame, u, v)
            // gives each frame's source corner.
            this.HeishiTex = new DsMultiTex [ 2, 4 ];
            this.HeishiTex [ 0, 0 ] = new DsMultiTex ( 0, 5, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 64, 64, 64, 16 );
            { int DIV_COUNTER = 0; while ( DIV_COUNTER < 5 ) { this.HeishiTex [ 0, 0 ].SetTexUV( DIV_COUNTER, 64 * DIV_COUNTER, 944 ); DIV_COUNTER += 1; } }
            this.HeishiTex [ 0, 1 ] = new DsMultiTex ( 0, 5, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 64, 64, 64, 16 );
            { int DIV_COUNTER = 0; while ( DIV_COUNTER < 5 ) { this.HeishiTex [ 0, 1 ].SetTexUV( DIV_COUNTER, 64 * ( DIV_COUNTER + 5 ), 944 ); DIV_COUNTER += 1; } }
            this.HeishiTex [ 0, 2 ] = new DsMultiTex ( 0, 5, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 64, 64, 64, 16 );
            { int DIV_COUNTER = 0; while ( DIV_COUNTER < 5 ) { this.HeishiTex [ 0, 2 ].SetTexUV( DIV_COUNTER, 64 * ( DIV_COUNTER + 10 ), 944 ); DIV_COUNTER += 1; } }
            this.HeishiTex [ 0, 3 ] = new DsMultiTex ( 0, 5, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 64, 64, 64, 16 );
            // Frame 0 of this strip comes from a different spot in the sheet. Frames 1-4 then
            // start again at u=0 on row 864, hence the DIV_COUNTER - 1.
            this.HeishiTex [ 0, 3 ].SetTexUV ( 0, 960, 944 ); 
            { int DIV_COUNTER = 1; while ( DIV_COUNTER < 5 ) { this.HeishiTex [ 0, 3 ].SetTexUV( DIV_COUNTER, 64 * ( DIV_COUNTER - 1), 864 ); DIV_COUNTER += 1; } }
            this.HeishiTex [ 1, 0 ] = new DsMultiTex ( 0, 5, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 64, 64, 64, 16 );
            { int DIV_COUNTER = 0; while ( DIV_COUNTER < 5 ) { this.HeishiTex [ 1, 0 ].SetTexUV( DIV_COUNTER, 256 + 64 * DIV_COUNTER, 864 ); DIV_COUNTER += 1; } }
            this.HeishiTex [ 1, 1 ] = new DsMultiTex ( 0, 5, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 64, 64, 64, 16 );
            { int DIV_COUNTER = 0; while ( DIV_COUNTER < 5 ) { this.HeishiTex [ 1, 1 ].SetTexUV( DIV_COUNTER, 576 + 64 * DIV_COUNTER, 864 ); DIV_COUNTER += 1; } }
            this.HeishiTex [ 1, 2 ] = new DsMultiTex ( 0, 5, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 64, 64, 64, 16 );
            { int DIV_COUNTER = 0; while ( DIV_COUNTER < 5 ) { this.HeishiTex [ 1, 2 ].SetTexUV( DIV_COUNTER, 320 + 64 * DIV_COUNTER, 768 ); DIV_COUNTER += 1; } }
            this.HeishiTex [ 1, 3 ] = new DsMultiTex ( 0, 5, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 64, 64, 64, 16 );
            { int DIV_COUNTER = 0; while ( DIV_COUNTER < 5 ) { this.HeishiTex [ 1, 3 ].SetTexUV( DIV_COUNTER, 64 * DIV_COUNTER, 768 ); DIV_COUNTER += 1; } }
            this.ShadowTex = new Tex2D ( 0, 1, 0, 0, 64, 32 ); 
            this.ShadowTex.SetTexUV ( 0, 544, 736, 64, 32 ); 
            // Three 128x128 frames. Frames 0 and 1 sit side by side and frame 2 sits below frame
            // 0.
            this.LightTex = new DsMultiTex ( 11, 3, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 128, 128, 128, 32 );
            { int DIV_COUNTER = 0; while ( DIV_COUNTER < 2 ) { this.LightTex.SetTexUV( DIV_COUNTER, 384 + 128 * DIV_COUNTER, 0 ); DIV_COUNTER += 1; } }
            this.LightTex.SetTexUV ( 2, 384, 160 );
            }
        public MapClickInfo DrawAndGetClick(bool canselect, float delta_time) {
            JaldaFen.GV.P_Input.GetCurPoint();
            MapClickInfo ret = null;
            // Copies the controller's cursored unit into the globals, so the highlight test
            // further down sees this frame's cursor.
            GAMEGLOBAL.CurCursoledUnit = CL17G.SLG_Task_Ref.CurCtrl.CursolHeishiNum;
            GAMEGLOBAL.CurCursoledUnit_Seiryoku = CL17G.SLG_Task_Ref.CurCtrl.CursolHeishiSeiryokuNum;
            HeishiAnimationTimer = HeishiAnimationTimer + delta_time;
            // Only one 0.2 s step is taken per call; the leftover time stays in the timer. After 8
            // steps the index wraps back to 0.
            if ( HeishiAnimationTimer >= 0.2f ) {
                HeishiAnimationTimer = HeishiAnimationTimer - 0.2f;
                HeishiAnimVertNum = HeishiAnimVertNum + 1;
                if ( HeishiAnimVertNum == HeishiDrawTexOrder.Length ) {
                    HeishiAnimVertNum = 0;
                    }
                }
            { int CNT_I = 0; while ( CNT_I < GAMEGLOBAL.SDataList.Count ) {
                { int CNT_J = 0; while ( CNT_J < GAMEGLOBAL.SDataList [ CNT_I ].HeishiList.Count ) {
                    // First pass, over all sides before any drawing: every unit away from its
                    // target loses its stock count. This makes the visibility test below draw it
                    // even when it stands still.
                    if ( GAMEGLOBAL.SDataList [ CNT_I ].HeishiList [ CNT_J ] != null ) {
                        if ( GAMEGLOBAL.SDataList [ CNT_I ].HeishiList [ CNT_J ].DistanceToTarget != 0 ) {
                            GAMEGLOBAL.SDataList [ CNT_I ].HeishiList [ CNT_J ].HeishiStockNum = 0;
                            }
                        }
                    CNT_J += 1; } }
                CNT_I += 1; } }
            { int CNT_I = 0; while ( CNT_I < GAMEGLOBAL.SDataList.Count ) {
                { int CNT_J = 0; while ( CNT_J < GAMEGLOBAL.SDataList [ CNT_I ].HeishiList.Count ) {
                    // Reset for each unit. It is set when a battle start asks to stop scanning.
                    bool breakflag = false;
                    HeishiData unit = GAMEGLOBAL.SDataList [ CNT_I ].HeishiList [ CNT_J ];
                    if ( unit != null ) {
                        // Starts opaque; the approach fade below may lower it for this frame only.
                        unit.Alpha_Transparent = 255;
                        if ( unit.Tar_PoNum != -1 ) {
                            // Both copies hold MoveRate before this frame's step, so any rule
                            // below can undo the step by restoring them.
                            float pre_moverate = unit.MoveRate;
                            float pre_derimoverate = unit.MoveRate;
                            if ( GAMEGLOBAL.GameSpeed > 0 ) {
                                if ( unit.Status != HeishiData.HeishiStatus.ASHIDOME && unit.Status != HeishiData.HeishiStatus.PREPARATION ) {
                                    // Progress per second is 5 / Distance. For example, with
                                    // Distance 100 and delta_time 0.02 the rate rises by 0.001, so
                                    // the trip takes 20 s. Halted and preparing units do not
                                    // advance.
                                    unit.MoveRate = unit.MoveRate + delta_time * 5.0f / unit.Distance ; 
                                    }
                                }
                            // Compares the unit with every unit of its own side, itself included.
                            // The branches are else-if, so the first matching case decides.
                            for ( int cnt_k = 0; cnt_k < GAMEGLOBAL.SDataList [ CNT_I ].HeishiList.Count; cnt_k++ ) {
                                HeishiData other_unit = GAMEGLOBAL.SDataList[CNT_I].HeishiList[cnt_k];
                                if ( other_unit != null ) {
                                    // Friendly unit parked at this unit's destination.
                                    if ( unit.Tar_PoNum == other_unit.Base_PoNum && other_unit.MoveRate == 0 ) {
                                        if ( other_unit.Status != HeishiData.HeishiStatus.PREPARATION ) {
                                            if ( unit.DistanceToTarget <= 30 ) {
                                                // Fades the unit as it closes in on the resting
                                                // friend. At DistanceToTarget 15 the alpha is
                                                // 255*15/30 = 127, and it reaches 0 on arrival.
                                                unit.Alpha_Transparent = (int)(255 * unit.DistanceToTarget / 30.0f);
                                                }
                                            }
                                        } 
                                    else if ( unit.Tar_PoNum == other_unit.Tar_PoNum && unit.Base_PoNum == other_unit.Base_PoNum ) {
                                        // Same route, other unit ahead and closer than 30 apart:
                                        // this unit waits, so units on one road never overlap.
                                        if (unit.MoveRate < other_unit.MoveRate && JaldaFen.DdFunc.GetDistance(GetXPosi(unit), GetYPosi(unit), GetXPosi(other_unit), GetYPosi(other_unit)) < 30) {
                                            unit.MoveRate = pre_moverate;
                                            }
                                        }
                                    else if ( unit.Tar_PoNum == other_unit.Base_PoNum && unit.Base_PoNum == other_unit.Tar_PoNum) {
                                        // Opposite direction on the same road within 30: the step
                                        // is undone. The same test runs when the other unit is
                                        // processed, so both stop.
                                        if ( JaldaFen.DdFunc.GetDistance(GetXPosi(unit), GetYPosi(unit), GetXPosi(other_unit), GetYPosi(other_unit)) < 30 ) {
                                            unit.MoveRate = pre_moverate;
                                            }
                                        }
                                    else if ( unit.Tar_PoNum == other_unit.Tar_PoNum ) {//目的地が重複してるとき
                                        // Different roads into one target: of two units within 30
                                        // of each other, the one farther from the target gives
                                        // way.
                                        if ( JaldaFen.DdFunc.GetDistance(GetXPosi(unit), GetYPosi(unit), GetXPosi(other_unit), GetYPosi(other_unit)) < 30 && unit.DistanceToTarget > other_unit.DistanceToTarget ) {
                                            unit.MoveRate = pre_moverate;
                                            }
                                        }
                                    }
                                }
                            // CurSeiryoku of -1 means no owner, so no battle check runs. An
                            // own-side target is skipped too.
                            int tar_seiryoku = GAMEGLOBAL.MapPo[ unit.Tar_PoNum ].CurSeiryoku;
                            if ( tar_seiryoku != -1 ) {
                                if ( tar_seiryoku != unit.Seiryoku ) {
                                    // Looks for an enemy unit of the target's owner within 25 of
                                    // this unit.
                                    for ( int cnt_k = 0; cnt_k < GAMEGLOBAL.SDataList[tar_seiryoku].HeishiList.Count; cnt_k++ ) {
                                        HeishiData unit2 = GAMEGLOBAL.SDataList[tar_seiryoku].HeishiList[cnt_k];
                                        if ( unit2 != null ) {
                                            if ( JaldaFen.DdFunc.GetDistance(GetXPosi(unit), GetYPosi(unit), GetXPosi(unit2), GetYPosi(unit2)) < 25 ) {
                                                if ( unit2.Status != HeishiData.HeishiStatus.PREPARATION && CL17G.SLG_Task_Ref.BattleStrategy.CanClick() && CL17G.SLG_Task_Ref.BattleCtrl.CanInput() ) {
                                                    if ( unit.Seiryoku == GAMEGLOBAL.PlayerSeiryoku || unit2.Seiryoku == GAMEGLOBAL.PlayerSeiryoku ) {
                                                        CL17G.SoundCtrl.Play( SoundController.SOUNDTYPE.SLG_HEISHI_BATTLESTART );
                                                        }
                                                // The return code steers the scan. 0 stops it. 1
                                                // steps cnt_k back, so the same index is examined
                                                // again after the loop increments. 2 does both.
                                                switch (CL17G.SLG_Task_Ref.BattleStrategy.Start(unit, unit2, CNT_J, cnt_k)) {
                                                    case 0: { breakflag = true; break; }
                                                    case 1: { cnt_k--; break; }
                                                    case 2: { breakflag = true; cnt_k--; break; }
                                                    }
                                                    }
                                                }
                                            }
                                        if(breakflag){break;}
                                        }
                                    // This break leaves the CNT_J loop, so the rest of this side's
                                    // units are neither moved nor drawn this frame, and this unit
                                    // itself is not drawn either.
                                    if ( breakflag ) {
                                        break;
                                        }
                                    }
                                }
                            // Tar_PoNum is tested again here rather than trusting the earlier
                            // check, since the battle step ran in between.
                            if ( unit.Tar_PoNum != -1 ) {
                                // Within 40 of a point not held by this unit's side and with
                                // Taikyuu above zero, the unit stops advancing and besieges it.
                                if ( unit.DistanceToTarget <= 40 && GAMEGLOBAL.MapPo[ unit.Tar_PoNum ].CurSeiryoku != CNT_I) {
                                    if ( GAMEGLOBAL.MapPo[ unit.Tar_PoNum ].Taikyuu != 0 ) {
                                        unit.MoveRate = pre_derimoverate;
                                        // Timer and duration are reset only on entering SENTOU, so
                                        // a unit already besieging keeps its running timer.
                                        if (unit.Status != HeishiData.HeishiStatus.SENTOU ) {
                                            unit.Status = HeishiData.HeishiStatus.SENTOU;
                                            unit.UnitActionTimer = 0;
                                            unit.UnitActionMaxTime = 1.0f;
                                            }
                                        }
                                    }
                                }
                            // A completed trip hands the unit to ArriveOrReturn with its index in
                            // the side's list.
                            if ( unit.MoveRate >= 1.0f ) {
                                unit.ArriveOrReturn(false, CNT_J);
                                }
                            }
                        int posix = GetXPosiOnDisplay(unit);
                        int posiy = GetYPosiOnDisplay(unit);
                        // Matching the controller's selected unit plays a sound and records it as
                        // the current selection.
                        if ( CL17G.SLG_Task_Ref.CurCtrl.SelectedHeishiSeiryokuNum == CNT_I ) {
                            if ( CL17G.SLG_Task_Ref.CurCtrl.SelectedHeishiNum == CNT_J ) {
                                CL17G.SoundCtrl.Play( SoundController.SOUNDTYPE.SLG_UNITAREASELECT );
                                GAMEGLOBAL.CurSelectedUnit = CL17G.SLG_Task_Ref.CurCtrl.SelectedHeishiNum;
                                GAMEGLOBAL.CurSelectedUnit_Seiryoku = CL17G.SLG_Task_Ref.CurCtrl.SelectedHeishiSeiryokuNum;
                                // Another side's unit: its index is added to any MapClickInfo
                                // already built, so several selected enemies can be reported
                                // together.
                                if ( CNT_I != GAMEGLOBAL.PlayerSeiryoku ) {
                                    if ( ret == null ) {
                                        ret = new MapClickInfo( -1, CNT_I ,CNT_J );
                                        }
                                    else {
                                        ret.AddUnitNum( CNT_I, CNT_J);
                                        }
                                    CL17G.SLG_Task_Ref.CurCtrl.Set(CursolSystem.CURMODE.UNIT_SELECTMODE);
                                    }
                                else {
                                    // The player's own unit: each report flips between UNIT_SELECT
                                    // and UNIT_SELECTMODE.
                                    if ( UnitDirectionMode == false ) {
                                        UnitDirectionMode = true;
                                        CL17G.SLG_Task_Ref.CurCtrl.Set(CursolSystem.CURMODE.UNIT_SELECT);
                                        }
                                    else {
                                        UnitDirectionMode = false;
                                        CL17G.SLG_Task_Ref.CurCtrl.Set(CursolSystem.CURMODE.UNIT_SELECTMODE);
                                        }
                                    // A new object replaces ret, dropping enemy entries gathered
                                    // earlier in this call.
                                    ret = new MapClickInfo( -1, CNT_I, CNT_J );
                                    }
                                }
                            }
                        // A unit is drawn if a battle is flashing, if it is travelling, or if it
                        // is resting with HeishiStockNum 0. A resting unit with stock stays
                        // hidden.
                        unit.IsCanDraw = false;
                        bool battle_flash = CL17G.SLG_Task_Ref.BattleStrategy.IsFlashing();
                        if ( battle_flash == true ) {
                            unit.IsCanDraw = true;
                            }
                        if ( unit.MoveRate != 0 ) {
                            unit.IsCanDraw = true;
                            }
                        else {
                            if ( unit.HeishiStockNum == 0 ) {
                                unit.IsCanDraw = true;
                                }
                            }
                        if ( unit.IsCanDraw == true ) {
                            ShadowTex.Draw( posix + 5, posiy + 62, unit.Alpha_Transparent );//影
                            }
                            
                        // While a battle flashes, only the flashing unit gets highlighted, and
                        // only on FlashTimer1 frames. Otherwise the selected unit wins over the
                        // cursored one.
                        if ( battle_flash == true ) {
                            if ( CL17G.SLG_Task_Ref.BattleStrategy.IsFlasingHeishi(CNT_I ,CNT_J) == true && CL17G.SLG_Task_Ref.BattleStrategy.FlashTimer1 == true ) {
                                this.LightTex.ChangeUseVertexNum( 2 );
                                // The 128x128 ring is drawn up and left of the unit's corner,
                                // wrapping the 64x64 sprite.
                                this.LightTex.Draw( posix - 36, posiy - 26, 255 );//強調表示
                                }
                            }
                        else {
                            if ( GAMEGLOBAL.CurSelectedUnit_Seiryoku == CNT_I && GAMEGLOBAL.CurSelectedUnit == CNT_J ) {
                                this.LightTex.ChangeUseVertexNum( 1 );
                                this.LightTex.Draw( posix - 36, posiy - 26, 255 );//強調表示
                                }
                            else {
                                if ( GAMEGLOBAL.CurCursoledUnit_Seiryoku == CNT_I && GAMEGLOBAL.CurCursoledUnit == CNT_J ) {
                                    this.LightTex.ChangeUseVertexNum( 0 );
                                    this.LightTex.Draw( posix - 36, posiy - 26, 255 );//強調表示
                                    }
                                }
                            }
                        // Row 0 of HeishiTex for the player's side, row 1 for the rest.
                        int player_num = 0;
                        if ( CNT_I != GAMEGLOBAL.PlayerSeiryoku ) {
                            player_num = 1;
                            }
                        int figure_num_x = 0;
                        int order_num = unit.VertNum;
                        // Horizontal nudge per VertNum. VertNum 3 keeps 0. VertNum must stay 0..3
                        // to index HeishiTex.
                        switch ( order_num ) {
                            case 0: {
                                figure_num_x = - 13;
                                break;
                                }
                            case 1: {
                                figure_num_x = -6;
                                break;
                                }
                            case 2: {
                                figure_num_x = -8;
                                break;
                                }
                            }
                        if ( unit.IsCanDraw == true ) {
                            // All units use the shared frame, then bob by the paired Y offset.
                            this.HeishiTex[ player_num , order_num ].ChangeUseVertexNum( this.HeishiDrawTexOrder[HeishiAnimVertNum] );
                            if ( unit.Status == HeishiData.HeishiStatus.PREPARATION ) {
                                // Units in preparation are drawn faded at a fixed alpha of 100,
                                // ignoring the approach fade.
                                this.HeishiTex[ player_num , order_num ].Draw( posix + figure_num_x, posiy + this.HeishiDrawY_Hosei[HeishiAnimVertNum], 100 );
                                }
                            else {
                                this.HeishiTex[ player_num , order_num ].Draw( posix + figure_num_x, posiy + this.HeishiDrawY_Hosei[HeishiAnimVertNum], unit.Alpha_Transparent );
                                }
                            }
                        }
                    CNT_J += 1; } }
                CNT_I += 1; } }
            // Null when no unit matched the controller's selection this frame.
            return ret;
            }
        /// <summary>
        /// Hit-tests the cursor against every unit, clearing the cursor globals first. It returns
        /// (side, unit index), or (-1,-1) when nothing is within 40 px.
        /// </summary>
        public Microsoft.Xna.Framework.Point GetCursolUnit() {
            GAMEGLOBAL.CurCursoledUnit = -1 ;
            GAMEGLOBAL.CurCursoledUnit_Seiryoku = -1 ;
            Microsoft.Xna.Framework.Point p = JaldaFen.GV.P_Input.GetCurPoint( );
            Microsoft.Xna.Framework.Point ret;
            ret.X = -1;
            ret.Y = -1;
            { int CNT_M = 0; while ( CNT_M < GAMEGLOBAL.SDataList.Count ) {
                { int CNT_N = 0; while ( CNT_N < GAMEGLOBAL.SDataList [ CNT_M ].HeishiList.Count ) {
                    HeishiData unit = GAMEGLOBAL.SDataList[CNT_M].HeishiList[CNT_N];
                    if ( unit != null ) {
                        int displayx = GetXPosiOnDisplay(unit);
                        int displayy = GetYPosiOnDisplay(unit);
                        // The test point is offset into the sprite from its drawn corner. When
                        // units overlap, the last one in list order wins.
                        if ( JaldaFen.DdFunc.GetDistance( displayx + 20, displayy + 37, p.X, p.Y ) < 40 ) {
                            GAMEGLOBAL.CurCursoledUnit = CNT_N;
                            GAMEGLOBAL.CurCursoledUnit_Seiryoku = CNT_M;
                            ret.X = CNT_M;
                            ret.Y = CNT_N;
                            }
                        }
                    CNT_N += 1; } }
                CNT_M += 1; } }
            return ret;
            }
        /// <summary>
        /// A travelling unit gets an empty list. A resting one gets the valid neighbour points of
        /// its base.
        /// </summary>
        public System.Collections.Generic.List<int> GetPossibleMovePoint ( int snum, int heishinum ) {
            System.Collections.Generic.List<int> ret = new System.Collections.Generic.List<int>();
            HeishiData heishidata = GAMEGLOBAL.SDataList[snum].HeishiList[heishinum];
            if ( heishidata.MoveRate == 0 ) {
                { int CNT_I = 0; while ( CNT_I < 5 ) { 
                    // Reads five consecutive fields, from DKYOTEN 3 to 7, of the base point's
                    // record. A value of -1 marks an empty slot and is skipped.
                    int pon = CL17D.GetIntExtend ( FORMAT.KYOTEN, 0, (DKYOTEN)( 3 + CNT_I ), heishidata.Base_PoNum ) ;
                    if ( pon != -1 ) {
                        ret.Add ( pon ) ;
                        }
                    CNT_I += 1; } }
                }
            return ret;
            }
        /// <summary>
        /// Map-space corner of the unit: a linear blend of base and target centers by MoveRate,
        /// shifted left by 22. For example, base 100, target 200 and MoveRate 0.25 give 125 - 22 =
        /// 103. The cast truncates.
        /// </summary>
        public int GetXPosi ( HeishiData heishi ) {
            if ( heishi.Tar_PoNum == -1 ) {
                return GAMEGLOBAL.MapPo[heishi.Base_PoNum].GetX_Center() - 22 ;
                }
            else {
                return (int)(GAMEGLOBAL.MapPo[heishi.Base_PoNum].GetX_Center() * ( 1 - heishi.MoveRate ) + GAMEGLOBAL.MapPo[heishi.Tar_PoNum].GetX_Center() * heishi.MoveRate - 22);
                }
            }
        /// <summary>
        /// Same blend on the Y axis, with the same shift of 22, as used for the spacing checks.
        /// </summary>
        public int GetYPosi ( HeishiData heishi ) {
            if ( heishi.Tar_PoNum == -1 ) {
                return GAMEGLOBAL.MapPo[heishi.Base_PoNum].GetY_Center() - 22 ;
                }
            else {
                return (int)(GAMEGLOBAL.MapPo[heishi.Base_PoNum].GetY_Center() * ( 1 - heishi.MoveRate ) + GAMEGLOBAL.MapPo[heishi.Tar_PoNum].GetY_Center() * heishi.MoveRate - 22);
                }
            }
        /// <summary>
        /// Screen-space counterpart of GetXPosi, used for drawing and cursor hits.
        /// </summary>
        public int GetXPosiOnDisplay ( HeishiData heishi ) {
            if ( heishi.Tar_PoNum == -1 ) {
                return GAMEGLOBAL.MapPo[heishi.Base_PoNum].GetXOnDisplay_Center() - 22 ;
                }
            else {
                return (int)(GAMEGLOBAL.MapPo[heishi.Base_PoNum].GetXOnDisplay_Center() * ( 1 - heishi.MoveRate ) + GAMEGLOBAL.MapPo[heishi.Tar_PoNum].GetXOnDisplay_Center() * heishi.MoveRate - 22);
                }
            }
        /// <summary>
        /// The screen Y shift is 68, unlike the 22 used in map space.
        /// </summary>
        public int GetYPosiOnDisplay ( HeishiData heishi ) {
            if ( heishi.Tar_PoNum == -1 ) {
                return GAMEGLOBAL.MapPo[heishi.Base_PoNum].GetYOnDisplay_Center() - 68 ;
                }
            else {
                return (int)(GAMEGLOBAL.MapPo[heishi.Base_PoNum].GetYOnDisplay_Center() * ( 1 - heishi.MoveRate ) + GAMEGLOBAL.MapPo[heishi.Tar_PoNum].GetYOnDisplay_Center() * heishi.MoveRate - 68);
                }
            }
        /// <summary>
        /// Draws a standalone unit at a given point: the shadow at full opacity plus strip [0,2],
        /// using whatever frame that strip last selected.
        /// </summary>
        public void OnlyDraw ( int x, int y, int alpha, int hp ) {
            ShadowTex.Draw( x + 13, y + 59 ); 
            HeishiTex[ 0 , 2].Draw( x, y, alpha );
            }
        /// <summary>
        /// Releases the sprite strips, shadow and highlight textures, then calls Dispose, which has
        /// no body.
        /// </summary>
        public void End() {
            JaldaFen_SECOND.DsFunc.End(HeishiTex);
            JaldaFen.DdFunc.End ( this.ShadowTex ); 
            JaldaFen_SECOND.DsFunc.End ( this.LightTex ); 
            Dispose ();
            }
    #region IDisposable Support
        public void Dispose() {
            }
        #endregion
        }
    }
