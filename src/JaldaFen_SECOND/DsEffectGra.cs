/*
 * Plays a frame-numbered sprite effect whose animation cells are spread over one or more texture
 * sheets, each sheet cut into a grid of equal cells. An effect is loaded in one of two ways: from
 * a text .efd description plus numbered images, or from a run of numbered PNG files with a single
 * layer covering every frame. Each DrawObject is a layer with its own start frame, offset, tint
 * and fades, and it turns the effect-wide frame into a sheet index and a cell within that sheet.
 * The outer Draw goes through every layer for one frame and returns true once the frame is past
 * the last one. SaveData writes the layers back in the format DataLoad reads.
 */
using JaldaFen;
using System;
using System.Collections.Generic;
using System.IO;

namespace JaldaFen_SECOND
{
    public class DsEffectGra : IDisposable
    {
        string DataPath = "";
        List<Tex2D> Tex;
        public List<DrawObject> DrawObj;
        /// <summary>
        /// Cells per sheet. A layer's local frame divided by this picks the sheet, and the
        /// remainder picks the cell.
        /// </summary>
        int VertNumInOneTex;
        int TexSize_Part_X, TexSize_Part_Y;

        public int MaxFrame, CurFrame;

        public enum D_TYPE {
            NORMAL,
            LOOP,
            RESET_TIME
        }
        /// <summary>
        /// Frames inside a layer are local: StartFrame is subtracted first, and EndFrame is
        /// inclusive. So a layer with StartFrame 5 and EndFrame 10 draws at effect frames 5 to 15.
        /// </summary>
        public class DrawObject
        {
            public int StartFrame;
            public int Posi_X, Posi_Y;
            public int Fadein_End_Frame, Fadeout_Start_Frame, EndFrame;
            DsEffectGra BaseGra;
            public Microsoft.Xna.Framework.Color Col;

            public DrawObject(int start_frame, int end_frame,  int fadein_end_frame, int fadeout_start_frame, int p_x, int p_y, Microsoft.Xna.Framework.Color col, DsEffectGra base_effect)
            {
                Col = Microsoft.Xna.Framework.Color.White;
                BaseGra = base_effect;
                StartFrame = start_frame;
                EndFrame = end_frame;
                Fadein_End_Frame = fadein_end_frame;
                Fadeout_Start_Frame = fadeout_start_frame;
                Posi_X = p_x;
                Posi_Y = p_y;
                Col = col;
            }

            /// <summary>
            /// effect_frame is the effect-wide frame; before StartFrame or after EndFrame (local)
            /// nothing is drawn.
            /// </summary>
            public void Draw(int effect_frame, int x, int y)
            {
                // Example with 16 cells per sheet and StartFrame 5: effect frame 25 gives local
                // frame 20, which is sheet 1, cell 4. Before StartFrame, frame stays -1 and the
                // method returns.
                int frame = -1, fnum = -1, div_ind = 0;

                if(effect_frame >= StartFrame)
                {
                    frame = effect_frame - StartFrame;
                    div_ind = frame / BaseGra.VertNumInOneTex;
                    fnum = frame % BaseGra.VertNumInOneTex;
                }

                if (frame == -1)
                    return;

                if (frame > EndFrame)
                    return;

                int draw_alpha = 255;

                // Fade-in takes precedence: when Fadein_End_Frame is nonzero, the fade-out branch
                // is never tested. With Fadein_End_Frame 4, local frame 0 gives 1/5 of 255 = 51
                // and frame 3 gives 4/5 = 204. From frame 4 on, alpha is full.
                if (Fadein_End_Frame != 0)
                {
                    if(frame < Fadein_End_Frame)
                    {
                        float ff = (float)(frame + 1) / (Fadein_End_Frame + 1);
                        draw_alpha = (int)(draw_alpha * ff);
                    }
                }
                else if (Fadeout_Start_Frame != EndFrame)
                {
                    // Fade-out applies only when Fadeout_Start_Frame differs from EndFrame. With
                    // EndFrame 10 and Fadeout_Start_Frame 6, frame 8 gives 3/5 of 255 = 153 and
                    // frame 10 gives 1/5 = 51, so the last drawn frame still shows faintly.
                    if (frame > Fadeout_Start_Frame)
                    {
                        float ff = (float)(EndFrame - frame+1) / (EndFrame - Fadeout_Start_Frame+1);
                        draw_alpha = (int)(draw_alpha * ff);
                    }
                }

                // All layers share the sheets, so the tint and cell are set again right before
                // each layer draws.
                BaseGra.Tex[div_ind].SetTexColor(Col.R, Col.G, Col.B);
                BaseGra.Tex[div_ind].ChangeUseVertexNum(fnum);
                BaseGra.Tex[div_ind].Draw(Posi_X + x, Posi_Y + y, draw_alpha);
            }
            /// <summary>
            /// Same as the other overload, except that the fades scale alpha_ext, truncated to an
            /// int, instead of 255. For example, alpha_ext 128 at fade factor 0.5 gives 64.
            /// </summary>
            public void Draw(int effect_frame, int x, int y, float alpha_ext)
            {
                int frame = -1, fnum = -1, div_ind = 0;

                if (effect_frame >= StartFrame)
                {
                    frame = effect_frame - StartFrame;
                    div_ind = frame / BaseGra.VertNumInOneTex;
                    fnum = frame % BaseGra.VertNumInOneTex;
                }

                if (frame == -1)
                    return;

                if (frame > EndFrame)
                    return;

                int draw_alpha = (int)alpha_ext;

                if (Fadein_End_Frame != 0)
                {
                    if (frame < Fadein_End_Frame)
                    {
                        float ff = (float)(frame + 1) / (Fadein_End_Frame + 1);
                        draw_alpha = (int)(draw_alpha * ff);
                    }
                }
                else if (Fadeout_Start_Frame != EndFrame)
                {
                    if (frame > Fadeout_Start_Frame)
                    {
                        float ff = (float)(EndFrame - frame + 1) / (EndFrame - Fadeout_Start_Frame + 1);
                        draw_alpha = (int)(draw_alpha * ff);
                    }
                }

                BaseGra.Tex[div_ind].SetTexColor(Col.R, Col.G, Col.B);
                BaseGra.Tex[div_ind].ChangeUseVertexNum(fnum);
                BaseGra.Tex[div_ind].Draw(Posi_X + x, Posi_Y + y, draw_alpha);
            }
        }

