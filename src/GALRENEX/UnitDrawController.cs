/*
 * Draws unit portraits with their frames, level, hit points and cost, plus empty slots, all cut
 * from the BATTLE sheet once in the constructor. Draw puts a single portrait on screen and the
 * other draw methods wrap it with frames and numbers. DrawBattleUnit and DrawNoUnit add a cursor
 * hit test through IsOnUnitBattle, and DrawBattleUnit reports the left button state to its caller.
 * End releases every texture and then calls Dispose.
 */
using JaldaFen;
using JaldaFen_SECOND;
using System;

namespace GALRENEX
{
    public class UnitDrawController:IDisposable
    {
        /// <summary>
        /// DrawWithWaku_Simple draws a frame only for BLACK_WAKU, RED_SELECT and
        /// BLACK_CANNOT_SELECT. NO and CANSELECT fall through with no frame.
        /// </summary>
        public enum WAKUTYPE
        {
            NO,
            BLACK_WAKU,
            RED_SELECT,
            BLACK_CANNOT_SELECT,
            CANSELECT
        }

        //武将の黒い枠
        private DsMultiTex UnitBlackWakuTex;
        /// <summary>
        /// WhiteOutTex lies over a RED_SELECT unit, and BlackOutTex dims a unit or empty slot whose
        /// hyouji_status is -1.
        /// </summary>
        private DsMultiTex WhiteOutTex;
        private DsMultiTex BlackOutTex;
        /// <summary>
        /// Slot 0 holds the black frame (x=96) and slot 1 the red one (x=288), both on row 640.
        /// </summary>
        private DsMultiTex UnitBlackWakuSimpleTex;
        //各ユニットの画像
        private DsMultiTex UnitTex;
        //武将LV
        private Tex2D LvTex;
        /// <summary>
        /// Index 0 draws the level and index 1 the hit points. Both use ten 16x32 digits on row
        /// 736, but set 1 starts 160 px further right, so digit 3 of set 1 is at x=32+160+48=240.
        /// </summary>
        private DsSuuji[] LvSuuji;

        //値段文字
        private Tex2D ShikinMojiTex;
        /// <summary>
        /// Cost digits are 16x16, with digit k at x=384+16k on row 736.
        /// </summary>
        private DsSuuji ShikinSuuji;

        //空位置テクスチャ
        private DsMultiTex NoUnitTex;

        //ステータステクスチャ
        private Tex2D UnitStatusTex;

        public UnitDrawController()
        {
            //武将の枠の描画
            UnitBlackWakuTex
                = new DsMultiTex(Teture.BATTLE,1,DS_MULTITEX_TYPE.FOUR,true,64,32,64,64);
            //描画位置決定
            UnitBlackWakuTex.SetTexUV(0, 928,768);

             UnitBlackWakuSimpleTex = 
                new DsMultiTex(Teture.BATTLE, 2, DS_MULTITEX_TYPE.FOUR, true, 64, 32, 64, 32);
            UnitBlackWakuSimpleTex.SetTexUV(0, 96, 640);
            UnitBlackWakuSimpleTex.SetTexUV(1, 288, 640);

            //マウスカーソル枠
            WhiteOutTex =
              new DsMultiTex(Teture.BATTLE, 1, DS_MULTITEX_TYPE.FOUR, true, 64, 32, 64, 32);
            WhiteOutTex.SetTexUV(0, 384, 640);

            //選べないときの枠
            BlackOutTex =
              new DsMultiTex(Teture.BATTLE, 1, DS_MULTITEX_TYPE.FOUR, true, 64, 32, 64, 32);
            BlackOutTex.SetTexUV(0, 480, 640);

            //空ユニット
            NoUnitTex = new DsMultiTex(Teture.BATTLE, 1, DS_MULTITEX_TYPE.FOUR, true, 64, 32, 64, 32);
            NoUnitTex.SetTexUV(0, 192, 640);

            //ユニットの数
            int unitnum = CL17D.GetDataNum(FORMAT.UNIT, 0);
            // One frame per UNIT data entry, ten per row with a 96 px step, so unit 23 is read
            // from (288,448). The slot number equals the unit_type passed to Draw.
            UnitTex = new DsMultiTex(Teture.BATTLE, unitnum, DS_MULTITEX_TYPE.FOUR, true, 64, 32, 64, 32);
            for (int i = 0; i < unitnum; i++)
            {
                //現段階ではまだ32*32なので、描画位置を変える。
                int x = i % 10;
                int y = i / 10;
                UnitTex.SetTexUV(i, 96 * x, 256 + (y * 96));
            }

            //レベル画像
            LvTex = new Tex2D(Teture.BATTLE, 1, 0, 0, 32, 32);
            LvTex.SetTexUV(0, 0, 736, 32, 32);

            //レベル数列
            LvSuuji = new DsSuuji[2];
            for (int i = 0; i < 2; i++)
            {
                Tex2D sleve_su = new Tex2D(Teture.BATTLE, 10, 0, 0, 16, 32);
                for (int k = 0; k < 10; k++)
                {
                    sleve_su.SetTexUV(k, 32 + (i * 160) + (16 * k), 736, 16, 32);
                }
                LvSuuji[i] = new DsSuuji(sleve_su, 11);
            }

            //値段文字
            ShikinMojiTex = new Tex2D(Teture.BATTLE, 1, 0, 0, 32, 16);
            ShikinMojiTex.SetTexUV(0, 352, 736, 32, 16);
            //値段数列
            Tex2D shikin_su = new Tex2D(Teture.BATTLE, 10, 0, 0, 16, 16);
            for (int k = 0; k < 10; k++)
            {
                shikin_su.SetTexUV(k, 384 + (16 * k), 736, 16, 16);
            }
            ShikinSuuji = new DsSuuji(shikin_su, 9);

            
            // Seven 64x32 frames stacked at x=960. DrawBattleUnit selects one by casting the
            // UNIT_STATUS value to int.
            UnitStatusTex = new Tex2D(Teture.BATTLE, 7, 0, 0, 64, 32);
            for (int i = 0; i < 7; i++)
            {
                UnitStatusTex.SetTexUV(i, 960, 256 + (32 * i), 64, 32);
            }
        }

