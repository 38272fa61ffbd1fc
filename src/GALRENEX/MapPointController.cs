/*
 * Draws the clickable points of the strategy map and turns cursor clicks on them into selection or
 * unit-move actions. The constructor cuts every frame out of the BATTLE, BATTLE_UI_1 and
 * SEIRYOKU_TURUKAME sheets once. Each frame, Draw makes three passes over GAMEGLOBAL.MapPo: the
 * first works out which point is under the cursor and acts on a click, the second draws highlight
 * frames behind points, and the third draws every point through DrawPoint. The passes talk only
 * through GAMEGLOBAL fields such as CurCursoledPoint, CurSelectedPoint, PrevSelectedPoint and
 * CurSelectedUnit, so those values must be set before the drawing passes read them. End hands all
 * textures to DdFunc/DsFunc and then calls Dispose.
 */
using JaldaFen;
using JaldaFen_SECOND;
using System;
using System.Collections.Generic;

namespace GALRENEX
{
    /// <summary>
    /// 地図画面ポイントの制御を行うクラス
    /// </summary>
    public class MapPointController : IDisposable
    {
        //マップポイントｓ
        public List<Tex2D> MapPointTex;

        /// <summary>
        /// Index 0 holds the frames for points whose Type is -1 and index 1 the frames for every
        /// other Type. In Draw, slot 0 marks the hovered point, slot 1 a selected point and slot 2
        /// a point a unit can move to.
        /// </summary>
        public List<DsMultiTex> MapPointBackShadow;
        //マップの背景物のテクスチャ
        public Tex2D MapObjectTex;
        //地図の兵の数
        public DsSuuji PointStatusSuuji;
        /// <summary>
        /// The digit strip and slash share the y=64 row of the BATTLE sheet.
        /// </summary>
        public Tex2D MapStatusSuuji_Slash;
        private Tex2D SeiryokuMarkBackTex;
        private Tex2D SeiryokuMarkTex;
        public MapPointController()
        {
            //地図ポイント
            MapPointTex = new List<Tex2D>();

            // MapPointTex[0] has four 128x64 frames stacked in column x=0, so frame 2 is
            // (0,128,128,64); DrawPoint uses it for points whose Type is not -1.
            Tex2D tex = new Tex2D(Teture.BATTLE, 4, 0, 0, 128, 64);
            for (int i = 0; i < 4; i++)
            {
                tex.SetTexUV(i, 0, 0 + (64 * i), 128, 64);
            }
            MapPointTex.Add(tex);

            // MapPointTex[1] has four 64x32 frames in column x=128 for points of Type -1. The row
            // step is 64 even though each frame is 32 high, so frame 3 starts at y=192.
            Tex2D tex2 = new Tex2D(Teture.BATTLE, 4, 0, 0, 64, 32);
            for (int i = 0; i < 4; i++)
            {
                tex2.SetTexUV(i, 128, 0 + (64 * i), 64, 32);
            }
            MapPointTex.Add(tex2);

            //ポイントオブジェクト
            MapObjectTex = new Tex2D(Teture.BATTLE, 3, 0, 0, 64, 64);
            // DrawPoint picks the slot from the point's Type, so Type 0 uses x=256, Type 1 uses
            // x=192 and Type 2 uses x=320.
            MapObjectTex.SetTexUV(0, 256, 192, 64, 64);
            MapObjectTex.SetTexUV(1, 192, 192, 64, 64);
            MapObjectTex.SetTexUV(2, 320, 192, 64, 64);

            //地図上のポイントの兵力
            Tex2D heiryoku_tex = new Tex2D(Teture.BATTLE, 10, 0, 0, 16, 32);
            // Ten 16x32 digit frames side by side, digit k at x=832+16k, so 5 is read from x=912.
            for (int i = 0; i < 10; i++)
            {
                heiryoku_tex.SetTexUV(i, 832 + (16 * i), 64, 16, 32);
            }
            PointStatusSuuji = new DsSuuji(heiryoku_tex, 15);

            //地図の兵力の数列のスラッシュ
            MapStatusSuuji_Slash = new Tex2D(Teture.BATTLE, 1, 0, 0, 1, 32);
            // The slash frame follows digit 9 at x=992.
            MapStatusSuuji_Slash.SetTexUV(0, 992, 64, 16, 32);

            MapPointBackShadow = new List<DsMultiTex>();
            // Slots 0 and 1 sit at x=0 and x=160 on row 0 of BATTLE_UI_1, and slot 2 is set on its
            // own at x=640.
            MapPointBackShadow.Add(new DsMultiTex(Teture.BATTLE_UI_1, 3, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 128, 128, 32, 128));
            for (int i = 0; i < 2; i++)
            {
                MapPointBackShadow[0].SetTexUV(i, 0 + (160 * i), 0);
            }
            MapPointBackShadow[0].SetTexUV(2, 640, 0);

            // Slots 0 and 1 sit at x=0 and x=192 on row 128, and slot 2 is read from (800,0).
            MapPointBackShadow.Add(new DsMultiTex(Teture.BATTLE_UI_1, 3, DS_MULTITEX_TYPE.FOUR, false, 128, 64, 128, 32));
            for (int i = 0; i < 2; i++)
            {
                MapPointBackShadow[1].SetTexUV(i, 0 + (192 * i), 128);
            }
            MapPointBackShadow[1].SetTexUV(2, 800, 0);

            //勢力表示
            SeiryokuMarkBackTex = new Tex2D(Teture.SEIRYOKU_TURUKAME, 2, 0, 0, 64, 64);
            // Two 64x64 backs side by side at y=256. DrawPoint chooses slot 1 for points owned by
            // PlayerSeiryoku and slot 0 for the rest.
            for (int i = 0; i < 2; i++)
            {
                SeiryokuMarkBackTex.SetTexUV(i, 64 * i, 256, 64, 64);
            }

            // One 64x64 mark per SEIRYOKU data entry, sixteen to a row, so entry 17 sits in column
            // 1, row 1 at (64,64). DrawPoint selects the mark by the point's CurSeiryoku value.
            SeiryokuMarkTex = new Tex2D(Teture.SEIRYOKU_TURUKAME,
                CL17D.GetDataNum(FORMAT.SEIRYOKU, 0), 0, 0, 64, 64);
            for (int i = 0; i < CL17D.GetDataNum(FORMAT.SEIRYOKU, 0); i++)
            {
                SeiryokuMarkTex.SetTexUV(i, 64 * (i % 16),
                    64 * (i / 16),
                    64, 64);
            }
        }

