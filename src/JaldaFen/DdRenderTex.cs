/*
 * Sets up an off-screen render target on the shared main object and queues it for 2D drawing like
 * a texture. The constructor replaces GV.G_Main.RenderTD and sizes Params.DrawArea to the whole
 * target. Start/EndRenderToTexture toggle the shared IsRenderTexture flag, which other drawables
 * read to choose their draw-call list. Draw culls against the window and adds a DdMain.DrawCall;
 * Render, run later with that call, switches the shared SpriteBatch between alpha blending and the
 * DestOne blend state as the queued calls require.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JaldaFen
{
    public class DdRenderTex : IDisposable
    {
        //幅
        private int Width;

        //高さ
        private int Height;

        //レンタータゲット作成データ
        public Tex2D.DrawParam Params = null;

        //Baseテクスチャの切取地（使い手側から見たテクスチャの見た目）
        //切り取ったところだけを描画する
        public Rectangle[] BaseTexCutArea;

        public DdRenderTex(int width, int height)
        {
            // The render target is stored on the shared main object, so creating a second
            // DdRenderTex releases and replaces the first one's target, and End on either one
            // disposes whatever target is current.
            if (GV.G_Main.RenderTD != null)
            {
                GV.G_Main.RenderTD.Dispose();
            }
            GV.G_Main.RenderTD = new RenderTarget2D(GV.G_Main.GraphicManager.GraphicsDevice, width, height);
            // Example: new DdRenderTex(640, 480) gives a DrawArea of 640 by 480 at (0, 0), drawn
            // at scale 1 because the new DrawParam starts DrawSize at 1.
            Params = new Tex2D.DrawParam();
            Params.DrawArea.Width = width;
            Params.DrawArea.Height = height;
            Params.DrawArea.X = 0;
            Params.DrawArea.Y = 0;

            // Only index 0 exists, and Render overwrites it from each call's DrawArea, so
            // Params.UseVertNum must stay 0 for this class.
            BaseTexCutArea = new Rectangle[1];
        }

        //テクスチャに対するレンダリングを行うというフラグを立てる
        public void StartRenderToTexture()
        {
            // Call this before issuing the draws meant for the texture, and pair it with
            // EndRenderToTexture afterwards. Tex2D.Draw reads this flag to send its calls to
            // DrawCallList_2D_TexRender instead of DrawCallList_2D.
            GV.G_Main.IsRenderTexture = true;
        }

        //テクスチャに対するレンダリングを行うというフラグを落とす
        //（フラグを落とした後からDrawにした描画が普通に使われるようになる）
        public void EndRenderToTexture()
        {
            GV.G_Main.IsRenderTexture = false;
        }

        //テクスチャの色値を変更する
        public void SetTexColor(int red, int green, int blue)
        {
            Params.TexColor = new Color(red, green, blue);
        }

        //テクスチャの色値を変更する
        public void SetTexColor(Color color)
        {
            Params.TexColor = color;
        }

        //描画させる場所をずらして描画できるように座標を変更する
        public void ChangePosition(int x, int y)
        {
            Params.DrawStartPosi.X = x;
            Params.DrawStartPosi.Y = y;
        }

        //Draw時にテクスチャの描画位置を移動させる（絶対座標ではなく現在位置から相対的にずらす）
        public void ChangePositionPlus(int dx, int dy)
        {
            Params.DrawStartPosi.X += dx;
            Params.DrawStartPosi.Y += dy;
        }

        //Draw時にテクスチャの角度を指定して描画する（回転は画像の中心にて行われる）
        public void ChangeRoteAngle360(float angle)
        {
            Params.Rote360 = angle;
            // The angle is kept in degrees as given and also converted to radians, so 90 becomes
            // about 1.5708.
            Params.RoteRadius = (float)(angle * Math.PI / 180);
            // The centre is half the size; for example Width 200 gives 100. Integer division
            // truncates.
            Params.RoteCenter.X = Params.DrawArea.Width / 2;
            Params.RoteCenter.Y = Params.DrawArea.Height / 2;
        }

        //ChangeRoteAngle360の相対指定ができるバージョン
        public void ChangeRoteAngle360Plus(float dangle)
        {
            // The degree total accumulates without wrapping, so 350 plus 20 is kept as 370, about
            // 6.458 radians.
            Params.Rote360 += dangle;
            Params.RoteRadius = (float)(Params.Rote360 * Math.PI / 180);
            Params.RoteCenter.X = Params.DrawArea.Width / 2;
            Params.RoteCenter.Y = Params.DrawArea.Height / 2;
        }

        //描画合成を通常モードにするか、光加算モードにするか指定する
        public void SetDest(bool isdest)
        {
            Params.IsDest_One = isdest;
        }

        //Draw命令を介して使用する「描画角度」を取得する
        public float GetAngle360()
        {
            return Params.Rote360;
        }

        //透明度、描画位置、位置のみ変更して描画するための補助関数
        public void Draw(int alpha)
        {
            // Alpha is stored as given, without the 0 to 255 clamp that the Tex2D Draw overloads
            // apply.
            Params.Alpha = alpha;
            Draw();
        }

        //描画位置を変更して、描画合成モードのみで描画する際の補助関数
        public void Draw(int x, int y)
        {
            ChangePosition(x, y);
            Draw();
        }

        //描画位置、floatに対応して、描画合成モードのみで描画する際の補助関数
        public void Draw(float x, float y)
        {
            // Casting truncates toward zero, so 10.9 draws at 10 and -0.5 at 0.
            ChangePosition((int)x, (int)y);
            Draw();
        }

        //描画位置、透明度を変更して、描画合成モードのみで描画する際の補助関数
        public void Draw(int x, int y, int alpha)
        {
            ChangePosition(x, y);
            Params.Alpha = alpha;
            Draw();
        }

        //描画位置、透明度を変更して、描画合成モードのみで描画する際の補助関数
        public void Draw(float x, float y, int alpha)
        {
            ChangePosition((int)x, (int)y);
            Params.Alpha = alpha;
            Draw();
        }

        //通常の描画
        public void Draw()
        {
            //描画範囲外なら、リスト入りしない
            if (Params.DrawStartPosi.X >= GV.G_Main.Window_Width)
            { }
            else if (Params.DrawStartPosi.Y >= GV.G_Main.Window_Height)
            { }
            else if (Params.DrawStartPosi.X + Params.DrawArea.Width * Params.DrawSize.X <= 0)
            { }
            else if (Params.DrawStartPosi.Y + Params.DrawArea.Height * Params.DrawSize.Y <= 0)
            { }
            else
            {
                // Reached only when the rectangle overlaps the window. With Window_Width 800, a
                // start X of 800 is skipped. With width 640 at scale 1, a start X of -640 gives a
                // right edge of 0 and is skipped too. Unlike Tex2D, the call always goes to
                // DrawCallList_2D, whatever IsRenderTexture holds.
                GV.G_Main.DrawCallList_2D.Add(new DdMain.DrawCall(this));
            }
        }

        //DrawCallに登録された命令を実行する
        public void Render(DdMain.DrawCall call)
        {
            // Returns without touching the SpriteBatch when there is no graphics device.
            if (GV.G_Main.GraphicManager.GraphicsDevice == null) return;

            //描画モードチェンジ
            if (GV.G_Main.IsCurDestDraw)
            {
                //DestOneを利用した描画が終わったなら
                if (!call.Params.IsDest_One)
                {
                    //DestOneを今度は戻す
                    GV.G_Main.SpriteBatch.End();
                    // The batch has to be ended and begun again because its blend state is fixed
                    // at Begin. IsCurDestDraw records which state the shared batch is in now, so
                    // consecutive calls in the same mode skip the restart.
                    GV.G_Main.GraphicManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;
                    GV.G_Main.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null);
                    GV.G_Main.IsCurDestDraw = false;
                }
            }
            else
            {
                //DestOneを利用した描画が始まる時
                if (Params.IsDest_One)
                {
                    //DestOneに切り替える
                    GV.G_Main.SpriteBatch.End();
                    // Switches to TexData.DestOne when this object's own Params ask for it, the
                    // mirror of the change above.
                    GV.G_Main.GraphicManager.GraphicsDevice.BlendState = TexData.DestOne;
                    GV.G_Main.SpriteBatch.Begin(SpriteSortMode.Deferred, TexData.DestOne, null, null, null, null);
                    GV.G_Main.IsCurDestDraw = true;
                }
            }

            //透明度
            int alpha = Params.Alpha;

            //現在のテクスチャの切り取りデータ
            BaseTexCutArea[0].X = call.Params.DrawArea.X;
            // The cut rectangle mirrors the call's DrawArea, so the size ratio computed next is 1
            // on both axes while UseVertNum is 0, for example 640 / 640.
            BaseTexCutArea[0].Y = call.Params.DrawArea.Y;
            BaseTexCutArea[0].Width = call.Params.DrawArea.Width;
            BaseTexCutArea[0].Height = call.Params.DrawArea.Height;

            //使い手側から見た、サイズ倍率
            float dsizex = ((float)call.Params.DrawArea.Width / (float)BaseTexCutArea[call.Params.UseVertNum].Width);
            float dsizey = ((float)call.Params.DrawArea.Height / (float)BaseTexCutArea[call.Params.UseVertNum].Height);
            Vector2 size = Vector2.Zero;
            size.X = dsizex;
            size.Y = dsizey;

            Rectangle cutdata = BaseTexCutArea[call.Params.UseVertNum];
            int al = call.Params.Alpha;
        }

        //廃棄処理
        public void Dispose()
        {
        }

        //終了処理
        public void End()
        {
            if (GV.G_Main.RenderTD!= null)
            {
                GV.G_Main.RenderTD.Dispose();
            }
            // DrawParam.End only runs its empty Dispose, and this class's Dispose is empty too, so
            // releasing the render target above is the only cleanup.
            if (Params != null) Params.End();

            Dispose();
        }
    }
}