        /// <summary>
        /// Shows the portrait frame for unit_type at (x,y). The integer alpha is passed through as
        /// a float.
        /// </summary>
        public void Draw(int unit_type,int x,int y,int alpha)
        {
            UnitTex.ChangeUseVertexNum(unit_type);
            UnitTex.Draw(x, y, (float)alpha);
        }
        /// <summary>
        /// Draws the frame at (x,y) and the portrait at (+1,+18). A level of 10 or more moves the
        /// level icon and digits 4 px left, so level 12 puts the icon at x+23 and the digits at
        /// x+41. Hit points go at (+82,+82) and cost at (+18,+104) and (+50,+104).
        /// </summary>
        public void DrawWithBlackWaku(int unit_type, int x, int y, int alpha,
            int level,int hp,int cost)
        {
            UnitBlackWakuTex.Draw(x, y, (float)alpha);

            Draw(unit_type, x + 1, y + 18, alpha);

            int offset = 0;
            if (level >= 10)
            {
                offset = -4;
            }
            //レベルの表記
            LvTex.Draw(x + offset + 27, y + 1, alpha);
            LvSuuji[0].Draw(x + offset + 45, y, level, alpha, 0);

            //LifeとCost表記
            LvSuuji[1].Draw(x + 82,y + 82, hp, alpha, 2);

            ShikinMojiTex.Draw(x + 18,y + 104, alpha);
            ShikinSuuji.Draw(x + 50, y + 104, cost, alpha,    0);
        }

        public void DrawWithWaku_Simple(int unit_type, WAKUTYPE type, int hp, int x,int y,int alpha)
        {
            // These stay -1 for NO and CANSELECT, which places the portrait at (x,y). The three
            // drawn frame types set them to 0, placing it at (x+1,y+1).
            int off_set_x = -1;
            int off_set_y = -1;
            int waku_vertex_num = -1;
            switch (type)
            {
                case WAKUTYPE.BLACK_WAKU:
                    off_set_x = 0;
                    off_set_y = 0;
                    waku_vertex_num = 0;

                    UnitBlackWakuSimpleTex.ChangeUseVertexNum(waku_vertex_num);
                    UnitBlackWakuSimpleTex.Draw(x, y, (float)alpha);
                    break;
                case WAKUTYPE.RED_SELECT:
                    off_set_x = 0;
                    off_set_y = 0;
                    waku_vertex_num = 1;

                    UnitBlackWakuSimpleTex.ChangeUseVertexNum(waku_vertex_num);
                    UnitBlackWakuSimpleTex.Draw(x, y, (float)alpha);

                    // The overlay alpha is scaled from 0-255 down to 0-100, so 255 gives 100 and
                    // 128 gives about 50.2.
                    WhiteOutTex.Draw(x + off_set_x + 1, y + off_set_y + 1, (float)(alpha / 255d) * 100f);
                    break;
                case WAKUTYPE.BLACK_CANNOT_SELECT:
                    off_set_x = 0;
                    off_set_y = 0;
                    waku_vertex_num = 0;

                    UnitBlackWakuSimpleTex.ChangeUseVertexNum(waku_vertex_num);
                    UnitBlackWakuSimpleTex.Draw(x, y, (float)alpha);
                    break;
            }


            int ux = x + off_set_x + 1;
            int uy = y + off_set_y + 1;
            Draw(unit_type, ux, uy,alpha);
            // A negative hp hides the hit point number.
            if (hp >= 0)
            {
                LvSuuji[1].Draw(x + off_set_x + 82, y + off_set_y + 66, hp, alpha ,2);
            }
            }

