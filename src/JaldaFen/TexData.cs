/*
 * Loads a texture from a file path with a FileStream into a Texture2D and can read the same path
 * again to replace it. Draw renders one cut area of a Tex2D through the shared SpriteBatch, scaled
 * to the requested area and size. It restarts the batch only when the requested blend differs from
 * the current one, tracking which is active in GV.G_Main.IsCurDestDraw: alpha blending, or
 * DestOne, which adds source and destination.
 */
using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JaldaFen
{
    public class TexData : IDisposable
    {
        string Path;
        public Texture2D Tex;
        int Width;
        int Height;

        /// <summary>
        /// The size is stored from the hei and wid arguments, in that order, not read from the
        /// loaded texture.
        /// </summary>
        public TexData(string path, int hei, int wid)
        {
            Path = path;
            Width = wid;
            Height = hei;
            Directory.GetDirectories(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));

            /** テクスチャのロード **/
            using Stream stream = new FileStream(Path, FileMode.Open, FileAccess.Read);
            Tex = Texture2D.FromStream(GV.G_Main.GraphicManager.GraphicsDevice, stream);
            stream.Dispose();
        }

        public void ReloadTexture()
        {
            // The old texture is released only once the same path has been read again.
            using Stream stream = new FileStream(Path, FileMode.Open, FileAccess.Read);
            Texture2D tex = Texture2D.FromStream(GV.G_Main.GraphicManager.GraphicsDevice, stream);
            Tex.Dispose();
            Tex = tex;
            stream.Dispose();
        }

        public int GetWidth()
        {
            return Width;
        }
        public int GetHeight()
        {
            return Height;
        }

        public void Draw(Tex2D vdata,Tex2D.DrawParam pa)
        {
            if (GV.G_Main.GraphicManager.GraphicsDevice == null) return;
            if (Tex == null) return;

            // The batch is ended and begun again only when the blend mode changes, so consecutive
            // draws with the same mode share one batch.
            if (GV.G_Main.IsCurDestDraw)
            {
                if (!pa.IsDest_One)
                {
                    GV.G_Main.SpriteBatch.End();
                    GV.G_Main.GraphicManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;
                    GV.G_Main.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                    GV.G_Main.IsCurDestDraw = false;
                }
            }
            else
            {
                if (pa.IsDest_One)
                {
                    GV.G_Main.SpriteBatch.End();
                    GV.G_Main.GraphicManager.GraphicsDevice.BlendState = DestOne;
                    GV.G_Main.SpriteBatch.Begin(SpriteSortMode.Deferred, DestOne);
                    GV.G_Main.IsCurDestDraw = true;
                }
            }

            Vector2 Position;
            Position.X = pa.DrawStartPosi.X;
            Position.Y = pa.DrawStartPosi.Y;

            // Ratio of the wanted area to the cut area, then multiplied by DrawSize. Example: area
            // 64 wide, cut area 32 wide, DrawSize.X 1.5 gives 2 * 1.5 = 3.
            float daikei_wid = ((float)pa.DrawArea.Width) / (float)(vdata.BaseTexCutArea[pa.UseVertNum].Width);
            float daikei_hei = ((float)pa.DrawArea.Height) / (float)(vdata.BaseTexCutArea[pa.UseVertNum].Height);

            //テクスチャの基準サイズを最後にかける
            Vector2 Scale = Vector2.One;
            Scale.X = daikei_wid * pa.DrawSize.X;
            Scale.Y = daikei_hei * pa.DrawSize.Y;

            Rectangle drawRect = vdata.BaseTexCutArea[pa.UseVertNum];
            // Alpha outside 0..255 is clamped, not wrapped by the byte cast.
            pa.TexColor.A = (byte)pa.Alpha;

            if (pa.Alpha < 0) pa.TexColor.A = 0;
            else if (pa.Alpha > 255) pa.TexColor.A = 255;
            GV.P_Timer.BaseDdMain.SpriteBatch.Draw(Tex, Position, drawRect, pa.TexColor, pa.RoteRadius, pa.RoteCenter, Scale, SpriteEffects.None, 1.0f);
        }
        public void Draw()
        {
            if (Tex == null) return;
            MsgBox.Show("未実装です： Draw()");
        }
        public void Draw(BillBoard vdata)
        {
            if (Tex == null) return;
            MsgBox.Show("未実装です： Draw(BillBoard vdata)");
        }
        public void DrawBill(BillBoard vdata)
        {
            if (Tex == null) return;
            MsgBox.Show("未実装です： DrawBill(BillBoard vdata)");
        }
        public void Draw(BillBoardFix vdata)
        {
            if (Tex == null) return;
            MsgBox.Show("未実装です：Draw(BillBoardFix vdata)");
        }

        /// <summary>
        /// Disposes the loaded texture when there is one.
        /// </summary>
        public void End()
        {
            if (Tex != null)
            {
                Tex.Dispose();
            }
            Dispose();
        }
        public void Dispose()
        {
        }

        /// <summary>
        /// The one dest-one blend state, made once and used for every switch to dest-one drawing.
        /// </summary>
        public static readonly BlendState DestOne = new DestOneBlend();

        /// <summary>
        /// Source times One plus destination times One: each drawn pixel is added to what is
        /// already on screen for both color and alpha.
        /// </summary>
        public class DestOneBlend : BlendState
        {
            public DestOneBlend()
            {
                AlphaBlendFunction = BlendFunction.Add;
                ColorBlendFunction = BlendFunction.Add;

                ColorDestinationBlend = Blend.One;
                AlphaDestinationBlend = Blend.One;

                ColorSourceBlend = Blend.One;
                AlphaSourceBlend = Blend.One;
            }
        }
    }
}
