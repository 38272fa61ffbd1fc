/*
 * Runs a fade-in and fade-out screen where the player fills a 5 by 3 troop grid by dragging panels
 * onto it. The draggable panels are six recruits drawn at random from the faction's pool, up to 22
 * waiting units, and four support actions paid from Bussi. StartUnitSet binds the panels to the
 * troop and faction lists and starts the fade; Draw is then called every frame and returns false
 * while the screen is closed. Each frame, DrawMain first evaluates the two support actions that
 * target recruit panels, then draws and hit-tests the source panels, then lets grid cells take a
 * drop, and finally draws and releases any dragged panel. Panels share drag state through public
 * fields on the interface and write their results straight into the troop's UnitList and the
 * faction's Shikin and Bussi.
 */
using System;
using System.Collections.Generic;
using JaldaFen;
using JaldaFen_SECOND;

namespace GALRENEX
{
    /// <summary>
    /// Create it once with the unit drawer, call StartUnitSet to open it for a troop, call Draw
    /// every frame until it returns false, and call End to release the textures.
    /// </summary>
    public class UnitSetInterface : IDisposable
    {
        /// <summary>
        /// Screen state: NO (closed), FADEIN, UNITSET (fully shown; releasing the right button
        /// closes it) and FADEOUT. StartUnitSet sets FADEIN and Draw advances the rest.
        /// </summary>
        private MODE CurMode;
        /// <summary>
        /// Fade level from 0 to 255. Panels receive it truncated to int as their draw alpha.
        /// </summary>
        private float Alpha;
        private UnitDrawController UnitDrawCtrl_Link;

        /// <summary>
        /// Three-piece horizontal strip (left end, repeated middle, right end) drawn by DrawBack.
        /// </summary>
        private DsMultiTex BackTex;
        /// <summary>
        /// Entry 0 holds two pieces, drawn as the left and right halves of the main frame; entry 1
        /// is the band drawn below them.
        /// </summary>
        private DsMultiTex[] UnitSetWakuTex;
        private DsMultiTex MakousyouSetWakuTex;
        /// <summary>
        /// Cost label images. Entry 0 is drawn beside recruit costs paid from Shikin, and entry 1
        /// beside support costs paid from Bussi.
        /// </summary>
        private Tex2D ShikinMojiTex;
        /// <summary>
        /// Digit renderer built from ten 16-pixel glyphs and used for every cost number.
        /// </summary>
        private DsSuuji ShikinSuuji;
        /// <summary>
        /// Troop being edited. Grid drops write into its UnitList cells, and its HP decides at
        /// close whether the troop is deleted.
        /// </summary>
        public HeishiData SetHeishiData;

        //メニュー
        private UnitSetPanel[] OptionPanels;
        /// <summary>
        /// Six recruit panels in a 3 by 2 block. StartUnitSet binds each one to a distinct unit
        /// drawn from the faction's UnitList_Set.
        /// </summary>
        private UnitSetPanel[] NormalUnitPanels;
        /// <summary>
        /// Panels bound to the first 22 entries of the faction's WaitingUnitList, in two rows of
        /// 11. Slots whose CL17D_Num is -1 are not drawn.
        /// </summary>
        private UnitSetPanel[] WaitingUnitPanels;
        /// <summary>
        /// Drop targets indexed [column, row] the same way as the troop's UnitList; column 0 is
        /// drawn rightmost.
        /// </summary>
        private UnitSetPanel[,] HeishiUnitPanel;
        private DsMultiTex OptionTex;
        /// <summary>
        /// Overlay entries: 0 for a hovered source panel, 1 for a grid cell that would accept the
        /// current drop, and 2 for a source panel that cannot be used now.
        /// </summary>
        private DsMultiTex WhiteTex;
        /// <summary>
        /// For each recruit panel, the (outer, inner) index in UnitList_Set of the unit it shows.
        /// Filled in StartUnitSet.
        /// </summary>
        public Microsoft.Xna.Framework.Point[] SetTargetUnitNum;
        /// <summary>
        /// Position of SetHeishiData in the faction's troop list. It is passed to DeleteHeishi when
        /// the screen closes with zero troop HP.
        /// </summary>
        public int ListNum_Heishi = -1;

        /// <summary>
        /// Unit carried by the current drag. It holds the source unit of a recruit or waiting panel
        /// and is null while a support panel is dragged; grid drops copy from it.
        /// </summary>
        public UnitData DraggedUnit_Ref;
        /// <summary>
        /// Panel being dragged, or null. Grid cells pass it to CheckCanSetPanel and mark it
        /// IsAlreadySet after a successful drop.
        /// </summary>
        public UnitSetPanel DraggedPanel_Ref;
        /// <summary>
        /// -1 when no RINJI_SYOUSYUU panel is dragged, 0 while it is dragged away from the recruit
        /// panels, and 1 while it is over an unplaced recruit panel, which makes every recruit
        /// panel highlight.
        /// </summary>
        public int IsDrag_RinjiTouhei = -1;
        /// <summary>
        /// Either -1 or the index of the unplaced recruit panel the BUSOUKYOUKA panel is hovering
        /// over. Draw_NormalUnit highlights only the panel with that index.
        /// </summary>
        public int IsDrag_BusouKyouka = -1;