        /// <summary>
        /// Returns -1 when the cursor is outside the unit. Inside, it returns 0, 1 or 2 for a left
        /// button state of OFF, ON or LEFT. Any other state keeps the black frame and -1.
        /// </summary>
        public int DrawBattleUnit(int unit_type, int hp, int x, int y, int alpha,int hyouji_status,UNIT_STATUS status)
        {
            int on_cursol = -1;
            WAKUTYPE waku_set = WAKUTYPE.BLACK_WAKU;

            Microsoft.Xna.Framework.Point m_po = GV.P_Input.GetCurPoint();
            if (IsOnUnitBattle(x, y, m_po))
            {
                switch (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT))
                {
                    case BUTTONSTATUS.OFF:
                        waku_set = WAKUTYPE.RED_SELECT;
                        on_cursol = 0;
                        break;
                    case BUTTONSTATUS.ON:
                        waku_set  = WAKUTYPE.RED_SELECT;
                        on_cursol = 1;
                        break;
                    case BUTTONSTATUS.LEFT:
                        waku_set = WAKUTYPE.RED_SELECT;
                        on_cursol = 2;
                        break;
                }
            }
     
            DrawWithWaku_Simple(unit_type, waku_set, hp, x, y, alpha);

            // A hyouji_status of -1 dims the unit at 60% of alpha. The status frame, when one is
            // shown, is drawn last at (-1,-1).
            if (hyouji_status == -1)
            {
                BlackOutTex.Draw(x + 1, y + 1, alpha * 0.6f);
            }

            if (status != UNIT_STATUS.NORMAL)
            {
                UnitStatusTex.ChangeUseVertexNum((int)status);
                UnitStatusTex.Draw(x - 1, y - 1, alpha);
            }

            return on_cursol;
        }

        /// <summary>
        /// ユニットをオンにしているかどうかを判定する
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <param name="curpo">curpo</param>
        /// <returns></returns>
        public bool IsOnUnitBattle(int x, int y, Microsoft.Xna.Framework.Point curpo)
        {
            // The hit box is measured from the portrait origin (x+1,y+1). X ranges from x+2 to
            // x+85 and Y from y+1 to y+85, both inclusive, so for (100,50) the ranges are 102-185
            // and 51-135.
            int portrait_x = x + 1;
            int portrait_y = y + 1;

            if ((curpo.X >= portrait_x +1 && portrait_x + 84>= curpo.X) &&
                (curpo.Y >= portrait_y && portrait_y +84 >= curpo.Y))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The red hover frame is drawn only when waku is 0 and a hit test was requested and
        /// passed. It sits at (x-1,y-1). Any other waku draws only the empty slot and the optional
        /// dimming.
        /// </summary>
        public void DrawNoUnit(int x, int y,int waku,int hyouji_status,int alpha,bool isneed_cursolhantei)
        {
            int turn_cnt = 0;
            if (isneed_cursolhantei)
            {
                Microsoft.Xna.Framework.Point m_po = GV.P_Input.GetCurPoint();
                if (IsOnUnitBattle(x, y, m_po))
                {
                    turn_cnt = 1;
                }
            }

            if (waku == 0)
            {
                NoUnitTex.Draw(x, y, (float)alpha);

                if (hyouji_status == -1)
                {
                    BlackOutTex.Draw(x, y, alpha * 0.6f);
                }

                if (turn_cnt == 1)
                {
                    UnitBlackWakuSimpleTex.ChangeUseVertexNum(1);
                    UnitBlackWakuSimpleTex.Draw(x - 1, y - 1, (float)alpha);
                    return;
                }
                return;
            }

            NoUnitTex.Draw(x, y, (float)alpha);
            if (hyouji_status == -1)
            {
                BlackOutTex.Draw(x, y, alpha * 0.6f);
            }
        }

        /// <summary>
        /// Unlike DrawNoUnit, this places the red frame at (x,y) with no offset.
        /// </summary>
        public void DrawOnlyCursolRedWaku(int x, int y, Microsoft.Xna.Framework.Point curpo, int alpha)
        {
            if (!IsOnUnitBattle(x, y, curpo))
            {
                return;
            }

            UnitBlackWakuSimpleTex.ChangeUseVertexNum(1);
            UnitBlackWakuSimpleTex.Draw(x, y, (float)alpha);
        }

        /// <summary>
        /// Ds types go to DsFunc.End and Tex2D members to DdFunc.End, with the LvSuuji array passed
        /// whole.
        /// </summary>
        public void End()
        {
            DsFunc.End(UnitBlackWakuTex);
            DsFunc.End(WhiteOutTex);
            DsFunc.End(BlackOutTex);
            DsFunc.End(UnitBlackWakuSimpleTex);
            DsFunc.End(UnitTex);
            DdFunc.End(LvTex);
            DsFunc.End(LvSuuji);
            DdFunc.End(ShikinMojiTex);
            DsFunc.End(ShikinSuuji);
            DsFunc.End(NoUnitTex);
            DdFunc.End(UnitStatusTex);
            this.Dispose();
        }

        public void Dispose()
        {
           
        }
    }
}