        /// <summary>
        /// Returns a MapClickInfo only when a point is clicked in ordinary selection, which means
        /// no unit move list and not selecting a CurSeiryoku. Otherwise it returns null. With
        /// canselect false, no hit test or click handling runs, but the highlights and points are
        /// still drawn.
        /// </summary>
        public MapClickInfo Draw(bool canselect, Microsoft.Xna.Framework.Point cursol_unit,
             bool isselect_seiryoku)
        {
            int point_num = GAMEGLOBAL.MapPo.Count;

            MapClickInfo res_cinfo = null;

            //マウスカーソル座標
            var m_po = GV.P_Input.GetCurPoint();
            //まず、カーソルに当たっているポイントを検索
            GAMEGLOBAL.CurCursoledPoint = -1;

            // Filled with the point numbers of one CurSeiryoku, either the selected point's or the
            // hovered point's. The drawing pass reads it only when isselect_seiryoku is true.
            List<int> seiryoku_point_allay = null;

            // Clearing PrevSelectedPoint here removes its selection frame in the second pass once
            // the cursor rests and the interface accepts clicks.
            if (!GV.P_Input.GetIsCursolMove() && CL17G.Interface_Ref.IsCanClick())
            {
                GAMEGLOBAL.PrevSelectedPoint = -1;
            }

            //兵士選択側処理
            List<int> unit_point_list = null;
            // While a unit is waiting for a destination, this frame either cancels that wait or
            // collects the points the unit may move to.
            if (CL17G.SLG_Task_Ref.HeishiCtrl.UnitDirectionMode == true)
            {
                bool is_okcansel = false;

                // A left button state of LEFT while the cursor is not on a click item cancels the
                // wait.
                if (CL17G.SLG_Task_Ref.CurCtrl.IsNotOnClickItem &&
                    GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                {
                    //もとに戻った瞬間のボタンを押しているので、状態は（ON）
                    //それか全部のボタンが離れた状態になっている（OFF）か
                    is_okcansel = true;
                }

                // The right button can also cancel, but only on non-touch screens.
                if (!GV.IsTouchScreen)
                {
                    if ((GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT) || is_okcansel)
                    {
                        is_okcansel = true;
                    }
                }
                
                // Cancelling leaves unit_point_list null, so the rest of this frame treats clicks
                // and highlights as if no unit were selected.
                if (is_okcansel)
                {
                    CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SLG_UNITAREACANCEL);

                    GAMEGLOBAL.CurSelectedUnit = -1;
                    GAMEGLOBAL.CurSelectedUnit_Seiryoku = -1;

                    CL17G.SLG_Task_Ref.HeishiCtrl.UnitDirectionMode = false;
                    CL17G.SLG_Task_Ref.CurCtrl.Set(CursolSystem.CURMODE.NOTSELECT);
                }
                else
                {
                    //部隊選択時は、移動可能なポイントを取得
                    unit_point_list = CL17G.SLG_Task_Ref.HeishiCtrl.GetPossibleMovePoint(GAMEGLOBAL.CurSelectedUnit_Seiryoku,
                        GAMEGLOBAL.CurSelectedUnit);
                }
            }



            // When canselect is false, the loop breaks on its first pass, so at most one lookup of
            // the selected point's list happens. With no map points the body never runs.
            for (int nowpo = 0; nowpo < point_num; nowpo++)
            {
                if (!canselect)
                {
                    if (isselect_seiryoku && GAMEGLOBAL.CurSelectedPoint != -1)
                    {
                        //ポイント未選択時でない時に表示するポイントがあるとき
                        seiryoku_point_allay =
                            GAMEGLOBAL.SDataList[
                                GAMEGLOBAL.MapPo[GAMEGLOBAL.CurSelectedPoint].CurSeiryoku]
                                .GetAllPointNum();
                    }
                    break;
                }

                //カーソル枠の表示　カーソルに当たっているポイントを選択
                if (CL17G.SLG_Task_Ref.CurCtrl.CursolPointNum == nowpo)
                {
                    // The hovered point comes from the cursor system's CursolPointNum, not from a
                    // distance test on the mouse position.
                    GAMEGLOBAL.CurCursoledPoint = nowpo;

                    //カーソルにあったポイントがある
                    if (GAMEGLOBAL.MapPo[GAMEGLOBAL.CurCursoledPoint].CurSeiryoku != CL17C.DOKURITU_SEIRYOKU)
                    {
                        // Hovering a DOKURITU_SEIRYOKU point leaves the list unset, so no group
                        // highlight appears for it.
                        seiryoku_point_allay = GAMEGLOBAL.SDataList[
                            GAMEGLOBAL.MapPo[GAMEGLOBAL.CurCursoledPoint].CurSeiryoku].GetAllPointNum();
                    }

                    // A click counts only when the cursor system reports the same point as both
                    // hovered and selected.
                    if (CL17G.SLG_Task_Ref.CurCtrl.SelectedPointNum == nowpo)
                    {
                        CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SLG_UNITAREASELECT);

                        if (unit_point_list == null)
                        {
                            //選択クリック
                            if (isselect_seiryoku && GAMEGLOBAL.MapPo[nowpo].CurSeiryoku != CL17C.DOKURITU_SEIRYOKU)
                            {   
                                //勢力選択
                                GAMEGLOBAL.CurSelectedPoint = nowpo;
                                // Selecting a point owned by a CurSeiryoku other than
                                // DOKURITU_SEIRYOKU makes that owner the PlayerSeiryoku and starts
                                // the choice fade-in. No MapClickInfo is returned in this case.
                                GAMEGLOBAL.PlayerSeiryoku = GAMEGLOBAL.MapPo[nowpo].CurSeiryoku;

                                CL17G.Interface_Ref.SetFadeIn_SeiryokuChoise();
                            }
                            else
                            {
                                //この処理が終わらないうちに、ポイント座標情報を返すインスタンスが、
                                //ポイント情報を書き換えるとエラーが出る。
                                GAMEGLOBAL.CurSelectedPoint = nowpo;
                                // The -1 arguments accompany the clicked point number. The cursor
                                // then moves to POINT_SELECTMODE.
                                res_cinfo = new MapClickInfo(nowpo, -1, -1);
                                CL17G.SLG_Task_Ref.CurCtrl.Set(CursolSystem.CURMODE.POINT_SELECTMODE);
                            }
                        }
                        else
                        {
                            //部隊移動処理
                            bool is_moveok = false;
                            // A linear membership test. Clicking a point outside the list does
                            // nothing and keeps direction mode on.
                            for (int i = 0; i < unit_point_list.Count; i++)
                            {
                                if (unit_point_list[i] == nowpo)
                                {
                                    is_moveok = true;
                                }
                            }

                            // SetMoveData gives the chosen unit its destination, then every unit
                            // selection field is cleared so the next frame starts unselected.
                            if (is_moveok)
                            {
                                //出発地ポイントの処理
                                GAMEGLOBAL.SDataList[GAMEGLOBAL.CurSelectedUnit_Seiryoku].
                                    HeishiList[GAMEGLOBAL.CurSelectedUnit].SetMoveData(nowpo);

                                //選択状態を戻す
                                GAMEGLOBAL.CurSelectedUnit = -1;
                                GAMEGLOBAL.CurSelectedUnit_Seiryoku = -1;

                                CL17G.SLG_Task_Ref.HeishiCtrl.UnitDirectionMode = false;
                                CL17G.SLG_Task_Ref.CurCtrl.Set(CursolSystem.CURMODE.NOTSELECT);
                            }
                        }
                    }
                }
            }