        /// <summary>
        /// Loads the description at folder + ".efd" and its sheets. The argument is a path prefix,
        /// not a directory.
        /// </summary>
        public DsEffectGra(string folder)
        {
            DataPath = folder;
            DrawObj = new List<DrawObject>();
            DataLoad();
        }

        /// <summary>
        /// Builds an effect from the numbered files folderpath0.png, folderpath1.png and so on,
        /// stopping at the first missing number, so a gap ends the list. Cells are numbered row by
        /// row: cell k * texnum_part_x + i sits at column i, row k.
        /// </summary>
        public DsEffectGra(string folderpath, int maxframe, int numvert_inonetex, int texsize_all, int texsize_part_x, int texsize_part_y,int texnum_part_x, int texnum_part_y)
        {
            DataPath = folderpath;
            MaxFrame = maxframe;
            TexSize_Part_X = texsize_part_x;
            TexSize_Part_Y = texsize_part_y;

            VertNumInOneTex = numvert_inonetex;

            int CurTex = 0;

            Tex = new List<Tex2D>();
            while (true)
            {
                string path = folderpath + CurTex.ToString() + ".png";

                if(File.Exists(path) == false)
                {
                    break;
                }
                else
                {
                    Tex.Add(new Tex2D(VertNumInOneTex, path, texsize_all, texsize_all, 0, 0, texsize_part_x, texsize_part_y));
                    for (int k = 0; k < texnum_part_y; k++)
                    {
                        for (int i = 0; i < texnum_part_x; i++)
                        {
                            Tex[CurTex].SetTexUV(k * texnum_part_x + i, i * texsize_part_x, k * texsize_part_y ,texsize_part_x, texsize_part_y);
                        }
                    }
                    CurTex++;
                    continue;
                }
            }

            DrawObj = new List<DrawObject>();
            // One layer at zero offset with a white tint, from frame 0 through MaxFrame. It has no
            // fades: fade-in end is 0 and fade-out start equals the end frame.
            DrawObj.Add(new DrawObject(0, MaxFrame, 0, MaxFrame, 0, 0, new Microsoft.Xna.Framework.Color(255, 255, 255), this));
            return;
        }

