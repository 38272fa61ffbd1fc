/*
 * Builds one drawable image out of one, two or four Tex2D pieces cut from the same texture
 * g_texnum and placed edge to edge, so a region can be split into tiles of different sizes.
 * Tex1Size and Tex2Size hold the piece sizes, and every positioning call offsets later pieces by
 * Tex1Size. The offset is horizontal for TWO_RIGHT_AND_LEFT, vertical for TWO_TOP_AND_BUTTOM, and
 * both for FOUR. SetTexUV applies the same offsets in texture space for one vertex slot,
 * ChangeUseVertexNum switches every piece to one slot, and Draw positions and then draws each
 * piece in array order.
 */
using System;
using Microsoft.Xna.Framework;

namespace JaldaFen_SECOND {
    public class DsMultiTex :IDisposable{


        //使用する変数
        private JaldaFen.Tex2D[] Tex;
        /// <summary>
        /// This selects the branch that SetTexUV and ChangePosition take, and each constructor
        /// sizes Tex to match it: one, two or four pieces.
        /// </summary>
        private DS_MULTITEX_TYPE MultiTexType;
        private Point Tex1Size;
        private Point Tex2Size;
        /// <summary>
        /// The Draw overloads record their alpha here, but the pieces are drawn with the alpha
        /// argument itself.
        /// </summary>
        public float Alpha = 255f;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="type">生成するタイプ</param>
        /// <param name="t1_width">Tex1の横幅</param>
        /// <param name="t1_height">Tex1の縦幅</param>
        /// <param name="t2_width">Tex2の横幅</param>
        /// <param name="t2_height">Tex2の縦幅</param>
        public DsMultiTex(int g_texnum,int numvert,DS_MULTITEX_TYPE type,
            int t1_width, int t1_height, int t2_width, int t2_height) {
            // If type is FOUR or unrecognised, only a message is shown and this value stays. The
            // object then works as a two-piece horizontal layout with the two pieces created
            // below.
            MultiTexType = DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT;

            switch (type) {
                case DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT:
                    MultiTexType = DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT;
                    // A size mismatch is only reported, and construction continues with the sizes
                    // as given.
                    if (t1_height != t2_height) {
                        JaldaFen.MsgBox.Show("Tex1とTex2で高さが違います:DsMultiTex()");
                    }
                    break;

                case DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM:
                    MultiTexType = DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM;
                    if (t1_width != t2_width) {
                        JaldaFen.MsgBox.Show("Tex1とTex2で幅が違います:DsMultiTex()");
                    }
                    break;

                case DS_MULTITEX_TYPE.FOUR:
                    JaldaFen.MsgBox.Show("DS_MULTITEX_TYPE.FOURは別のコンストラクタを使用してください。このコンストラクタは2つタイプのものです。");
                    break;

                default:
                    JaldaFen.MsgBox.Show("実装されていないDsMultiTexTypeです");
                    break;
            }

            Tex = new JaldaFen.Tex2D[2];
            Tex1Size.X = t1_width;
            Tex1Size.Y = t1_height;
            Tex2Size.X = t2_width;
            Tex2Size.Y = t2_height;

            // Both pieces start with source origin (0,0), and ChangePosition(0,0) lays them out
            // adjacently. The real texture coordinates come later from SetTexUV.
            Tex[0] = new JaldaFen.Tex2D(g_texnum, numvert, 0, 0, t1_width, t1_height);
            Tex[1] = new JaldaFen.Tex2D(g_texnum, numvert, 0, 0, t2_width, t2_height);

            ChangePosition(0, 0);

        }

        public DsMultiTex(int g_texnum, int numvert, DS_MULTITEX_TYPE four_type,bool isfour,
            int width1, int width2,int height1,int height2) {
            // Parameters come as both widths and then both heights, unlike the two-piece
            // constructor. Piece 0 is width1×height1 at top-left, 1 is width2×height1 at
            // top-right, 2 is width1×height2 at bottom-left, and 3 is width2×height2 at
            // bottom-right.
            MultiTexType = DS_MULTITEX_TYPE.FOUR;

            Tex = new JaldaFen.Tex2D[4];
            Tex1Size.X = width1;
            Tex1Size.Y = height1;
            Tex2Size.X = width2;
            Tex2Size.Y = height2;

            Tex[0] = new JaldaFen.Tex2D(g_texnum, numvert, 0, 0, width1, height1);
            Tex[1] = new JaldaFen.Tex2D(g_texnum, numvert, 0, 0, width2, height1);
            Tex[2] = new JaldaFen.Tex2D(g_texnum, numvert, 0, 0, width1, height2);
            Tex[3] = new JaldaFen.Tex2D(g_texnum, numvert, 0, 0, width2, height2);

            ChangePosition(0, 0);
        }