            //描画処理
            for (int nowpo = 0; nowpo < point_num; nowpo++)
            {
                //type=0,-1共に半径40です
                int potype = GAMEGLOBAL.MapPo[nowpo].Type;
                // Display coordinates are used for the mouse distance tests below. The draw calls
                // fetch them again through the same getters.
                int now_x = GAMEGLOBAL.MapPo[nowpo].GetXOnDisplay();
                int now_y = GAMEGLOBAL.MapPo[nowpo].GetYOnDisplay();

                //クリック可能
                if (isselect_seiryoku)
                {
                    // In CurSeiryoku selection mode, all points of the listed owner are framed.
                    // They get slot 1 while a point is selected, or slot 0 as a hover preview. A
                    // return value of -1 from IsExistNumInAllay means the point is not in the
                    // list.
                    bool is_selected = false;
                    if (seiryoku_point_allay != null)
                    {
                        if (DdFunc.IsExistNumInAllay(nowpo, seiryoku_point_allay) != -1)
                        {
                            is_selected = true;
                        }
                    }

                    if (GAMEGLOBAL.CurSelectedPoint != -1 && is_selected)
                    {
                        // Every frame draw uses offset (-49,-43) for Type -1 points and (-49,-61)
                        // for the others, so both passes line up with DrawPoint's icons.
                        if (potype == -1)
                        {
                            MapPointBackShadow[0].ChangeUseVertexNum(1);
                            MapPointBackShadow[0].Draw(GAMEGLOBAL.MapPo[nowpo].GetXOnDisplay() - 49, GAMEGLOBAL.MapPo[nowpo].GetYOnDisplay() - 43);
                        }
                        else
                        {
                            MapPointBackShadow[1].ChangeUseVertexNum(1);
                            MapPointBackShadow[1].Draw(GAMEGLOBAL.MapPo[nowpo].GetXOnDisplay() - 49, GAMEGLOBAL.MapPo[nowpo].GetYOnDisplay() - 61);
                        }
                    }
                    else
                    {
                        if (is_selected)
                        {
                            if (potype == -1)
                            {
                                MapPointBackShadow[0].ChangeUseVertexNum(0);
                                MapPointBackShadow[0].Draw(GAMEGLOBAL.MapPo[nowpo].GetXOnDisplay() - 49, GAMEGLOBAL.MapPo[nowpo].GetYOnDisplay() - 43);
                            }
                            else
                            {
                                MapPointBackShadow[1].ChangeUseVertexNum(0);
                                MapPointBackShadow[1].Draw(GAMEGLOBAL.MapPo[nowpo].GetXOnDisplay() - 49, GAMEGLOBAL.MapPo[nowpo].GetYOnDisplay() - 61);
                            }
                        }
                    }
                }
                else
                {
                    //移動可能なポイントに外枠をつける
                    if (unit_point_list != null)
                    {
                        bool is_selected = false;
                        for (int i = 0; i < unit_point_list.Count; i++)
                        {
                            if (unit_point_list[i] == nowpo)
                            {
                                is_selected = true;
                                break;
                            }
                        }

                        if (is_selected)
                        {
                            // Move targets default to slot 2 and switch to slot 0 when the mouse
                            // is within a circle. For Type -1 that circle has centre (x+23,y+12)
                            // and radius 24. For other types it has centre (x+44,y+8) and radius
                            // 44. For example, a Type -1 point at (100,200) with the mouse at
                            // (130,210) is about 7.3 from (123,212), so it gets slot 0.
                            int backwaku_vertex_num = 2;

                            if (potype == -1)
                            {
                                if (DdFunc.GetDistance(m_po.X, m_po.Y, now_x + 23, now_y + 12) < 24)
                                {
                                    backwaku_vertex_num = 0;
                                }
                                MapPointBackShadow[0].ChangeUseVertexNum(backwaku_vertex_num);
                                MapPointBackShadow[0].Draw(GAMEGLOBAL.MapPo[nowpo].GetXOnDisplay() - 49, GAMEGLOBAL.MapPo[nowpo].GetYOnDisplay() - 43);
                            }
                            else
                            {
                                if (DdFunc.GetDistance(m_po.X, m_po.Y, now_x + 44, now_y + 8) < 44)
                                {
                                    backwaku_vertex_num = 0;
                                }
                                MapPointBackShadow[1].ChangeUseVertexNum(backwaku_vertex_num);
                                MapPointBackShadow[1].Draw(GAMEGLOBAL.MapPo[nowpo].GetXOnDisplay() - 49, GAMEGLOBAL.MapPo[nowpo].GetYOnDisplay() - 61);
                            }
                        }
                    }
                    else if (GAMEGLOBAL.CurSelectedPoint == nowpo ||
                        GAMEGLOBAL.PrevSelectedPoint == nowpo)
                    {
                        // Both the current and the previous selection get the selected frame, slot
                        // 1.
                        if (potype == -1)
                        {
                            MapPointBackShadow[0].ChangeUseVertexNum(1);
                            MapPointBackShadow[0].Draw(GAMEGLOBAL.MapPo[nowpo].GetXOnDisplay() - 49, GAMEGLOBAL.MapPo[nowpo].GetYOnDisplay() - 43);
                        }
                        else
                        {
                            MapPointBackShadow[1].ChangeUseVertexNum(1);
                            MapPointBackShadow[1].Draw(GAMEGLOBAL.MapPo[nowpo].GetXOnDisplay() - 49, GAMEGLOBAL.MapPo[nowpo].GetYOnDisplay() - 61);
                        }
                    }
                    else
                    {
                        // A hover frame appears only when no unit move list exists and the point
                        // is not selected.
                        if (GAMEGLOBAL.CurCursoledPoint == nowpo)
                        {
                            if (potype == -1)
                            {
                                MapPointBackShadow[0].ChangeUseVertexNum(0);
                                MapPointBackShadow[0].Draw(GAMEGLOBAL.MapPo[nowpo].GetXOnDisplay() - 49, GAMEGLOBAL.MapPo[nowpo].GetYOnDisplay() - 43);
                            }
                            else
                            {
                                MapPointBackShadow[1].ChangeUseVertexNum(0);
                                MapPointBackShadow[1].Draw(GAMEGLOBAL.MapPo[nowpo].GetXOnDisplay() - 49, GAMEGLOBAL.MapPo[nowpo].GetYOnDisplay() - 61);
                            }
                        }
                    }
                }
            }