        /// <summary>
        /// Builds every texture and panel once, using fixed screen coordinates. Panels get their
        /// unit data only in StartUnitSet, which is also the only call that leaves MODE.NO, so
        /// DrawMain is not reached before the data is bound.
        /// </summary>
        public UnitSetInterface(UnitDrawController udraw_ref)
        {
            CurMode = MODE.NO;
            Alpha = 0.0f;
            this.UnitDrawCtrl_Link = udraw_ref;
            BackTex = new DsMultiTex(6, 3, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 64, 512, 64, 128);
            BackTex.SetTexUV(0, 0, 0);
            BackTex.SetTexUV(1, 15, 0);
            BackTex.SetTexUV(2, 115, 0);

            //駒作成用ワク画像
            UnitSetWakuTex = new DsMultiTex[2] ;
            UnitSetWakuTex[0] = new DsMultiTex(12, 2, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 512, 256, 512, 256);
            UnitSetWakuTex[0].SetTexUV(0, 0, 0);
            UnitSetWakuTex[0].SetTexUV(1, 512, 0);

            UnitSetWakuTex[1] = new DsMultiTex(12, 1, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 1024, 128, 1024, 128);
            UnitSetWakuTex[1].SetTexUV(0, 0, 672);

            MakousyouSetWakuTex = new DsMultiTex(12, 1, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 1024, 16, 1024, 16);
            MakousyouSetWakuTex.SetTexUV(0, 0, 500);

            //金数字
            ShikinMojiTex = new Tex2D(0, 2, 0, 0, 32, 16);
            ShikinMojiTex.SetTexUV(0, 352, 736, 32, 16);
            ShikinMojiTex.SetTexUV(1, 608, 736, 32, 16);
            Tex2D ShikinSuujiTex = new Tex2D(0, 10, 0, 0, 16, 16);
            // Digit glyphs sit side by side 16 pixels apart, so glyph i starts at 384 + 16 * i and
            // glyph 9 starts at 528.
            for (int i = 0; i < 10; i++)
            {
                ShikinSuujiTex.SetTexUV(i, 384 + 16 * i, 736, 16, 16);
            }
            ShikinSuuji = new DsSuuji(ShikinSuujiTex, 9);

            // ysabun - 120 lifts the option and recruit rows by 60 pixels, so the option rows land
            // at y 130 and y 256.
            int ysabun = 60;
            OptionPanels = new UnitSetPanel[4];
            OptionPanels[0] = new UnitSetPanel(UnitSetPanel.PANEL_TYPE.KAISAN, -1, 958, 190 + ysabun - 120, this);
            OptionPanels[1] = new UnitSetPanel(UnitSetPanel.PANEL_TYPE.BUSOUKYOUKA, -1, 1050, 190 + ysabun - 120, this);
            OptionPanels[2] = new UnitSetPanel(UnitSetPanel.PANEL_TYPE.RINJI_SYOUSYUU, -1, 958, 316 + ysabun - 120, this);
            OptionPanels[3] = new UnitSetPanel(UnitSetPanel.PANEL_TYPE.ZOUHEI, -1, 1050, 316 + ysabun - 120, this);
            OptionTex = new DsMultiTex(12, 4, DS_MULTITEX_TYPE.FOUR, true, 64, 32, 64, 32);
            for (int i = 0; i < 4; i++)
            {
                OptionTex.SetTexUV(i, 96 * i, 576);
            }
            WhiteTex = new DsMultiTex(12, 3, DS_MULTITEX_TYPE.FOUR, true, 64, 32, 64, 32);
            WhiteTex.SetTexUV(0, 384, 576);
            WhiteTex.SetTexUV(1, 480, 576);
            WhiteTex.SetTexUV(2, 576, 576);

            // Grid panels compute their own screen position from the two indexes in their
            // constructor.
            HeishiUnitPanel = new UnitSetPanel[5, 3];
            for(int i = 0; i < 5; i++)
            {
                for(int j = 0; j < 3; j++)
                {
                    HeishiUnitPanel[i, j] = new UnitSetPanel(i, j, this);
                }
            }

            //通常駒
            NormalUnitPanels = new UnitSetPanel[3 * 2];
            for (int i = 0; i < 3 * 2; i++)
            {
                // Column i % 3 and row i / 3, spaced 92 across and 126 down. For i = 4 this gives
                // x 748, y 256.
                NormalUnitPanels[i] = new UnitSetPanel(656 + (i % 3) * 92, 190 + (i / 3) * 126 + ysabun - 120, this, 0);
            }

            //待機駒
            WaitingUnitPanels = new UnitSetPanel[22];
            for (int i = 0; i < WaitingUnitPanels.Length; i++)
            {
                // Eleven per row, spaced 92 pixels across and 103 down. For i = 12 the panel lands
                // at x 231, y 534.
                WaitingUnitPanels[i] = new UnitSetPanel(139 + 92 * (i % 11), 431 + 103 * (i / 11), this, 2);
            }

            // One entry per recruit panel.
            SetTargetUnitNum = new Microsoft.Xna.Framework.Point[6] ;
        }

