/*
 * Renders text from bitmap font atlases laid out as grids of fixed-size cells. The constructor
 * sets up sprite quads over each atlas, giving every cell an index in row-major order. Draw walks
 * an array of glyph indices and, for each one, picks either a two-byte atlas or the one-byte
 * atlas. It then places that glyph's quads at a pen position that advances and wraps lines.
 * Spacing adjustments for one-byte glyphs live in SizeHoseiList_One, which SetHabaHosei_One fills
 * and Draw reads. End empties the quad lists, so it must come after the last Draw.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
namespace JaldaFen
{
    //■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■
    //フォントクラス
    public class DdOrgFont : IDisposable
    {
        //テキスト・ムービーオブジェクト
        public DdOrgMoji MojiData;

        //文字情報テクスチャ
        public enum FONTSIZE_TYPE
        {
            /// <summary>
            /// A two-byte cell of 18 pixels across by 20 down, drawn as four quads: 16x16, a 16x4
            /// strip beneath it, a 2x16 column to its right and a 2x4 corner.
            /// </summary>
            T20_Y18,    //20×18
            /// <summary>
            /// A one-byte cell 9 across by 20 down, split into 8x16, 8x4, 1x16 and 1x4 quads.
            /// </summary>
            T20_Y9,     //20×9
            /// <summary>
            /// A one-byte cell 16 across by 20 down, split into a 16x16 quad over a 16x4 quad.
            /// </summary>
            T20_Y16,     //20×16
        }
        /// <summary>
        /// Only T20_Y18 builds and draws any two-byte quads.
        /// </summary>
        private FONTSIZE_TYPE Fs_Size;//20×18、20×9、20×16から選択
        /// <summary>
        /// T20_Y9 and T20_Y16 get one-byte quads; any other value leaves BaseTex_One empty, so
        /// one-byte glyphs then draw nothing.
        /// </summary>
        private FONTSIZE_TYPE Fs_Size_One = FONTSIZE_TYPE.T20_Y16;

        /// <summary>
        /// A two-byte glyph index divided by this picks the atlas, and the remainder picks the cell
        /// within it.
        /// </summary>
        private int MaxNum_OneTex;//１枚の画像の最大数
        /// <summary>
        /// The one-byte grid always has 10 rows; this is also the length of SizeHoseiList_One.
        /// </summary>
        private int MaxNum_OneTex_OneByte;//1バイト文字1枚の画像の最大数


        /// <summary>
        /// Pen advance in pixels per two-byte glyph, used by Draw and GetTextHaba.
        /// </summary>
        private int MojiSize_Yoko;//1文字のサイズ横
        /// <summary>
        /// Line height used by GetTextTakasa.
        /// </summary>
        private int MojiSize_Tate;//1文字のサイズ縦
        /// <summary>
        /// Pen advance in pixels per one-byte glyph.
        /// </summary>
        private int MojiSize_Yoko_One;//1文字のサイズ横
        /// <summary>
        /// Set from the same haba_tate as MojiSize_Tate; Draw uses it as the line height when no
        /// height is passed.
        /// </summary>
        private int MojiSize_Tate_One;//1文字のサイズ縦
        /// <summary>
        /// One Tex2D per quad piece of the one-byte atlas, all over the same texture and sharing
        /// cell indices.
        /// </summary>
        private List<Tex2D> BaseTex_One;//ベースになる文字

        /// <summary>
        /// The outer list has one entry per two-byte atlas texture; each inner list holds that
        /// atlas's four pieces in the order Draw uses them.
        /// </summary>
        private List<List<Tex2D>> BaseTex;//ベースになる文字
        /// <summary>
        /// Spacing adjustment in pixels per one-byte glyph, indexed like the one-byte cells; it
        /// starts at zero.
        /// </summary>
        private int[] SizeHoseiList_One;

        /// <summary>
        /// texnum gives one texture per two-byte atlas, mojinum_yoko and mojinum_tate give that
        /// grid's columns and rows, and mojinum_yoko_one gives the one-byte grid's columns.
        /// </summary>
        public DdOrgFont(int[] texnum, int texnum_onebyte, int mojinum_yoko, int mojinum_tate, FONTSIZE_TYPE uv_type_two,
                int haba_yoko, int haba_tate, int haba_yoko_one, int mojinum_yoko_one, FONTSIZE_TYPE uv_type_one)
        {
            MojiData = new DdOrgMoji();

            // For example, 10 columns by 5 rows gives 50 cells per atlas.
            MaxNum_OneTex = mojinum_yoko * mojinum_tate;
            MaxNum_OneTex_OneByte = mojinum_yoko_one * 10;

            MojiSize_Yoko = haba_yoko;
            MojiSize_Tate = haba_tate;

            MojiSize_Yoko_One = haba_yoko_one;
            MojiSize_Tate_One = haba_tate;

            Fs_Size = uv_type_two;
            Fs_Size_One = uv_type_one;
            //テクスチャ生成
            SizeHoseiList_One = new int[MaxNum_OneTex_OneByte];
            for (int i = 0; i < MaxNum_OneTex_OneByte; i++)
                SizeHoseiList_One[i] = 0;

            BaseTex = new List<List<Tex2D>>();
            BaseTex_One = new List<Tex2D>();
            if (Fs_Size == FONTSIZE_TYPE.T20_Y18)
            {
                for (int num = 0; num < texnum.Length; num++)
                {
                    BaseTex.Add(new List<Tex2D>());
                    // Each piece spans MaxNum_OneTex cells of the same texture, sized like the
                    // piece rectangles set in the UV loop.
                    BaseTex[num].Add(new Tex2D(texnum[num], MaxNum_OneTex, 0, 0, 16, 16));
                    BaseTex[num].Add(new Tex2D(texnum[num], MaxNum_OneTex, 0, 0, 16, 4));
                    BaseTex[num].Add(new Tex2D(texnum[num], MaxNum_OneTex, 0, 0, 2, 16));
                    BaseTex[num].Add(new Tex2D(texnum[num], MaxNum_OneTex, 0, 0, 2, 4));
                }
            }

            //1バイト文字

            switch (Fs_Size_One)
            {
                case FONTSIZE_TYPE.T20_Y9:
                    //1バイト文字
                    BaseTex_One.Add(new Tex2D(texnum_onebyte, MaxNum_OneTex_OneByte, 0, 0, 8, 16));
                    BaseTex_One.Add(new Tex2D(texnum_onebyte, MaxNum_OneTex_OneByte, 0, 0, 8, 4));
                    BaseTex_One.Add(new Tex2D(texnum_onebyte, MaxNum_OneTex_OneByte, 0, 0, 1, 16));
                    BaseTex_One.Add(new Tex2D(texnum_onebyte, MaxNum_OneTex_OneByte, 0, 0, 1, 4));
                    break;
                case FONTSIZE_TYPE.T20_Y16:
                    BaseTex_One.Add(new Tex2D(texnum_onebyte, MaxNum_OneTex_OneByte, 0, 0, 16, 16));
                    BaseTex_One.Add(new Tex2D(texnum_onebyte, MaxNum_OneTex_OneByte, 0, 0, 16, 4));
                    break;
            }


            for (int num = 0; num < texnum.Length; num++)
            {
                for (int yoko = 0; yoko < mojinum_yoko; yoko++)
                {
                    for (int tate = 0; tate < mojinum_tate; tate++)
                    {
                        // Cell (yoko, tate) starts at pixel (yoko*18, tate*20). For example, with
                        // 10 columns, yoko 1 and tate 2 give index 21 with origin (18, 40), and
                        // its 2x4 corner piece at (34, 56).
                        int setnum = yoko + mojinum_yoko * tate;
                        if (Fs_Size == FONTSIZE_TYPE.T20_Y18)
                        {
                            BaseTex[num][0].SetTexUV(setnum, yoko * 18, tate * 20, 16, 16);
                            BaseTex[num][1].SetTexUV(setnum, yoko * 18, tate * 20 + 16, 16, 4);
                            BaseTex[num][2].SetTexUV(setnum, yoko * 18 + 16, tate * 20, 2, 16);
                            BaseTex[num][3].SetTexUV(setnum, yoko * 18 + 16, tate * 20 + 16, 2, 4);
                        }
                    }
                }
            }

            for (int yoko = 0; yoko < mojinum_yoko_one; yoko++)
            {
                for (int tate = 0; tate < 10; tate++)
                {
                    int setnum = yoko + mojinum_yoko_one * tate;
                    switch (Fs_Size_One)
                    {
                        // T20_Y9 example: yoko 3, tate 1 gives origin (27, 20), with the 1-pixel
                        // column at x 35.
                        case FONTSIZE_TYPE.T20_Y9:
                            //1バイト文字
                            BaseTex_One[0].SetTexUV(setnum, yoko * 9, tate * 20, 8, 16);
                            BaseTex_One[1].SetTexUV(setnum, yoko * 9, tate * 20 + 16, 8, 4);
                            BaseTex_One[2].SetTexUV(setnum, yoko * 9 + 8, tate * 20, 1, 16);
                            BaseTex_One[3].SetTexUV(setnum, yoko * 9 + 8, tate * 20 + 16, 1, 4);
                            break;
                        case FONTSIZE_TYPE.T20_Y16:
                            BaseTex_One[0].SetTexUV(setnum, yoko * 16, tate * 20, 16, 16);
                            BaseTex_One[1].SetTexUV(setnum, yoko * 16, tate * 20 + 16, 16, 4);
                            break;
                    }
                }
            }


        }

        /// <summary>
        /// Counts every character at the two-byte width, capped at one line, and ignores spacing
        /// adjustments. For example, "abcde" with max 3 and width 18 gives 54.
        /// </summary>
        public int GetTextHaba(string mes, int max_oneline)
        {
            if (mes.Length > max_oneline)
                return max_oneline * MojiSize_Yoko;
            else
                return mes.Length * MojiSize_Yoko;
        }

        /// <summary>
        /// Integer division: 7 characters with max 3 give (1+2) lines, 6 characters also give 3,
        /// and a max_oneline of 0 throws DivideByZeroException.
        /// </summary>
        public int GetTextTakasa(string mes, int max_oneline)
        {
            return (1 + mes.Length / max_oneline) * MojiSize_Tate;
        }

        public void SetHabaHosei_One(string hosei, int size)
        {
            // Passes the adjustment array by reference, with the characters of hosei and size, to
            // MojiData.SetMojiHaba_One; whatever ends up there is what Draw reads for one-byte
            // spacing.
            MojiData.SetMojiHaba_One(ref SizeHoseiList_One, hosei.ToCharArray(), size);

        }
        //文字描画
        public void Draw(int[] charnum, int start_x, int start_y, int mojinum_oneline, int hight, Color col, int alpha)
        {
            // gyou is the line index, yoko_last counts two-byte glyphs on the line, shifthosei_one
            // counts one-byte glyphs, and hoseilast holds the pixel shift from spacing
            // adjustments. All four reset together on every line break.
            int gyou = 0;
            int yoko_last = 0;
            int shifthosei_one = 0;
            int hoseilast = 0;

            // A height of -1 selects MojiSize_Tate_One; any other value is used as the line height
            // as given.
            int mojisize_tate = MojiSize_Tate_One;
            if (hight != -1)
                mojisize_tate = hight;
            for (int i = 0; i < charnum.Length; i++)
            {
                //charnumが-1の場合は改行
                if (charnum[i] == -1)
                {
                    //x,y更新
                    yoko_last = 0;
                    // A -1 entry draws nothing and takes up no position; it only starts the next
                    // line.
                    shifthosei_one = 0;
                    hoseilast = 0;

                    gyou++;
                }
                else
                {
                    // Two one-byte glyphs count as one two-byte slot. Because the test is strict,
                    // with mojinum_oneline 3 a fourth two-byte glyph still goes on the same line,
                    // and the wrap happens before the fifth.
                    if (yoko_last + shifthosei_one / 2 > mojinum_oneline)
                    {
                        //x,y更新
                        yoko_last = 0;
                        shifthosei_one = 0;
                        hoseilast = 0;

                        gyou++;
                    }

                    //charnumが10000以上の場合は1バイト文字
                    if (charnum[i] >= 10000)
                    {
                        // For example, 10065 selects one-byte cell 65; the index must stay below
                        // MaxNum_OneTex_OneByte or the SizeHoseiList_One lookups throw.
                        int nowm = charnum[i] - 10000;
                        // Two two-byte and three one-byte glyphs with widths 18 and 9 and no
                        // adjustment put the glyph at start_x + 36 + 27 = start_x + 63.
                        int nowmx = start_x + yoko_last * MojiSize_Yoko + shifthosei_one * MojiSize_Yoko_One + hoseilast;
                        int nowmy = start_y + gyou * mojisize_tate;
                        // The Tex2D pieces are shared by all glyphs, so each one is switched to
                        // this cell and colour just before drawing.
                        for (int num = 0; num < BaseTex_One.Count; num++)
                        {
                            BaseTex_One[num].ChangeUseVertexNum(nowm);
                            BaseTex_One[num].SetTexColor(col);
                        }

                        switch (Fs_Size_One)
                        {
                            case FONTSIZE_TYPE.T20_Y9:
                                {

                                    // Pieces go at the same offsets their UVs were cut at: 16 down
                                    // for the lower strip and 8 right for the 1-pixel column.
                                    BaseTex_One[0].Draw(nowmx, nowmy, alpha);
                                    BaseTex_One[1].Draw(nowmx, nowmy + 16, alpha);
                                    BaseTex_One[2].Draw(nowmx + 8, nowmy, alpha);
                                    BaseTex_One[3].Draw(nowmx + 8, nowmy + 16, alpha);
                                }
                                break;
                            case FONTSIZE_TYPE.T20_Y16:
                                BaseTex_One[0].Draw(nowmx, nowmy, alpha);
                                BaseTex_One[1].Draw(nowmx, nowmy + 16, alpha);
                                break;
                        }
                    }
                    else
                    {

                        // Outside T20_Y18 nothing is drawn here, but the pen still advances one
                        // two-byte slot.
                        if (Fs_Size == FONTSIZE_TYPE.T20_Y18)
                        {
                            // With 50 cells per atlas, index 123 gives atlas 2, cell 23; an atlas
                            // number past BaseTex.Count throws ArgumentOutOfRangeException.
                            int setnum_tex = charnum[i] / MaxNum_OneTex;
                            int setnum_use = charnum[i] % MaxNum_OneTex;
                            int nowmx = start_x + yoko_last * MojiSize_Yoko + shifthosei_one * MojiSize_Yoko_One + hoseilast;
                            int nowmy = start_y + gyou * mojisize_tate;
                            for (int num = 0; num < 4; num++)
                            {
                                BaseTex[setnum_tex][num].ChangeUseVertexNum(setnum_use);
                                BaseTex[setnum_tex][num].SetTexColor(col);
                            }
                            BaseTex[setnum_tex][0].Draw(nowmx, nowmy, alpha);
                            BaseTex[setnum_tex][1].Draw(nowmx, nowmy + 16, alpha);
                            BaseTex[setnum_tex][2].Draw(nowmx + 16, nowmy, alpha);
                            BaseTex[setnum_tex][3].Draw(nowmx + 16, nowmy + 16, alpha);
                        }
                    }


                    //xプラス
                    if (charnum[i] >= 10000)
                        shifthosei_one++;
                    else
                        yoko_last++;
                    // Each one-byte glyph's adjustment is split into integer halves. The lookahead
                    // below shifts the glyph itself by one half, and this line shifts the glyphs
                    // after it by the other half, so an adjustment of 5 adds 2 + 2. A wrap resets
                    // hoseilast and drops any lookahead half.
                    if (charnum[i] >= 10000)
                    {
                        int nowm = charnum[i] - 10000;
                        hoseilast += SizeHoseiList_One[nowm] / 2;
                    }


                    if (i + 1 < charnum.Length && charnum[i + 1] >= 10000)
                    {
                        int nowm = charnum[i + 1] - 10000;
                        hoseilast += SizeHoseiList_One[nowm] / 2;
                    }

                    //xがオーバー
                    if (yoko_last + shifthosei_one / 2 > MaxNum_OneTex)
                    {
                        yoko_last = 0;
                        shifthosei_one = 0;
                        hoseilast = 0;

                        gyou++;
                    }
                }
            }


        }

        /// <summary>
        /// Passes every one-byte piece and every two-byte piece list to DdFunc.End, then empties
        /// both lists; after this, a Draw with two-byte indices throws because BaseTex is empty.
        /// </summary>
        public void End()
        {
            for (int i = 0; i < BaseTex_One.Count; i++)
                DdFunc.End(BaseTex_One[i]);
            BaseTex_One.Clear();
            for (int i = 0; i < BaseTex.Count; i++)
                DdFunc.End(BaseTex[i]);
            BaseTex.Clear();

            Dispose();
        }

        /// <summary>
        /// Has no body; the quads are released in End, which calls this last.
        /// </summary>
        public void Dispose()
        {

        }


    }


}