        /// <summary>
        /// コンストラクタ(テクスチャ1つのタイプ)
        /// </summary>
        /// <param name="t1_width">Tex1の横幅</param>
        /// <param name="t1_height">Tex1の縦幅</param>
        public DsMultiTex(int g_texnum, int numvert, int t1_width, int t1_height) {

            // A single piece needs no offsets, and Tex2Size stays (0,0).
            MultiTexType = DS_MULTITEX_TYPE.ONE;

            Tex = new JaldaFen.Tex2D[1];
            Tex1Size.X = t1_width;
            Tex1Size.Y = t1_height;

            Tex[0] = new JaldaFen.Tex2D(g_texnum, numvert, 0, 0, t1_width, t1_height);

            ChangePosition(0, 0);

        }

        /// <summary>
        /// テクスチャの座標を指定したタイプに合わせて変更します。頂点はここで行ってください。
        /// 
        /// つまりは、①2つのテクスチャを左が長い状態で読み込んで使用したい場合はxには左側のテクスチャが見たいX座標を入力しなければなりません。(当たり判定は別途で行ってください。)
        /// 同様に②二つのテクスチャを上が長い状態で読み込んで使用したい場合はuには上側のテクスチャが見たいY座標を入力しなければなりません。(当たり判定は別途で行ってください。)
        /// 
        /// 注意点としてはコンストラクタで指定している大きさはコンストラクタの時に要求される値のみを考慮します。(コンストラクタ：左右が長いタイプ→引数2つは横幅2・上下が長いタイプ→引数2つはコレは縦幅という考えでOK)
        /// そのため、この関数で変数に入力する座標は次のタイプ通りにしてください。
        /// ①2つのテクスチャを左が長い状態で読み込んで使用したい場合はxは(左側のテクスチャ.width+右側のテクスチャwidth)以内に入るようにしてください。
        /// ②2つのテクスチャを上が長い状態で読み込んで使用したい場合はyは(上側かテクスチャ.height+下側のテクスチャheight)以内に入るようにしてください。//////////////テクスチャの仕様上の問題 原点がテクスチャの左上にあるため入力された座標がそのままテクスチャ座標にするために必要です。 
        /// 
        /// 
        /// 
        /// </summary>
        /// <param name="vertnum"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void SetTexUV(int vertnum,int x,int y) {
            switch (MultiTexType) {
                case DS_MULTITEX_TYPE.ONE:
                    Tex[0].SetTexUV(vertnum, x, y, Tex1Size.X, Tex1Size.Y);
                    break;
                case DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT:
                    Tex[0].SetTexUV(vertnum, x, y,Tex1Size.X, Tex1Size.Y);
                    // With Tex1 width 40, SetTexUV(1, 10, 20) points piece 0 at (10,20) and piece
                    // 1 at (50,20), so the two read one continuous strip.
                    Tex[1].SetTexUV(vertnum, x + Tex1Size.X, y,Tex2Size.X,Tex2Size.Y);
                    break;
                case DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM:
                    Tex[0].SetTexUV(vertnum, x, y, Tex1Size.X, Tex1Size.Y);
                    Tex[1].SetTexUV(vertnum, x, y + Tex1Size.Y, Tex2Size.X, Tex2Size.Y);
                    break;
                case DS_MULTITEX_TYPE.FOUR:
                    Tex[0].SetTexUV(vertnum, x,y,Tex1Size.X,Tex1Size.Y);
                    // With width1 16 and height1 16, x 0 and y 0 give source origins (0,0),
                    // (16,0), (0,16) and (16,16), each cut at its own piece size.
                    Tex[1].SetTexUV(vertnum, x+Tex1Size.X,y,Tex2Size.X,Tex1Size.Y);
                    Tex[2].SetTexUV(vertnum, x, y+Tex1Size.Y,Tex1Size.X,Tex2Size.Y);
                    Tex[3].SetTexUV(vertnum, x + Tex1Size.X,y + Tex1Size.Y, Tex2Size.X,Tex2Size.Y);
                    break;
                default:
                    JaldaFen.MsgBox.Show("実装されていないDsMultiTexTypeです:SetTexUV()");
                    break;

            }
        }