        /// <summary>
        /// Advances the fade state machine once per frame and draws. It returns false only when the
        /// mode is NO on entry. Alpha moves 500 per unit of GetDeltaTime, so a full fade takes 255
        /// / 500 = 0.51 of that unit.
        /// </summary>
        public bool Draw()
        {
            bool r = true;
            switch (CurMode)
            {
                case MODE.FADEIN:
                    this.Alpha += GV.P_Timer.GetDeltaTime() * 500.0f;
                    // Clamping before the mode switch makes the UNITSET frames draw at exactly
                    // 255.
                    if (Alpha > 255.0f)
                    {
                        this.Alpha = 255.0f;
                        CurMode = MODE.UNITSET;
                    }
                    DrawMain(false);
                    break;
                case MODE.UNITSET:
                    DrawMain(true);
                    // BUTTONSTATUS.LEFT is the state the drag code treats as a release, so the
                    // screen starts closing when the right button is let go.
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT)
                    {
                        CurMode = MODE.FADEOUT;
                        CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_CANCEL);
                    }
                    break;
                case MODE.FADEOUT:
                    Alpha -= GV.P_Timer.GetDeltaTime() * 500.0f;
                    // Closing completes here. The deletion check below runs once, on the frame the
                    // mode reaches NO, after the last faded frame has been drawn.
                    if (Alpha <= 0.0f)
                    {
                        Alpha = 0.0f;
                        CurMode = MODE.NO;
                    }
                    DrawMain(false);
                    if (CurMode == MODE.NO)
                    {
                        if (SetHeishiData.GetHP() == 0)
                        {
                            //全員解散した場合は消去する
                            GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].DeleteHeishi(this.ListNum_Heishi, false);
                        }
                    }
                    break;
                default:
                    r = false;
                    break;
            }
            return r;
        }

        /// <summary>
        /// Call order matters. The support checks run before the source panels draw, so their hover
        /// flags are current. Grid cells handle a drop before DragDraw clears the drag on the same
        /// release frame. Dragged images are drawn last, so they sit on top.
        /// </summary>
        public void DrawMain(bool caninput)
        {
            int ox = 82;
            int oy = 60;
            //ワク
            UnitSetWakuTex[0].ChangeUseVertexNum(0);
            UnitSetWakuTex[0].Draw(ox + 48, oy, Alpha);
            UnitSetWakuTex[0].ChangeUseVertexNum(1);
            UnitSetWakuTex[0].Draw(ox + 560, oy, Alpha);
            UnitSetWakuTex[1].Draw(ox + 48, oy + 322, Alpha);
            MakousyouSetWakuTex.Draw(ox + 48, oy + 360, Alpha);

            Microsoft.Xna.Framework.Point curpo = GV.P_Input.GetCurPoint();

            // A source panel that is already being dragged blocks another drag from starting. The
            // same flag, inverted, tells grid cells that a drop may be in progress.
            bool canselect = true;
            for (int i = 0; i < OptionPanels.Length; i++)
            {
                if (OptionPanels[i].IsDrag)
                {
                    canselect = false;
                    break;
                }
            }
            for (int i = 0; i < NormalUnitPanels.Length; i++)
            {
                if (NormalUnitPanels[i].IsDrag)
                {
                    canselect = false;
                    break;
                }
            }
            for (int i = 0; i < WaitingUnitPanels.Length; i++)
            {
                if (WaitingUnitPanels[i].IsDrag)
                {
                    canselect = false;
                    break;
                }
            }

            // Both checks read DraggedPanel_Ref and return at once unless it has the matching
            // support type. On a release over a recruit panel they null it, so no grid cell can
            // also take that drop.
            CheckRinjiZouhei(DraggedPanel_Ref, curpo);
            CheckBusouKyouka(DraggedPanel_Ref, curpo);
            //プレーオプション
            for (int i = 0; i < OptionPanels.Length; i++)
            {
                OptionPanels[i].DrawAndGetClick((int)Alpha, curpo, canselect);
            }

            //通常駒
            for (int i = 0; i < NormalUnitPanels.Length; i++)
            {
                NormalUnitPanels[i].Draw_NormalUnit(canselect, curpo, i, (int)Alpha);
            }

            //待機駒
            for (int i = 0; i < WaitingUnitPanels.Length; i++)
            {
                WaitingUnitPanels[i].Draw_WaitingUnit(canselect, curpo, i, (int)Alpha);
            }

            for (int x = 0; x < 5; x++)
            {
                for (int y = 0; y < 3; y++)
                {
                    // !canselect is true while any source panel is dragged, and a cell can accept
                    // a drop only then.
                    HeishiUnitPanel[x, y].Draw_SetForData(!canselect, curpo, (int)Alpha);
                }
            }

            // This runs after the grid, so a release is first seen by the cell under the cursor.
            // DragDraw then ends the drag and clears DraggedPanel_Ref.
            for (int i = 0; i < OptionPanels.Length; i++)
            {
                OptionPanels[i].DragDraw(curpo);
            }
            for (int i = 0; i < NormalUnitPanels.Length; i++)
            {
                NormalUnitPanels[i].DragDraw(curpo);
            }
            for (int i = 0; i < WaitingUnitPanels.Length; i++)
            {
                WaitingUnitPanels[i].DragDraw(curpo);
            }
        }

        /// <summary>
        /// Draws the strip as a left cap at x, then 18 middle tiles, then a right cap, stepping 64
        /// pixels each time. From x = 0 the middle tiles start at 64 through 1152 and the right cap
        /// starts at 1216.
        /// </summary>
        private void DrawBack(int x, int y, float alpha)
        {
            int ox = x;
            BackTex.ChangeUseVertexNum(0);
            BackTex.Draw(ox, y, alpha);
            BackTex.ChangeUseVertexNum(1);
            for (int i = 0; i < 18; i++)
            {
                ox += 64;
                BackTex.Draw(ox, y, alpha);
            }
            ox += 64;
            BackTex.ChangeUseVertexNum(2);
            BackTex.Draw(ox, y, alpha);
        }

        /// <summary>
        /// Opens the screen for one troop. Grid panels share the troop's UnitList cells by
        /// reference. Recruit panels get six different units picked without replacement from
        /// UnitList_Set, and waiting panels get the faction's WaitingUnitList entries. UnitList_Set
        /// must hold at least six units in total, and WaitingUnitList at least 22 entries.
        /// </summary>
        public void StartUnitSet(HeishiData heishi_ref, int listnum)
        {
            SetHeishiData = heishi_ref;
            this.ListNum_Heishi = listnum;
            CurMode = MODE.FADEIN;

            //平駒のデータをセット
            for (int x = 0; x < 5; x++)
            {
                for (int y = 0; y < 3; y++)
                {
                    HeishiUnitPanel[x, y].SetUnitData(heishi_ref.UnitList[x, y]);
                }
            }

            //通常軍のデータから抽選する
            var sdata_ref = GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku];
            List<List<UnitData>> ref_list = sdata_ref.UnitList_Set;
            // Flattens the nested pool into (outer, inner) index pairs so a single random index
            // can select any unit in it.
            List<Microsoft.Xna.Framework.Point> list = new List<Microsoft.Xna.Framework.Point>();
            for (int i = 0; i < ref_list.Count; i++)
            {
                for (int j = 0; j < ref_list[i].Count; j++)
                {
                    list.Add(new Microsoft.Xna.Framework.Point(i, j));
                }
            }
            // Resets the one-use state, making the support panels and recruit panels usable again
            // for this session.
            for(int i = 0; i < OptionPanels.Length ; i++)
            {
                OptionPanels[i].IsAlreadySet = false;
            }
            for (int i = 0; i < NormalUnitPanels.Length; i++)
            {
                // The result of GetRandomNum(0, list.Count) is used as an index into list. Each
                // pick removes its pair, so no two recruit panels show the same pool entry. With
                // 10 pairs, the six draws choose from 10, 9, 8, 7, 6 and then 5 remaining.
                int num = DdFunc.GetRandomNum(0, list.Count);
                SetTargetUnitNum[i].X = list[num].X;
                SetTargetUnitNum[i].Y = list[num].Y;
                NormalUnitPanels[i].UnitDataRef = ref_list[list[num].X][list[num].Y];
                NormalUnitPanels[i].IsAlreadySet = false;
                list.RemoveAt(num);
            }
            list.Clear();


            //待機駒のデータをセット
            for (int i = 0; i < WaitingUnitPanels.Length; i++)
            {
                // This binds by reference, so emptying a waiting slot on drop changes the
                // faction's list entry itself.
                WaitingUnitPanels[i].SetUnitData(GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].WaitingUnitList[i]);
            }
        }

        /// <summary>
        /// Handles a RINJI_SYOUSYUU drag, which targets the whole recruit row rather than a grid
        /// cell. It returns false when no such panel is dragged and true otherwise. A release over
        /// an unplaced recruit panel adds CalcUpHP_Plus to the HP_ForSet of every recruit panel not
        /// yet placed, marks the support panel used, drops the drag references and charges its 90
        /// Bussi.
        /// </summary>
        public bool CheckRinjiZouhei(UnitSetPanel dragpanel, Microsoft.Xna.Framework.Point curpo)
        {
            // The flag is reset every frame, so a stale hover state does not survive a drag that
            // ends elsewhere.
            IsDrag_RinjiTouhei = -1;
            if (dragpanel == null)
            {
                return false;
            }
            if (dragpanel.Type != UnitSetPanel.PANEL_TYPE.RINJI_SYOUSYUU)
            {
                //臨時徴集じゃない場合は反応を返さない
                return false;
            }

            //今回の判定を格納する
            //0＝パネルの上でドラッグ中です
            //1＝ドラッグはリリースされました
            int release = -1;
            for (int i = 0; i < NormalUnitPanels.Length; i++)
            {
                UnitSetPanel u = NormalUnitPanels[i];
                if (u.IsAlreadySet)
                {
                    continue;
                }
                // The hit box is 84 by 84 pixels and includes both edges (X through X + 83).
                if (u.X <= curpo.X && curpo.X <= u.X + 83 && u.Y <= curpo.Y && curpo.Y <= u.Y + 83)
                {
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                    {
                        release = 1;
                    }
                    else
                    {
                        release = 0;
                    }
                    break;
                }
            }

            switch (release)
            {
                case 0:
                    IsDrag_RinjiTouhei = 1;
                    break;
                case 1:
                    CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.BATTLE_UNITSET);
                    // Here DraggedPanel_Ref is the same panel as dragpanel. Nulling it stops grid
                    // cells and later frames from acting on this drag, and the cost below is read
                    // from the parameter instead.
                    DraggedPanel_Ref.IsAlreadySet = true;
                    DraggedPanel_Ref = null;
                    DraggedUnit_Ref = null;
                    for (int i = 0; i < NormalUnitPanels.Length; i++)
                    {
                        if (NormalUnitPanels[i].IsAlreadySet)
                        {
                            continue;
                        }
                        // For example, an unplaced panel with HP_ForSet 200 and CalcUpHP_Plus 40
                        // shows 240 afterwards. Placed panels are skipped.
                        NormalUnitPanels[i].UnitDataRef.HP_ForSet += NormalUnitPanels[i].UnitDataRef.CalcUpHP_Plus(GAMEGLOBAL.PlayerSeiryoku);
                    }
                    GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].Bussi -= dragpanel.BussiCost_Support;
                    break;
                default:
                    IsDrag_RinjiTouhei = 0;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Follows the same flow as CheckRinjiZouhei for a BUSOUKYOUKA drag, but affects only the
        /// recruit panel under the cursor. Hovering stores that panel's index in
        /// IsDrag_BusouKyouka. A release adds 2.5 times CalcUpHP_Plus to the panel's HP_ForSet and
        /// charges 35 Bussi. Returns false when no such panel is dragged.
        /// </summary>
        public bool CheckBusouKyouka(UnitSetPanel dragpanel, Microsoft.Xna.Framework.Point curpo)
        {
            IsDrag_BusouKyouka = -1;
            if (dragpanel == null)
            {
                return false;
            }
            if (dragpanel.Type != UnitSetPanel.PANEL_TYPE.BUSOUKYOUKA)
            {
                //武装強化じゃない場合は反応を返さない
                return false;
            }
            for (int i = 0; i < NormalUnitPanels.Length; i++)
            {
                UnitSetPanel u = NormalUnitPanels[i];
                if (u.IsAlreadySet)
                {
                    continue;
                }
                if (u.X <= curpo.X && curpo.X <= u.X + 83 && u.Y <= curpo.Y && curpo.Y <= u.Y + 83)
                {
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                    {
                        //作成処理
                        CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.BATTLE_UNITSET);
                        DraggedPanel_Ref.IsAlreadySet = true;
                        DraggedPanel_Ref = null;
                        DraggedUnit_Ref = null;
                        // For example, a CalcUpHP_Plus of 40 raises HP_ForSet by 100.
                        u.UnitDataRef.HP_ForSet += u.UnitDataRef.CalcUpHP_Plus(GAMEGLOBAL.PlayerSeiryoku) * 2.5f;
                        GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].Bussi -= dragpanel.BussiCost_Support;
                    }
                    else
                    {
                        IsDrag_BusouKyouka = i;
                    }
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Reports whether the screen is fully closed; fade-in and fade-out both count as open.
        /// </summary>
        public bool IsCanSelect()
        {
            if (CurMode == MODE.NO)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Releases the textures built in the constructor. The panels own no textures and draw
        /// through these.
        /// </summary>
        public void End()
        {
            DsFunc.End(BackTex);
            DsFunc.End(MakousyouSetWakuTex);
            DsFunc.End(UnitSetWakuTex);
            DsFunc.End(OptionTex);
            DsFunc.End(WhiteTex);
            DdFunc.End(ShikinMojiTex);
            DsFunc.End(ShikinSuuji);
        }

        public void Dispose()
        {
        }

        public enum MODE
        {
            NO,
            FADEIN,
            UNITSET,
            FADEOUT
        }

        /// <summary>
        /// ユニットセット画面配置するためのパネルクラス
        /// </summary>
        public class UnitSetPanel
        {
            /// <summary>
            /// KAISAN, BUSOUKYOUKA, RINJI_SYOUSYUU and ZOUHEI are support panels. NORMAL, MAKOUSYOU
            /// and WAITING_UNIT carry a unit to a grid cell.
            /// </summary>
            public enum PANEL_TYPE { NORMAL, MAKOUSYOU, KAISAN, BUSOUKYOUKA, RINJI_SYOUSYUU, ZOUHEI, WAITING_UNIT, NO }

            public PANEL_TYPE Type;
            public UnitSetInterface Interface_ref;
            /// <summary>
            /// True for the four support types. It selects the OptionTex icon path when drawing.
            /// </summary>
            bool IsOption;
            bool IsHeishiUnit;
            public UnitData UnitDataRef;
            public bool IsAlreadySet;
            public bool IsDrag;
            public int X;
            public int Y;
            /// <summary>
            /// Bussi charged when a support panel is used. It stays 0 for unit panels.
            /// </summary>
            public int BussiCost_Support;
            /// <summary>
            /// OptionTex entry used for a support panel's icon.
            /// </summary>
            private int VertNum = -1;
            /// <summary>
            /// Cell position in the troop's UnitList. It stays -1 for panels that are not grid
            /// cells.
            /// </summary>
            public int X_Order = -1;
            public int Y_Order = -1;

            /// <summary>
            /// 平駒オプション用
            /// </summary>
            /// <param name="type"></param>
            /// <param name="datanum"></param>
            /// <param name="x"></param>
            /// <param name="y"></param>
            public UnitSetPanel(PANEL_TYPE type, int datanum, int x, int y, UnitSetInterface interface_ref)
            {
                // Support panel. Its type fixes both the icon and the Bussi cost: KAISAN 0,
                // BUSOUKYOUKA 35, RINJI_SYOUSYUU 90 and ZOUHEI 45.
                this.Type = type;
                this.X = x;
                this.Y = y;
                Interface_ref = interface_ref;
                IsOption = true;
                IsHeishiUnit = false;
                switch (type)
                {
                    case PANEL_TYPE.KAISAN:
                        VertNum = 0;
                        BussiCost_Support = 0;
                        break;
                    case PANEL_TYPE.BUSOUKYOUKA:
                        VertNum = 1;
                        BussiCost_Support = 35;
                        break;
                    case PANEL_TYPE.RINJI_SYOUSYUU:
                        VertNum = 2;
                        BussiCost_Support = 90;
                        break;
                    case PANEL_TYPE.ZOUHEI:
                        VertNum = 3;
                        BussiCost_Support = 45;
                        break;
                    default:
                        this.IsOption = false;
                        break;
                }
            }
            /// <summary>
            /// 平駒の配置枠用
            /// </summary>
            /// <param name="x_num"></param>
            /// <param name="y_num"></param>
            /// <param name="interface_ref"></param>
            public UnitSetPanel(int x_num, int y_num, UnitSetInterface interface_ref)
            {
                // Grid cell. X_Order 0 sits at the right edge, with X = 484 - 86 * X_Order, so
                // X_Order 4 is at 140. Rows run down from 103 in 86-pixel steps.
                Interface_ref = interface_ref;
                X_Order = x_num;
                Y_Order = y_num;
                this.X = 484 - 86 * X_Order;
                this.Y = 103 + 86 * Y_Order;
            }
            /// <summary>
            /// 通常駒、待機駒用
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="interface_ref"></param>
            /// <param name="type">0通常駒 2待機駒</param>
            public UnitSetPanel(int x, int y,UnitSetInterface interface_ref,int type)
            {
                // Source panel: type 0 is a recruit, 1 is MAKOUSYOU and 2 is a waiting unit. Any
                // other code leaves Type at its default NORMAL.
                this.X = x;
                this.Y = y;
                switch (type)
                {
                    case 0:
                        Type = PANEL_TYPE.NORMAL;
                        break;
                    case 1:
                        Type = PANEL_TYPE.MAKOUSYOU;
                        break;
                    case 2:
                        Type = PANEL_TYPE.WAITING_UNIT;
                        break;
                }
                Interface_ref = interface_ref;
            }

            /// <summary>
            /// Stores the reference, not a copy, so edits made through the panel change the list
            /// entry.
            /// </summary>
            public void SetUnitData(UnitData unit_ref)
            {
                UnitDataRef = unit_ref;
            }

            /// <summary>
            /// ターゲットの上に乗ったかをチェックし、ドラッグが生成される
            /// </summary>
            /// <param name="alpha"></param>
            /// <param name="curpo"></param>
            /// <param name="canselect"></param>
            public void DrawAndGetClick(int alpha, Microsoft.Xna.Framework.Point curpo, bool canselect)
            {
                // Per-frame update for a support panel. It is hidden once used and inert while
                // dragged, since DragDraw draws it then; otherwise it is drawn with its cost. A
                // left press while hovering starts a drag only if canselect is true and Bussi
                // covers BussiCost_Support.
                bool istargeting = false;
                //すでに埋まっているかどうか
                if (IsAlreadySet)
                {
                    return;
                }

                bool canset = true;
                if (GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].Bussi < BussiCost_Support)
                {
                    canset = false;   
                }

                if (!this.IsDrag)
                {
                    if (X <= curpo.X && curpo.X <= X + 83 && Y <= curpo.Y && curpo.Y <= Y + 83 &&
                        canselect && canset
                        )
                    {
                        //ドラッグの生成チェック、すでにドラッグしているものがある場合は生成しない
                        if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON)
                        {
                            //ユニットドラッグ開始音
                            CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.BATTLE_UNITSELECT);
                            this.IsDrag = true;
                            // A support drag carries no unit, so grid cells decide by
                            // DraggedPanel_Ref.Type alone.
                            Interface_ref.DraggedUnit_Ref = null;
                            Interface_ref.DraggedPanel_Ref = this;
                            if(Type == PANEL_TYPE.RINJI_SYOUSYUU)
                            {
                                // Sets the not-hovering state at once; CheckRinjiZouhei recomputes
                                // it from the next frame on.
                                Interface_ref.IsDrag_RinjiTouhei = 0;
                            }
                        }
                        else
                        {
                            istargeting = true;
                        }
                    }
                }
                else
                {
                    //ドラッグ中
                    return;
                }

                //描画
                if (IsOption)
                {
                    Interface_ref.OptionTex.ChangeUseVertexNum(VertNum);
                    Interface_ref.OptionTex.Draw(X, Y, alpha);
                }
                if (istargeting)
                {
                    Interface_ref.WhiteTex.ChangeUseVertexNum(0);
                    // 100 * alpha / 255 scales the overlay with the fade. It gives 100 at alpha
                    // 255 and about 50 at alpha 128.
                    Interface_ref.WhiteTex.Draw(X, Y, 100 * ((float)alpha/255f));
                }
                else if(canset == false)
                {
                    Interface_ref.WhiteTex.ChangeUseVertexNum(2);
                    Interface_ref.WhiteTex.Draw(X, Y, 100 * ((float)alpha / 255f));
                }

                // A zero cost is drawn 10 pixels further right than other costs.
                int shikinsabun = 0;
                if (BussiCost_Support == 0)
                {
                    shikinsabun = 10;
                }
                Interface_ref.ShikinMojiTex.ChangeUseVertexNum(1);
                Interface_ref.ShikinMojiTex.Draw(X + 18, Y + 86, alpha);
                Interface_ref.ShikinSuuji.Draw(X + shikinsabun + 50, Y + 86, BussiCost_Support, alpha, 0);
            }

            /// <summary>
            /// ドラッグ中の描画
            /// </summary>
            /// <param name="curpo"></param>
            public bool DragDraw(Microsoft.Xna.Framework.Point curpo)
            {
                // Draws a dragged source panel at the cursor and ends the drag on release; it
                // always returns false. It runs after the grid cells in DrawMain, so on the
                // release frame the cell under the cursor has already handled the drop.
                // DraggedUnit_Ref is not changed here.
                if (!this.IsDrag)
                {
                    return false;
                }

                //ドラッグ解除チェック
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                {
                    //離したので、更新終わりにする
                    this.IsDrag = false;
                    Interface_ref.IsDrag_RinjiTouhei = -1; 
                    Interface_ref.IsDrag_BusouKyouka = -1;
                    // A support panel dropped away from every panel must not stay armed for a later click.
                    Interface_ref.DraggedPanel_Ref = null;
                }

                //画像表示
                if (IsOption)
                {
                    // A support icon still draws on the release frame, at full alpha. Unit panels
                    // return instead, because IsDrag was just cleared.
                    Interface_ref.OptionTex.ChangeUseVertexNum(VertNum);
                    Interface_ref.OptionTex.Draw(curpo.X, curpo.Y, 255);
                }
                else if(Type == PANEL_TYPE.NORMAL || Type == PANEL_TYPE.MAKOUSYOU || Type == PANEL_TYPE.WAITING_UNIT)
                {
                    if(IsDrag == false)
                    {
                        return false;
                    }
                    CL17G.SLG_Task_Ref.UnitDrawCtrl.DrawWithWaku_Simple(UnitDataRef.CL17D_Num, UnitDrawController.WAKUTYPE.BLACK_WAKU,
                        -1, curpo.X, curpo.Y, 255);
                }
                return false;
            }

            /// <summary>
            /// Per-frame update for one grid cell. While a drag is over the cell and
            /// CheckCanSetPanel accepts the dragged panel, the cell is highlighted. On release it
            /// applies the panel's effect to this cell and to the troop's matching UnitList cell,
            /// then returns true without drawing this frame. Otherwise it draws the unit or an
            /// empty slot and returns false.
            /// </summary>
            public bool Draw_SetForData(bool isdrag, Microsoft.Xna.Framework.Point curpo,int alpha)
            {
                bool istargeting = false;
                //この枠の上にぶつかっていて、ドラッグ中で、
                if (isdrag && X <= curpo.X && curpo.X <= X + 83 && Y <= curpo.Y && curpo.Y <= Y + 83
                    && CheckCanSetPanel(Interface_ref.DraggedPanel_Ref))
                {
                    istargeting = true;
                    //かつリリースタイミングだった場合
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                    {
                        CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.BATTLE_UNITSET);
                        switch (Interface_ref.DraggedPanel_Ref.Type)
                        {
                            case PANEL_TYPE.KAISAN:
                                // Empties both the troop cell and this panel. The charge is 0,
                                // because that is KAISAN's cost.
                                Interface_ref.SetHeishiData.UnitList[X_Order, Y_Order] = null;
                                GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].Bussi -= Interface_ref.DraggedPanel_Ref.BussiCost_Support;
                                this.UnitDataRef = null;
                                break;
                            // The int cast truncates, so a CalcUpHP_Plus of 37.8 adds 37 to both
                            // CurHP and MaxHP.
                            case PANEL_TYPE.ZOUHEI:
                                {
                                    //HPのアップではなくMAXHPを増やす処理になったので、増やす
                                    int uppoint = (int)UnitDataRef.CalcUpHP_Plus(GAMEGLOBAL.PlayerSeiryoku);
                                    UnitDataRef.CurHP += uppoint;
                                    UnitDataRef.MaxHP += uppoint;
                                    // A unit set in this session is the panel's copy, so the troop's cell gets the raise too.
                                    Interface_ref.SetHeishiData.UnitList[X_Order, Y_Order].CurHP = UnitDataRef.CurHP;
                                    Interface_ref.SetHeishiData.UnitList[X_Order, Y_Order].MaxHP = UnitDataRef.MaxHP;
                                    GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].Bussi -= Interface_ref.DraggedPanel_Ref.BussiCost_Support;
                                    break;
                                }
                            case PANEL_TYPE.WAITING_UNIT:
                                if (UnitDataRef == null)
                                {
                                    // A new object is needed because the cell may be empty. The
                                    // panel keeps its own UnitData, separate from the troop cell
                                    // created below.
                                    UnitDataRef = new UnitData(0, false);
                                }
                                // The panel's copy is built with true and the troop's copy with
                                // false. HP is then copied from the panel copy, so both show the
                                // same values.
                                UnitDataRef.UnitSet(GAMEGLOBAL.PlayerSeiryoku, Interface_ref.DraggedUnit_Ref, true);

                                if(Interface_ref.SetHeishiData.UnitList[X_Order, Y_Order] == null)
                                {
                                    Interface_ref.SetHeishiData.UnitList[X_Order, Y_Order] = new UnitData(0, false);
                                }
                                Interface_ref.SetHeishiData.UnitList[X_Order, Y_Order].UnitSet(GAMEGLOBAL.PlayerSeiryoku, Interface_ref.DraggedUnit_Ref, false);
                                Interface_ref.SetHeishiData.UnitList[X_Order, Y_Order].MaxHP = this.UnitDataRef.MaxHP;
                                Interface_ref.SetHeishiData.UnitList[X_Order, Y_Order].CurHP = this.UnitDataRef.CurHP;
                                //待機空き枠を空にする
                                Interface_ref.DraggedUnit_Ref.Init(0);
                                Interface_ref.DraggedUnit_Ref.CL17D_Num = -1;
                                break;
                            case PANEL_TYPE.BUSOUKYOUKA:
                                break;
                            case PANEL_TYPE.RINJI_SYOUSYUU:
                                break;
                            default:
                                // NORMAL and MAKOUSYOU drops copy the unit as above, but build
                                // both copies with false. The unit's Cost_Base is charged to
                                // Shikin, and the panel copy's HP_ForSet is reset to HP_Base.
                                if (UnitDataRef == null)
                                {
                                    UnitDataRef = new UnitData(0, false);
                                }
                                UnitDataRef.UnitSet(GAMEGLOBAL.PlayerSeiryoku, Interface_ref.DraggedUnit_Ref, false);
                                if (Interface_ref.SetHeishiData.UnitList[X_Order, Y_Order] == null)
                                {
                                    Interface_ref.SetHeishiData.UnitList[X_Order, Y_Order] = new UnitData(0, false);
                                }
                                Interface_ref.SetHeishiData.UnitList[X_Order, Y_Order].UnitSet(GAMEGLOBAL.PlayerSeiryoku, Interface_ref.DraggedUnit_Ref, false);
                                Interface_ref.SetHeishiData.UnitList[X_Order, Y_Order].MaxHP = this.UnitDataRef.MaxHP;
                                Interface_ref.SetHeishiData.UnitList[X_Order, Y_Order].CurHP = this.UnitDataRef.CurHP;
                                GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].Shikin -= UnitDataRef.Cost_Base;
                                UnitDataRef.HP_ForSet = UnitDataRef.HP_Base;
                                break;
                        }

                        //他の配置更新終了
                        Interface_ref.DraggedPanel_Ref.IsAlreadySet = true;
                        // The source panel was just marked used, which hides a recruit or support
                        // panel for the rest of the session; a waiting panel disappears through
                        // its emptied slot instead.
                        return true;
                    }
                }

                //平駒表示
                //キャラ表示
                if (this.UnitDataRef != null)
                {
                    // Drawn 1 pixel up and left of the hit box, showing CurHP.
                    CL17G.SLG_Task_Ref.UnitDrawCtrl.DrawWithWaku_Simple(UnitDataRef.CL17D_Num, UnitDrawController.WAKUTYPE.BLACK_WAKU,
                        (int)UnitDataRef.CurHP, X - 1, Y - 1, alpha);
                }
                else
                {
                    CL17G.SLG_Task_Ref.UnitDrawCtrl.DrawNoUnit(X, Y, -1, 0, alpha, false);
                }

                if (istargeting)
                {
                    Interface_ref.WhiteTex.ChangeUseVertexNum(1);
                    // Fixed alpha 100, not scaled by the fade like the other overlays.
                    Interface_ref.WhiteTex.Draw(X, Y, 100);
                }

                return false;
            }
            /// <summary>
            /// Per-frame update for a recruit panel. It is hidden once placed and relies on the
            /// UnitDataRef set by StartUnitSet. It can be dragged only while Shikin covers
            /// Cost_Base. It highlights on hover, and also when a support drag targets it:
            /// IsDrag_RinjiTouhei highlights all panels, and IsDrag_BusouKyouka highlights the
            /// panel whose index equals datanum.
            /// </summary>
            public void Draw_NormalUnit(bool canselect,Microsoft.Xna.Framework.Point curpo,int datanum,int alpha)
            {
                bool istargeting = false;
                //すでに埋まっているかどうか
                if(IsAlreadySet)
                {
                    return;
                }
                bool canset = true;
                if (GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].Shikin < UnitDataRef.Cost_Base)
                {
                    canset = false;
                }

                if (!this.IsDrag)
                {
                    if (X <= curpo.X && curpo.X <= X + 83 && Y <= curpo.Y && curpo.Y <= Y + 83 &&
                        canselect && canset
                        )
                    {
                        //ドラッグの生成チェック、すでにドラッグしているものがある場合は生成しない
                        if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON)
                        {
                            if (IsDrag == false)
                            {
                                CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SLG_UNITAREASELECT);
                            }
                            this.IsDrag = true;
                            // On drop, grid cells build their own UnitData from this reference.
                            Interface_ref.DraggedUnit_Ref = UnitDataRef;
                            Interface_ref.DraggedPanel_Ref = this;
                        }
                        else
                        {
                            istargeting = true;
                        }
                    }
                }
                else
                {
                    //ドラッグ中
                    return;
                }

                if(Interface_ref.IsDrag_RinjiTouhei == 1 && Type == PANEL_TYPE.NORMAL)
                {
                    istargeting = true;
                }
                if ((Type == PANEL_TYPE.NORMAL) && Interface_ref.IsDrag_BusouKyouka == datanum)
                {
                    istargeting = true;
                }

                //キャラ表示
                if (this.Type == PANEL_TYPE.NORMAL)
                {
                    // Recruits show HP_ForSet, the value the support drags raise. Other types show
                    // CurHP in a black frame.
                    CL17G.SLG_Task_Ref.UnitDrawCtrl.DrawWithWaku_Simple(UnitDataRef.CL17D_Num, UnitDrawController.WAKUTYPE.NO,
                        (int)UnitDataRef.HP_ForSet, X, Y, alpha);
                }
                else
                {
                    CL17G.SLG_Task_Ref.UnitDrawCtrl.DrawWithWaku_Simple(UnitDataRef.CL17D_Num, UnitDrawController.WAKUTYPE.BLACK_WAKU,
                        (int)UnitDataRef.CurHP, X, Y, alpha);
                }

                //反応していた場合は白枠を重ねる
                if (istargeting)
                {
                    Interface_ref.WhiteTex.ChangeUseVertexNum(0);
                    Interface_ref.WhiteTex.Draw(X, Y, 100f * alpha/255f);
                }
                else if(canset == false)
                {
                    Interface_ref.WhiteTex.ChangeUseVertexNum(2);
                    Interface_ref.WhiteTex.Draw(X, Y, 100f * alpha/255f);
                }

                //コスト表示
                Interface_ref.ShikinMojiTex.ChangeUseVertexNum(0);
                // Entry 0 of the cost label goes with costs paid from Shikin; support panels use
                // entry 1.
                Interface_ref.ShikinMojiTex.Draw(X + 18, Y + 86, alpha);
                Interface_ref.ShikinSuuji.Draw(X + 50, Y + 86, UnitDataRef.Cost_Base, alpha, 0);
            }

            /// <summary>
            /// Per-frame update for a waiting slot, reading the faction's WaitingUnitList[datanum]
            /// directly. Empty slots (CL17D_Num -1) draw nothing and cannot be dragged. A unit can
            /// be dragged only when CurHP is above half of MaxHP: with MaxHP 100, CurHP 51 can go
            /// but 50 cannot, and a unit that cannot go gets the grey overlay.
            /// </summary>
            public void Draw_WaitingUnit(bool canselect, Microsoft.Xna.Framework.Point curpo, int datanum, int alpha)
            {
                bool istargeting = false;
                bool canset = false;

                //空き枠は表示しない
                if(GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].WaitingUnitList[datanum].CL17D_Num == -1)
                {
                    return;
                }

                if(GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].WaitingUnitList[datanum].CurHP 
                    > GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].WaitingUnitList[datanum].MaxHP / 2)
                {
                    //HPが２分の１より多い場合はtrueにする
                    canset = true;
                }

                if (!this.IsDrag)
                {
                    if (X <= curpo.X && curpo.X <= X + 83 && Y <= curpo.Y && curpo.Y <= Y + 83 &&
                        canselect && canset
                        )
                    {
                        //ドラッグの生成チェック、すでにドラッグしているものがある場合は生成しない
                        if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON)
                        {
                            if (IsDrag == false)
                            {
                                CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SLG_UNITAREASELECT);
                            }
                            this.IsDrag = true;
                            Interface_ref.DraggedUnit_Ref = UnitDataRef;
                            Interface_ref.DraggedPanel_Ref = this;
                        }
                        else
                        {
                            istargeting = true;
                        }
                    }
                }
                else
                {
                    //ドラッグ中
                    return;
                }

                //キャラ表示
                int CL17Dnum = GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].WaitingUnitList[datanum].CL17D_Num;
                int curhp = GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].WaitingUnitList[datanum].CurHP;
                CL17G.SLG_Task_Ref.UnitDrawCtrl.DrawWithWaku_Simple(CL17Dnum, UnitDrawController.WAKUTYPE.NO, curhp, X, Y, alpha);

                // The grey overlay and the hover overlay never both draw, because hovering
                // requires canset.
                if (!canset)
                {
                    Interface_ref.WhiteTex.ChangeUseVertexNum(2);
                    Interface_ref.WhiteTex.Draw(X, Y, 100f * alpha / 255f);
                }

                //反応していた場合は白枠を重ねる
                if (istargeting)
                {
                    Interface_ref.WhiteTex.ChangeUseVertexNum(0);
                    Interface_ref.WhiteTex.Draw(X, Y, 100f * alpha / 255f);
                }
            }

            /// <summary>
            /// Decides whether this grid cell accepts the dragged panel. Unit panels need an empty
            /// cell, and KAISAN needs an occupied one. ZOUHEI needs an occupied cell whose unit is
            /// not CATEGOLY.MAKOUSYOU. RINJI_SYOUSYUU and BUSOUKYOUKA never target cells, since
            /// they act on recruit panels. A null panel means no drag and gives false, while a NO
            /// type passes without any check.
            /// </summary>
            public bool CheckCanSetPanel(UnitSetPanel dragpanel)
            {
                if (dragpanel == null)
                {
                    return false;
                }

                bool needempty = false;
                //駒を置く場合は空き枠の場合にだけOKにする
                switch (dragpanel.Type)
                {
                    case PANEL_TYPE.NORMAL:
                        needempty = true;
                        break;
                    case PANEL_TYPE.MAKOUSYOU:
                        needempty = true;
                        break;
                    case PANEL_TYPE.KAISAN:
                        if (UnitDataRef == null)
                        {
                            return false;
                        }
                        break;
                    case PANEL_TYPE.ZOUHEI:
                        if (UnitDataRef == null)
                        {
                            return false;
                        }
                        if (UnitDataRef.Categoly == CATEGOLY.MAKOUSYOU)
                        {
                            return false;
                        }
                        break;
                    case PANEL_TYPE.RINJI_SYOUSYUU:
                        return false;
                    case PANEL_TYPE.BUSOUKYOUKA:
                        return false;
                    case PANEL_TYPE.WAITING_UNIT:
                        needempty = true;
                        break;
                }
                if (needempty)
                {
                    if (this.UnitDataRef != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