            // Icons are drawn in a separate pass after every frame, so no later frame covers an
            // earlier point's icon.
            for (int nowpo = 0; nowpo < point_num; nowpo++)
            {
                DrawPoint(nowpo, CL17G.ModeCtr_Ref.CurMode);
            }


            return res_cinfo;
        }

        public void DrawSeiryokuIcon(int snum, int x, int y)
        {

        }

        /// <summary>
        /// 地図ポイントの描画を行う。
        /// </summary>
        /// <param name="mappo_num">描画するマップポイント</param>
        public void DrawPoint(int mappo_num, CUR_MODE mode)
        {
            // Chooses frames on shared textures and then draws them. Slot choices stay on those
            // textures between calls, so in SELECT_SEIRYOKU mode the back mark keeps whichever
            // slot the previous call left on it.
            int potype = GAMEGLOBAL.MapPo[mappo_num].Type;
            int now_x = GAMEGLOBAL.MapPo[mappo_num].GetXOnDisplay();
            int now_y = GAMEGLOBAL.MapPo[mappo_num].GetYOnDisplay();
           
            // Type -1 points draw only the back and mark. The mark sits 2 px right and down from
            // the back, at (+3,-11) against (+1,-13).
            if (potype == -1)
            {
                //時世・城塞・城下・関所
                if (mode == CUR_MODE.SELECT_SEIRYOKU)
                {
                    //ポイントの選択にイフかが必要
                    if (GAMEGLOBAL.MapPo[mappo_num].CurSeiryoku != CL17C.DOKURITU_SEIRYOKU)
                    {
                        // In SELECT_SEIRYOKU mode, slot 1 means the point has an owner and slot 3
                        // means DOKURITU_SEIRYOKU. In other modes, slot 0 means the player's
                        // point, slot 3 means CurSeiryoku -1, and slot 1 means any other owner.
                        MapPointTex[1].ChangeUseVertexNum(1);
                    }
                    else
                    {
                        MapPointTex[1].ChangeUseVertexNum(3);
                    }
                }
                else
                {
                    //自勢力かどうか
                    if (GAMEGLOBAL.MapPo[mappo_num].CurSeiryoku == GAMEGLOBAL.PlayerSeiryoku)
                    {
                        MapPointTex[1].ChangeUseVertexNum(0);
                        SeiryokuMarkBackTex.ChangeUseVertexNum(1);
                    }
                    else
                    {
                        if (GAMEGLOBAL.MapPo[mappo_num].CurSeiryoku == -1)
                        {
                            MapPointTex[1].ChangeUseVertexNum(3);
                            SeiryokuMarkBackTex.ChangeUseVertexNum(0);
                        }
                        else
                        {
                            MapPointTex[1].ChangeUseVertexNum(1);
                            SeiryokuMarkBackTex.ChangeUseVertexNum(0);
                        }
                    }
                }

                SeiryokuMarkBackTex.Draw(now_x + 1, now_y - 13);
                SeiryokuMarkTex.ChangeUseVertexNum(GAMEGLOBAL.MapPo[mappo_num].CurSeiryoku);
                SeiryokuMarkTex.Draw(now_x + 3, now_y - 11);
            }
            else
            {
                //選択対象の勢力かどうかだけを表示
                if (mode == CUR_MODE.SELECT_SEIRYOKU)
                {
                    //ポイントの選択にイフかが必要
                    if (GAMEGLOBAL.MapPo[mappo_num].CurSeiryoku != CL17C.DOKURITU_SEIRYOKU)
                    {
                        MapPointTex[0].ChangeUseVertexNum(1);
                    }
                    else
                    {
                        MapPointTex[0].ChangeUseVertexNum(3);
                    }
                }
                else
                {
                    //自勢力かどうか
                    if (GAMEGLOBAL.MapPo[mappo_num].CurSeiryoku == GAMEGLOBAL.PlayerSeiryoku)
                    {
                        MapPointTex[0].ChangeUseVertexNum(0);
                        SeiryokuMarkBackTex.ChangeUseVertexNum(1);
                    }
                    else
                    {
                        if (GAMEGLOBAL.MapPo[mappo_num].CurSeiryoku == -1)
                        {
                            MapPointTex[0].ChangeUseVertexNum(3);
                            SeiryokuMarkBackTex.ChangeUseVertexNum(0);
                        }
                        else
                        {
                            MapPointTex[0].ChangeUseVertexNum(1);
                            SeiryokuMarkBackTex.ChangeUseVertexNum(0);
                        }
                    }
                }

                // Other point types first draw their object frame, chosen by Type, at (+11,-35),
                // then the back and mark at (+21,-6) and (+23,-4).
                MapObjectTex.ChangeUseVertexNum(potype);
                MapObjectTex.Draw(GAMEGLOBAL.MapPo[mappo_num].GetXOnDisplay() + 11, GAMEGLOBAL.MapPo[mappo_num].GetYOnDisplay() - 35);

                SeiryokuMarkBackTex.Draw(now_x + 21, now_y - 6);
                SeiryokuMarkTex.ChangeUseVertexNum(GAMEGLOBAL.MapPo[mappo_num].CurSeiryoku);
                SeiryokuMarkTex.Draw(now_x + 23, now_y - 4);
            }
        }

        /// <summary>
        /// Tex2D members go to DdFunc.End and Ds types to DsFunc.End, with each list passed whole.
        /// After this call the controller holds ended textures and must not draw again.
        /// </summary>
        public void End()
        {
            DdFunc.End(MapObjectTex);
            DdFunc.End(MapPointTex);
            DsFunc.End(PointStatusSuuji);
            DdFunc.End(MapStatusSuuji_Slash);
            DsFunc.End(MapPointBackShadow);
            DdFunc.End(SeiryokuMarkBackTex);
            DdFunc.End(SeiryokuMarkTex);
            this.Dispose();
        }

        public void Dispose()
        {
        }
    }
}
