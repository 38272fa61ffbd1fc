/*
 * Draws small info overlays on the map: a number or an action icon under each map point and under
 * each drawable unit. What is shown is chosen by the interface's KyotenInfoNum and UnitInfoNum.
 * The constructor builds every sprite set once by assigning texture coordinates to each cell. Draw
 * reads the GAMEGLOBAL map points and unit lists every call and places each sprite relative to the
 * object's display position. DrawOnlyUnitStatus draws one status icon at a position the caller
 * gives, and End releases all the sprite sets.
 */
using System;
using JaldaFen_SECOND;
using Microsoft.Xna.Framework;

namespace GALRENEX
{
    public class MapPoAndUnitInfoController : IDisposable
    {
        DsSuuji SuujiTex;
        DsSuuji SuujiTexForUnit;
        DsMultiTex ActionTex;
        JaldaFen.Tex2D SlashTex;
        JaldaFen.Tex2D LvTex;
        DsMultiTex UnitActionTex;
        DsMultiTex SeiryokuNameTex;
        public MapPoAndUnitInfoController()
        {
            //ポイント情報
            ActionTex = new DsMultiTex(1, 30, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 64, 32, 32, 32);
            // 30 action icons, each 32 high, in one column: cell i gets coordinates (384, 32*i).
            // Draw selects the cell directly by the point's ActionNum.
            for (int i = 0; i < 30; i++)
            {
                this.ActionTex.SetTexUV(i, 384, 32 * i);
            }

            // SlashTex is one 16x32 cell at (352, 480), right after the ten large digits, which
            // cover 192 to 352 on that row.
            SlashTex = new JaldaFen.Tex2D(1, 1, 0, 0, 16 - 1, 32);
            SlashTex.SetTexUV(0, 352, 480, 16, 32);

            // Ten 16x32 digit glyphs, 0 to 9, side by side from x 192 on row 480. SuujiTex draws
            // the point values in Draw with them.
            JaldaFen.Tex2D suuji = new JaldaFen.Tex2D(1, 10, 0, 0, 16, 32);
            for (int i = 0; i < 10; i++)
            {
                suuji.SetTexUV(i, 192 + i * 16, 480, 16, 32);
            }
            SuujiTex = new DsSuuji(suuji, 12);


            //武将情報
            JaldaFen.Tex2D unitsuuji = new JaldaFen.Tex2D(1, 10, 0, 0, 16, 16);
            // Smaller 16x16 digits for unit values, in the same columns on row 640.
            for (int i = 0; i < 10; i++)
            {
                unitsuuji.SetTexUV(i, 192 + 16 * i, 640, 16, 16);
            }
            SuujiTexForUnit = new DsSuuji(unitsuuji, 11);

            LvTex = new JaldaFen.Tex2D(1, 1, 0, 0, 32, 32);
            // LvTex is one 32x32 cell at (192, 512), directly below the large digit row.
            LvTex.SetTexUV(0, 192, 512, 32, 32);

            UnitActionTex = new DsMultiTex(1, 5, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 64, 32, 32, 32);
            // Cells 0 to 2 form a column at x 192, with cell 2 moved up one pixel by hosei_y;
            // cells 3 and 4 form a second column at x 288. Draw and DrawOnlyUnitStatus use them as
            // 0 KUNREN, 1 SENTOU, 2 PREPARATION, 3 ASHIDOME and 4 SAISYUUKETU.
            for (int i = 0; i < 3; i++)
            {
                int hosei_y = 0;
                if (i == 2)
                {
                    hosei_y = -1;
                }
                UnitActionTex.SetTexUV(i, 192, 544 + 32 * i + hosei_y);
            }
            for (int i = 3; i < 5; i++)
            {
                UnitActionTex.SetTexUV(i, 288, 544 + 32 * (i - 3));
            }


            //勢力
            SeiryokuNameTex = new DsMultiTex(1, CL17D.GetDataNum(FORMAT.SEIRYOKU, 0), DS_MULTITEX_TYPE.FOUR, true, 64, 32, 16, 8);
            // The first 42 name cells fill a column at x 480 in steps of 24, and the rest continue
            // in a column at x 576. For example, entry 45 lands at (576, 72).
            for (int i = 0; i < 42; i++)
            {
                SeiryokuNameTex.SetTexUV(i, 480, 24 * i);
            }
            for (int i = 42; i < CL17D.GetDataNum(FORMAT.SEIRYOKU, 0); i++)
            {
                SeiryokuNameTex.SetTexUV(i, 576, 24 * (i - 42));
            }

        }