        /// <summary>
        /// 頭文字がVはVertexの省略のVでありUse_vertexを引数にしてそれをプロパディにしています。
        /// つまりは、マルチテクスチャで使用する全ての描画する頂点の数を、このvertの数と等しくすることで、
        /// 使いまわせるTex2Dの連続描画でできるように配慮して頂点の数を変更することができる関数です。
        /// 
        /// 
        /// この関数をコストラクタで使用された頂点の数以内しか引数に与えることはできません。
        /// </summary>
        /// <param name="vertnum"></param>
        public void ChangeUseVertexNum(int vertnum) {
            for (int i = 0; i < Tex.Length; i++) {
                // Every piece is built with the same numvert, so one valid slot index works for
                // all of them.
                Tex[i].ChangeUseVertexNum(vertnum);
            }
        }

        /// <summary>
        /// テクスチャの座標と見たい座標を入力し、指定したタイプに合わせて座標を変更します。
        /// 
        /// 3つの引数の場合は指定した座標に引数で与えたXとYがテクスチャの始まりの座標として上書きされます。
        /// 
        /// 
        /// 3つの引数の場合の別タイプ↓↓
        /// 4つの引数はこの関数で与えた座標を(0,0)にして指定したものが見たい座標として変更されます。
        /// 
        /// </summary> 
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void ChangePosition(int x,int y) {
            switch (MultiTexType) {
                case DS_MULTITEX_TYPE.ONE:
                    Tex[0].ChangePosition(x, y);
                    break;
                case DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT:
                    Tex[0].ChangePosition(x, y);
                    // Screen positions use the same offsets as SetTexUV: ChangePosition(100,50)
                    // with Tex1 width 40 puts piece 1 at (140,50).
                    Tex[1].ChangePosition(x+Tex1Size.X, y);
                    break;
                case DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM:
                    Tex[0].ChangePosition(x, y);
                    Tex[1].ChangePosition(x, y+ Tex1Size.Y);
                    break;
                case DS_MULTITEX_TYPE.FOUR:
                    Tex[0].ChangePosition(x, y);
                    // With width1 16 and height1 16, (100,50) places the pieces at (100,50),
                    // (116,50), (100,66) and (116,66).
                    Tex[1].ChangePosition(x + Tex1Size.X, y);
                    Tex[2].ChangePosition(x, y + Tex1Size.Y);
                    Tex[3].ChangePosition(x+Tex1Size.X, y + Tex1Size.Y);
                    break;
                default:
                    JaldaFen.MsgBox.Show("実装されていないDsMultiTexTypeです:SetTexUV()");
                    break;
            }
        }

        
        //透明さを指定して描画
        public void Draw(int x,int y,float alpha = 255f) {
            // The position is stored in the pieces, so later Draw(float) and Draw() calls reuse
            // it. Alpha is truncated by the int cast.
            ChangePosition(x,y);
            Alpha = alpha;
            for(int Ddi = 0; Ddi < Tex.Length;Ddi ++) {
                Tex[Ddi].Draw((int)alpha);
            }
        }
        //透明さを指定して描画
        public void Draw(float alpha) {
            // The pieces are drawn at the position set by the most recent ChangePosition or
            // Draw(x, y).
            Alpha = alpha;
            for(int Ddi = 0; Ddi < Tex.Length; Ddi++) {
                Tex[Ddi].Draw((int)alpha);
            }
        }
        //設定通りに描画
        public void Draw() {
            for (int Ddi = 0; Ddi < Tex.Length; Ddi++) {
                // Each piece's parameterless Draw is called without any alpha from this object.
                Tex[Ddi].Draw();
            }
        }

        public void End() {
            // End forwards to Dispose, which returns without doing any work.
            Dispose();
        }
        public void Dispose() {
            return;
        }

    }


}
