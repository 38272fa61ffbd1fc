/*
 * Represents one drawable 2D texture region and queues it for deferred rendering. A Tex2D either
 * refers to a shared texture in GV.G_Main.SystemTexture by index, or loads its own TexData and
 * sets GlobalTexNum to -1. Setters change the nested DrawParam: position, colour, rotation, scale,
 * alpha, blend mode and active cut rectangle. Draw culls against the window and adds a
 * DdMain.DrawCall to the normal or render-to-texture list, depending on GV.G_Main.IsRenderTexture.
 * Render later hands the call's Params to the texture's own Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JaldaFen
{
    //2D表示で単一のテクスチャを描画するクラス
    public class Tex2D : IDisposable
    {
        //サムネイル用画像データのインスタンス
        public TexData OrigTexture;
        private bool IsUseEditTex = false;

        //Global管理テクスチャの有効番号
        private int GlobalTexNum = -1;

        //テクスチャの本当のサイズ（Base）
        private Vector2 DrawSize_Base = Vector2.Zero;

        //Baseテクスチャの切取地（使い手側から見たテクスチャの見た目）
        //切り取ったところだけを描画する
        public Rectangle[] BaseTexCutArea;

        //テクスチャの描画に関する現在のステータス
        public DrawParam Params;

        //テクスチャの幅サイズ（Baseサイズ）
        public int TexSize_Base_X
        {
            get
            {
                return (int)DrawSize_Base.X;
            }
        }

        //テクスチャの高さサイズ（Baseサイズ）
        public int TexSize_Base_Y
        {
            get
            {
                return (int)DrawSize_Base.Y;
            }
        }

        //コンストラクタ
        //(Global管理テクスチャのグローバルな番号、使用する切り取り地の数、切り取り地点、切り取り地点のサイズ)
        public Tex2D(int g_texnum, int numvert, int p_x, int p_y, int width, int height)
        {
            // Both the cut-area origin and the initial draw position take (p_x, p_y), while every
            // cut rectangle starts at (0, 0) with the given width and height.
            GlobalTexNum = g_texnum;
            Params = new DrawParam();
            Params.DrawArea.X = p_x;
            Params.DrawArea.Y = p_y;
            Params.DrawArea.Width = width;
            Params.DrawArea.Height = height;
            Params.DrawStartPosi.X = p_x;
            Params.DrawStartPosi.Y = p_y;
            DrawSize_Base.X = width;
            DrawSize_Base.Y = height;
            BaseTexCutArea = new Rectangle[numvert];
            for (int i = 0; i < BaseTexCutArea.Length; i++)
            {
                BaseTexCutArea[i] = new Rectangle(0, 0, width, height);
            }

            //デフォルト色は白（カラー指定をしない時はその色で表示する）
            Params.TexColor = new Color(255, 255, 255);
        }

        //コンストラクタ
        //(サムネイル用の使用する切り取り地の数、サムネイル画像（メインデータ）のファイルパス、メインデータ画像の幅、メインデータ画像の高さ、始点、終点)
        public Tex2D(int numvert, string texpath, int origtex_width, int origtex_height, int p_x, int p_y, int s_x, int s_y)
        {
            //テクスチャの実像を生成
            OrigTexture = new TexData(texpath, origtex_height, origtex_width);

            //Global管理テクスチャを扱わない
            GlobalTexNum = -1;

            //コンストラクタに渡されたデータをコピー
            Params = new DrawParam();
            // DrawArea takes the s_x by s_y region at (p_x, p_y), but the base size used by
            // ChangeSize is the full image size passed in, so scaling is measured against the
            // whole image.
            Params.DrawArea.X = p_x;
            Params.DrawArea.Y = p_y;
            Params.DrawArea.Width = s_x;
            Params.DrawArea.Height = s_y;
            Params.DrawStartPosi.X = p_x;
            Params.DrawStartPosi.Y = p_y;
            DrawSize_Base.X = origtex_width;
            DrawSize_Base.Y = origtex_height;
            BaseTexCutArea = new Rectangle[numvert];
            for (int i = 0; i < BaseTexCutArea.Length; i++)
            {
                BaseTexCutArea[i] = new Rectangle(0, 0, s_x, s_y);
            }

            // White leaves the texture's colours unchanged; the other constructor uses the same
            // default.
            Params.TexColor = new Color(255, 255, 255);
        }

        //テクスチャの切取地を変更する
        public void SetTexUV(int vertnum, int te_su, int te_sv, int wid, int hei)
        {
            // Accepted indexes run from 0 to BaseTexCutArea.Length - 1; anything else shows a
            // message box.
            if ((vertnum >= BaseTexCutArea.Length)||(vertnum < 0) )
            {
                MsgBox.Show("SetTexUVにおけるバーテックス番号が不正です");
            }
            if (GlobalTexNum != -1)
            {
                BaseTexCutArea[vertnum].X = te_su;
                BaseTexCutArea[vertnum].Y = te_sv;
                BaseTexCutArea[vertnum].Width = wid;
                BaseTexCutArea[vertnum].Height = hei;
            }
            else
            {
                BaseTexCutArea[vertnum].X = te_su;
                BaseTexCutArea[vertnum].Y = te_sv;
                BaseTexCutArea[vertnum].Width = wid;
                BaseTexCutArea[vertnum].Height = hei;
            }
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
            // Example: 90 degrees becomes about 1.5708 radians. The centre is half of DrawArea
            // using integer division, so a width of 33 gives 16.
            Params.RoteRadius = (float)(angle * Math.PI / 180);
            Params.RoteCenter.X = Params.DrawArea.Width / 2;
            Params.RoteCenter.Y = Params.DrawArea.Height / 2;
        }

        //ChangeRoteAngle360の相対指定ができるバージョン
        public void ChangeRoteAngle360Plus(float dangle)
        {
            // The degree total is not wrapped, so 350 plus 20 stays 370.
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

        //使用するバーテックスを制御する関数
        public void ChangeUseVertexNum(int num)
        {
            // Valid numbers run from 0 to BaseTexCutArea.Length - 1, matching the rectangles made
            // in the constructor.
            if (((BaseTexCutArea.Length <= num))||(num < 0) )
            {
                MsgBox.Show("使用するバーテックスの数字が異常です");
            }
            Params.UseVertNum = num;
        }

        //Draw時に、描画サイズを変更する（-1だと、変更を行わない）
        public void ChangeSize(int x, int y)
        {
            if (x != -1)
            {
                // The pixel size becomes a scale factor against the base size. With a base width
                // of 64, ChangeSize(128, -1) sets DrawSize.X to 2.0 and leaves Y unchanged. An int
                // divided by a float keeps the fraction, so 96 gives 1.5.
                Params.DrawSize.X = x / DrawSize_Base.X;
            }
            if (y != -1)
            {
                Params.DrawSize.Y = y / DrawSize_Base.Y;
            }
        }

        //透明度、描画位置、位置のみ変更して描画するための補助関数
        public void Draw(int alpha)
        {
            Params.Alpha = alpha;
            // The value is clamped into 0 to 255, so 300 becomes 255 and -5 becomes 0.
            if (Params.Alpha > 255)
            {
                Params.Alpha = 255;
            }
            else if (Params.Alpha < 0)
            {
                Params.Alpha = 0;
            }
            Draw();
        }

        //透明度、描画位置、位置のみ変更して描画するための補助関数
        public void Draw(float alpha)
        {
            // The cast truncates toward zero before clamping, so 254.9 gives 254 and -0.5 gives 0.
            Params.Alpha = (int)alpha;
            if (Params.Alpha > 255)
            {
                Params.Alpha = 255;
            }
            else if (Params.Alpha < 0)
            {
                Params.Alpha = 0;
            }
            Draw();
        }

        //描画位置を変更して、描画合成モードのみで描画する際の補助関数
        public void Draw(int x, int y)
        {
            // Alpha keeps whatever an earlier call left in Params.
            ChangePosition(x, y);
            Draw();
        }

        //描画位置、floatに対応して、描画合成モードのみで描画する際の補助関数
        public void Draw(float x, float y)
        {
            // The coordinates are truncated toward zero, so 12.7 draws at 12.
            ChangePosition((int)x, (int)y);
            Draw();
        }

        //描画位置、透明度を変更して、描画合成モードのみで描画する際の補助関数
        public void Draw(int x, int y, int alpha)
        {
            ChangePosition(x, y);
            Params.Alpha = alpha;
            if (Params.Alpha > 255)
            {
                Params.Alpha = 255;
            }
            else if (Params.Alpha < 0)
            {
                Params.Alpha = 0;
            }
            Draw();
        }

        //描画位置、floatに対応して、透明度を変更しながら描画合成モードのみで描画する際の補助関数
        public void Draw(int x, int y, float alpha)
        {
            ChangePosition(x, y);
            Params.Alpha = (int)alpha;
            if (Params.Alpha > 255)
            {
                Params.Alpha = 255;
            }
            else if (Params.Alpha < 0)
            {
                Params.Alpha = 0;
            }
            Draw();
        }

        //描画位置、floatに対応して、透明度を変更しながら描画合成モードのみで描画する際の補助関数
        public void Draw(float x, float y, int alpha)
        {
            ChangePosition((int)x, (int)y);
            Params.Alpha = alpha;
            if (Params.Alpha > 255)
            {
                Params.Alpha = 255;
            }
            else if (Params.Alpha < 0)
            {
                Params.Alpha = 0;
            }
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
                // Reached only when the rectangle, scaled by DrawSize, overlaps the window. With
                // Window_Width 800, a start X of 800 is dropped. A 64-wide texture at scale 2
                // starting at X -128 has its right edge at 0 and is dropped too. While
                // IsRenderTexture is set, the call goes to the render-to-texture list instead.
                if (!GV.G_Main.IsRenderTexture)
                {
                    //テクスチャの描画情報を登録
                    GV.G_Main.DrawCallList_2D.Add(new DdMain.DrawCall(this));
                }
                else
                {
                    GV.G_Main.DrawCallList_2D_TexRender.Add(new DdMain.DrawCall(this));
                }
            }
        }

        //DrawCallに登録された命令を実行する
        public void Render(DdMain.DrawCall call)
        {
            //このクラスで扱うテクスチャがグローバル管理の場合
            if (GlobalTexNum != -1)
            {
                //グローバル管理テクスチャの描画処理
                GV.G_Main.SystemTexture[GlobalTexNum].Draw(this, call.Params);
            }
            //このクラスで扱うテクスチャがグローバル管理ではない場合
            else
            {
                // Both branches pass call.Params rather than this object's Params, so what is
                // drawn follows the parameters held by the queued DrawCall.
                OrigTexture.Draw(this, call.Params);
            }
        }

        //廃棄処理
        public void Dispose()
        {
        }

        //終了処理
        public void End()
        {
            //指定テクスチャの廃棄処理
            if (OrigTexture != null) OrigTexture.Dispose();
            // OrigTexture is null for a Tex2D that uses a global texture, so the shared texture in
            // SystemTexture is never disposed here. DrawParam.End then only runs its empty
            // Dispose.
            if (Params != null) Params.End();

            Dispose();
        }

        //描画命令に関するパラメーター類
        public class DrawParam : IDisposable
        {
            //描画合成モードの指定
            public bool IsDest_One = false;

            //現在指定している切取地のデータ
            public int UseVertNum = 0;

            //描画テクスチャのアルファ
            public int Alpha = 255;

            //描画色指定
            public Color TexColor = Color.White;

            //描画位置（始点）
            public Vector2 DrawStartPosi = Vector2.Zero;

            //テクスチャ全体のサイズ
            public Rectangle DrawArea = Rectangle.Empty;

            //描画テクスティャーの回転（360度）
            public float Rote360 = 0;

            //テクスチャの回転（ラジアン角度）
            public float RoteRadius = 0;

            //テクスチャの描画回転の基準地
            //基準地を中心に回転を行う
            public Vector2 RoteCenter = Vector2.Zero;

            //テクスチャの描画サイズ倍率
            public Vector2 DrawSize = Vector2.Zero;

            //コンストラクタ
            public DrawParam()
            {
                // Scale starts at 1 here, replacing the zero from the field initializer. Draw's
                // culling multiplies by it, so a zero scale would collapse the rectangle to its
                // start point.
                DrawSize.X = 1.0f;
                DrawSize.Y = 1.0f;
            }

            //コンストラクタ
            public DrawParam(DrawParam baseparam)
            {
                // Color, Vector2 and Rectangle are value types, so the copy is independent of
                // baseparam, and later changes to either one do not affect the other.
                IsDest_One = baseparam.IsDest_One;
                UseVertNum = baseparam.UseVertNum;
                Alpha = baseparam.Alpha;
                TexColor = baseparam.TexColor;
                DrawStartPosi = baseparam.DrawStartPosi;
                DrawArea = baseparam.DrawArea;
                Rote360 = baseparam.Rote360;
                RoteRadius = baseparam.RoteRadius;
                RoteCenter = baseparam.RoteCenter;
                DrawSize = baseparam.DrawSize;
            }

            //廃棄処理
            public void Dispose()
            {
            }

            //終了処理
            public void End()
            {
                // Dispose has an empty body, so End releases nothing.
                Dispose();
            }
        }
    }
}