        public void DataLoad()
        {
            // Reads the header lines in the order SaveData writes them: frame count, sheet count,
            // sheet size, then cell width and height. Each value is taken from the field after the
            // line's label.
            DdSR din = new DdSR(DataPath + ".efd", false, true);
            string[] dat = null;
            //ヘッダー読み
            dat = din.ReadStringSet(1);
            MaxFrame = int.Parse(dat[1]);
            dat = din.ReadStringSet(1);
            int texnum = int.Parse(dat[1]);
            dat = din.ReadStringSet(1);
            int texsize = int.Parse(dat[1]);
            dat = din.ReadStringSet(1);
            TexSize_Part_X = int.Parse(dat[1]);
            // The grid follows from the square sheet size. For example, a 1024 sheet with 256 by
            // 128 cells gives 4 columns and 8 rows, so 32 cells per sheet.
            int p_num_x = texsize / TexSize_Part_X;
            TexSize_Part_Y = int.Parse(dat[2]);
            int p_num_y = texsize / TexSize_Part_Y;
            VertNumInOneTex = p_num_x * p_num_y;

            //Tex読み込み
            Tex = new List<Tex2D>();
            for (int a = 0; a<texnum;a++)
            {
                //テクスチャデータ読み込み
                string path = "";
                // When GV.ContentUseType is ALL, the sheet is read as a .png file; otherwise the
                // name is used without an extension.
                if (GV.ContentUseType == GV.CONTENT_USE_TYPE.ALL)
                    path = DataPath + a.ToString() + ".png";
                else
                    path = DataPath + a.ToString();
                Tex.Add(new Tex2D(VertNumInOneTex, path, texsize, texsize, 0, 0,TexSize_Part_X,TexSize_Part_Y));
                for (int i = 0; i < p_num_y; i++)
                {
                    for (int j = 0; j < p_num_x; j++)
                    {
                        Tex[a].SetTexUV(i * p_num_x + j, j * TexSize_Part_X, i*TexSize_Part_Y, TexSize_Part_X, TexSize_Part_Y);
                    }
                }
            }

            //描画データ読み込み
            if (din.ReadString(1) != "DrawStart")
                MsgBox.Show("描画開始の命令がありません");

            // A missing DrawStart only shows a message, and reading carries on. Each following
            // line is cut at its first '/' to drop a trailing // comment, then split on commas.
            // Draw lines give start, end, fade-in, fade-out, X, Y, R, G, B; End stops the loop,
            // and any other line is skipped.
            while (true)
            {
                dat = din.ReadString(1).Split('/');
                dat = dat[0].Split(',');
                if (dat[0] == "Draw")
                {
                    Microsoft.Xna.Framework.Color Col = new Microsoft.Xna.Framework.Color(int.Parse(dat[7]), int.Parse(dat[8]), int.Parse(dat[9]));

                    DrawObject obj = new DrawObject(int.Parse(dat[1]), int.Parse(dat[2]), int.Parse(dat[3]), int.Parse(dat[4]),
                                                                        int.Parse(dat[5]), int.Parse(dat[6]), Col, this);
                    DrawObj.Add(obj);
                }else if (dat[0] == "End")
                {
                    break;
                }
                else
                {
                    continue;
                }
            }
            din.End();
        }
        public void SaveData()
        {
            // Writes the same format DataLoad reads. TEX_SIZE comes from the first sheet's base
            // width, so at least one sheet must be loaded.
            DdSW dout = new DdSW(DataPath + ".efd");

            dout.Write("// エフェクト情報 //////////////////////////////////////////////////////");
            dout.Write("// 基本パラメータ ////////////////////////////////////////");
            dout.Write("MAX_ANIMFRAME," + MaxFrame.ToString());
            dout.Write("TEX_NUM," + Tex.Count.ToString());
            dout.Write("TEX_SIZE," + Tex[0].TexSize_Base_X.ToString());
            dout.Write("VERT_SIZE," + TexSize_Part_X.ToString() + "," + TexSize_Part_Y.ToString());
            dout.Write("// 描画処理ここから //////////////////////////////////////");
            dout.Write("DrawStart");

            for (int i = 0; i < DrawObj.Count; i++)
            {
                DrawObject dd = DrawObj[i];

                string line = "Draw,";

                line += dd.StartFrame.ToString() + "," + dd.EndFrame.ToString() + "," + dd.Fadein_End_Frame.ToString() + "," + dd.Fadeout_Start_Frame.ToString()
                                   + "," + dd.Posi_X.ToString() + "," + dd.Posi_Y.ToString() + "," + dd.Col.R.ToString() + "," + dd.Col.G.ToString() + "," + dd.Col.B.ToString();

                line += " // Draw(開始,終了,Fadein,Fadeout,X,Y,R,G,B,不使用)";

                dout.Write(line);
            }

            dout.Write("End");

            dout.End();
        }
        /// <summary>
        /// 画像をフレームに合わせて描画
        /// </summary>
        /// <param name="x">描画X</param>
        /// <param name="y">描画Y</param>
        /// <param name="frame">描画フレーム</param>
        /// <returns>ループしたらtrue</returns>
        public bool Draw(int x, int y, int frame)
        {
            // frame is effect-wide. From MaxFrame on, nothing is drawn and true is returned so the
            // caller can wrap or stop. For example, with MaxFrame 30, frames 0 to 29 draw and
            // frame 30 returns true.
            if (MaxFrame <= frame)
                return true;

            for (int i = 0; i < DrawObj.Count; i++)
            {
                DrawObj[i].Draw(frame, x, y);
            }

            return false;
        }
        /// <summary>
        /// Same as the Draw above, except that alpha is passed to each layer as the base for its
        /// fades.
        /// </summary>
        public bool Draw(int x, int y, int frame,float alpha)
        {
            if (MaxFrame <= frame)
                return true;

            for (int i = 0; i < DrawObj.Count; i++)
            {
                DrawObj[i].Draw(frame, x, y, alpha);
            }
            
            return false;
        }
        /// <summary>
        /// True once CurFrame reaches MaxFrame - 1, for example from 29 on when MaxFrame is 30.
        /// </summary>
        public bool IsLastFrame()
        {
            if (CurFrame >= MaxFrame - 1)
                return true;

            return false;
        }
        public void Dispose()
        {
        }

        /// <summary>
        /// Drops the layers and ends every sheet.
        /// </summary>
        public void End()
        {
            for (int i = 0; i < DrawObj.Count; i++)
            {
                DrawObj.Clear();
            }
            DdFunc.End(Tex);
            Dispose();
        }
    }
}