        /// <summary>
        /// Runs two passes, map points first and then the units of every SDataList entry. The info
        /// mode is read for each object, so a change in the interface setting shows on the next
        /// call.
        /// </summary>
        public void Draw()//表示は画面左上を原点とする
        {

            //マップポイント情報
            for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
            {
                //勢力名を表示開始座標に合わせてずらす
                int xx = GAMEGLOBAL.MapPo[i].GetXOnDisplay();
                // The -3 and +36 offsets place the info just below the point's display corner.
                // Type -1 points, which use the small size, move a further -21 and -7. Example: a
                // small point at display (100, 50) gives xx 76 and yy 79, so its number is drawn
                // at x 124.
                xx -= 3;

                int yy = GAMEGLOBAL.MapPo[i].GetYOnDisplay();
                yy += 36;

                if (GAMEGLOBAL.MapPo[i].Type == -1)
                {
                    xx -= 21;
                    yy -= 7;
                }

                //情報を表示
                int infonum = CL17G.Interface_Ref.KyotenInfoNum;
                // KyotenInfoNum values outside 0 to 5 draw nothing for the point.
                switch (infonum)
                {
                    case 0://兵力数
                        SuujiTex.Draw(xx + 48, yy, GAMEGLOBAL.MapPo[i].GetPointHP(), 255, 1);
                        break;
                    case 1://資金収入
                        // Income values are floats and are truncated by the int cast before they
                        // are drawn.
                        SuujiTex.Draw(xx + 48, yy, (int)GAMEGLOBAL.MapPo[i].GetShikinSyuunyuu(), 255, 1);
                        break;
                    case 2://物資収入
                        SuujiTex.Draw(xx + 48, yy, (int)GAMEGLOBAL.MapPo[i].GetBusshiSyuunyuu(), 255, 1);
                        break;
                    case 3://行動
                        // The continue moves to the next map point, so a point with no action
                        // draws nothing in this mode.
                        if (GAMEGLOBAL.MapPo[i].ActionNum == -1)
                        {
                            continue;
                        }
                        // ChangeUseVertexNum selects the icon cell to draw; here the cell index is
                        // the point's ActionNum itself.
                        ActionTex.ChangeUseVertexNum(GAMEGLOBAL.MapPo[i].ActionNum);
                        ActionTex.Draw(xx, yy);
                        break;
                    case 4://拠点耐久
                        SuujiTex.Draw(xx + 48, yy, GAMEGLOBAL.MapPo[i].Taikyuu, 255, 1);
                        break;
                    case 5:
                        // Shown only for points whose CurSeiryoku is neither PlayerSeiryoku nor
                        // DOKURITU_SEIRYOKU, reading Yuukoudo with the player's index first.
                        if (GAMEGLOBAL.MapPo[i].CurSeiryoku != GAMEGLOBAL.PlayerSeiryoku &&
                           GAMEGLOBAL.MapPo[i].CurSeiryoku != CL17C.DOKURITU_SEIRYOKU)
                        {
                            SuujiTex.Draw(xx + 48, yy, GAMEGLOBAL.Yuukoudo[GAMEGLOBAL.PlayerSeiryoku, GAMEGLOBAL.MapPo[i].CurSeiryoku], 255, 1);
                        }
                        break;


                }

            }






            //武将情報
            for (int ss = 0; ss < GAMEGLOBAL.SDataList.Count; ss++)
            {
                for (int i = 0; i < GAMEGLOBAL.SDataList[ss].HeishiList.Count; i++)
                {
                    HeishiData wdata = GAMEGLOBAL.SDataList[ss].HeishiList[i];
                    if (wdata == null)
                    {
                        continue;
                    }

                    // Units that are null or lack IsCanDraw get no overlay.
                    if (wdata.IsCanDraw == true)
                    {
                        // The unit overlay anchor is 25 left of the unit's display x and 69 below
                        // its display y, since +74 and -5 combine to +69.
                        int x1 = CL17G.SLG_Task_Ref.HeishiCtrl.GetXPosiOnDisplay(wdata) - 25;
                        int y1 = CL17G.SLG_Task_Ref.HeishiCtrl.GetYPosiOnDisplay(wdata);
                        y1 += 74;
                        y1 -= 5;
                        // PREPARATION and ASHIDOME units always show their status icon whatever
                        // UnitInfoNum is; the continue skips the number modes for them.
                        if (wdata.Status == HeishiData.HeishiStatus.PREPARATION)
                        {
                            UnitActionTex.ChangeUseVertexNum(2);
                            UnitActionTex.Draw(x1, y1);
                            continue;
                        }

                        if (wdata.Status == HeishiData.HeishiStatus.ASHIDOME)
                        {
                            UnitActionTex.ChangeUseVertexNum(3);
                            UnitActionTex.Draw(x1, y1);
                            continue;
                        }

                        int infonum = CL17G.Interface_Ref.UnitInfoNum;
                        switch (infonum)
                        {
                            case 0://兵力数
                                // HP is drawn with the unit's Alpha_Transparent, unlike the fixed
                                // 255 used by the other values.
                                SuujiTexForUnit.Draw(x1 + 47, y1, wdata.GetHP(), wdata.Alpha_Transparent, 1);
                                break;
                            case 1://行動

                                // A status other than the five listed draws nothing in this mode.
                                switch (wdata.Status)
                                {
                                    case HeishiData.HeishiStatus.KUNREN:
                                        UnitActionTex.ChangeUseVertexNum(0);
                                        UnitActionTex.Draw(x1, y1);
                                        break;
                                    case HeishiData.HeishiStatus.SENTOU:
                                        UnitActionTex.ChangeUseVertexNum(1);
                                        UnitActionTex.Draw(x1, y1);
                                        break;
                                    case HeishiData.HeishiStatus.PREPARATION:
                                        UnitActionTex.ChangeUseVertexNum(2);
                                        UnitActionTex.Draw(x1, y1);
                                        break;
                                    case HeishiData.HeishiStatus.ASHIDOME:
                                        UnitActionTex.ChangeUseVertexNum(3);
                                        UnitActionTex.Draw(x1, y1);
                                        break;
                                    case HeishiData.HeishiStatus.SAISYUUKETU:
                                        UnitActionTex.ChangeUseVertexNum(4);
                                        UnitActionTex.Draw(x1, y1);
                                        break;


                                }

                               break;
                            case 2://将器
                            {
                                
                                    // Draws Seni with the small digits at the same offset as HP.
                                    SuujiTexForUnit.Draw(x1 + 47, y1, wdata.Seni, 255, 1);
                                continue;
                            }
                        }

                    }
                }
            }

        }
        /// <summary>
        /// Draws one status icon at a screen position the caller gives, using the same
        /// status-to-cell mapping as Draw; any other status draws nothing.
        /// </summary>
        public void DrawOnlyUnitStatus(int x, int y, HeishiData.HeishiStatus status)
        {
            switch(status)
            {
                case HeishiData.HeishiStatus.KUNREN:
                    UnitActionTex.ChangeUseVertexNum(0);
                    UnitActionTex.Draw(x, y);
                    break;
                case HeishiData.HeishiStatus.SENTOU:
                    UnitActionTex.ChangeUseVertexNum(1);
                    UnitActionTex.Draw(x, y);
                    break;
                case HeishiData.HeishiStatus.PREPARATION:
                    UnitActionTex.ChangeUseVertexNum(2);
                    UnitActionTex.Draw(x, y);
                    break;
                case HeishiData.HeishiStatus.ASHIDOME:
                    UnitActionTex.ChangeUseVertexNum(3);
                    UnitActionTex.Draw(x, y);
                    break;
                case HeishiData.HeishiStatus.SAISYUUKETU:
                    UnitActionTex.ChangeUseVertexNum(4);
                    UnitActionTex.Draw(x, y);
                    break;

            }

        }

        /// <summary>
        /// Releases all seven sprite sets built in the constructor. The JaldaFen textures go
        /// through DdFunc and the JaldaFen_SECOND sets go through DsFunc.
        /// </summary>
        public void End()
        {
            JaldaFen_SECOND.DsFunc.End(this.SuujiTex);
            JaldaFen_SECOND.DsFunc.End(this.SuujiTexForUnit);
            JaldaFen_SECOND.DsFunc.End(this.ActionTex);
            JaldaFen.DdFunc.End(this.SlashTex);
            JaldaFen.DdFunc.End(this.LvTex);
            JaldaFen_SECOND.DsFunc.End(this.UnitActionTex);
            JaldaFen_SECOND.DsFunc.End(this.SeiryokuNameTex);
        }

        public void Dispose()
        {

        }
    }
}
