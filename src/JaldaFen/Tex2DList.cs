/*
 * Collects draw requests for cut-outs of one shared texture and processes them as a batch. The
 * constructor fixes the cut size and the number of cut slots, and SetVertex turns a slot's pixel
 * origin into normalized texture coordinates. Each Draw appends a DrawOrder to OrderList, and
 * DrawAll filters the orders that fall inside the window, then clears the list. TexPart objects
 * register themselves in TexPartsList and keep a one-shot draw flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace JaldaFen
{
    //2次元テクスチャを複数描画する為のクラス
    //最大描画数はクラス作成時に指定する
    //使用するには、バーテックスへのテクスチャ切り取り設定（SetVertex）と1描画ごとの描画命令（Draw）が必要
    //Draw命令はクラス内で保存され、DrawAllで処理される
    public class Tex2DList : IDisposable
    {
        //Global管理テクスチャの配列番号
        public int GlobalTexNum = -1;

        //使用出来る描画の数
        public int NumUseVert;

        //描画するテクスチャの切り取り四隅
        private Vector2[] S_Vert;   //左上
        private Vector2[] E_Vert;   //右下

        //テクスチャを切り取るサイズ
        public int Cut_Height;
        public int Cut_Width;

        //Tex2DListないのテクスチャパート（同一テクスチャを複数量登録すると軽くなる）
        //このクラスを使用前に事前に設定しておく
        public List<TexPart> TexPartsList;

        //Tex2DList内での描画順を管理するリスト
        public List<DrawOrder> OrderList;

        //コンストラクタ
        //引数は、(Global管理テクスチャの配列番号、バーテックスへの切り取り指定する数、テクスチャを切り取る縦の長さ、テクスチャを切り取る横の長さ）としている
        public Tex2DList(int g_texnum,int numvert, int height, int width)
        {
            GlobalTexNum = g_texnum;
            NumUseVert = numvert;
            Cut_Height = height;
            Cut_Width = width;

            //Vertices設定
            S_Vert = new Vector2[numvert];
            // Each slot starts at coordinates (0, 0) until SetVertex sets it.
            E_Vert = new Vector2[numvert];
            // TexPartsList is not created here, so it must be assigned before any TexPart is
            // constructed for this list, because that constructor adds to it.
            OrderList = new List<DrawOrder>();
        }

        //テクスチャの切り取り座標を設定する
        public void SetVertex(int vertnum, int u_start, int v_start)
        {
            // Pixel coordinates are divided by 1024, so u_start 256 with Cut_Width 64 gives U from
            // 0.25 to 0.3125. vertnum must lie between 0 and NumUseVert - 1.
            S_Vert[vertnum].X = u_start / 1024f;
            S_Vert[vertnum].Y = v_start / 1024f;
            E_Vert[vertnum].X = (u_start + Cut_Width) / 1024f;
            E_Vert[vertnum].Y = (v_start + Cut_Height) / 1024f;
        }

        //描画依頼をかける
        public void Draw(int vert, int x, int y, int alpha)
        {
            // Orders only accumulate here; nothing is processed until DrawAll, which also empties
            // the list.
            OrderList.Add(new DrawOrder(vert, x, y, alpha));
        }

        //描画依頼をかける（「レッド、グリーン、ブルー」カラー指定を可能とする）
        public void Draw(int vert, int x, int y, int alpha, int r, int g, int b)
        {
            OrderList.Add(new DrawOrder(vert, x, y, alpha, r, g, b) );
        }

        //登録された描画命令を処理する
        //画面外のDrawは除外する
        public void DrawAll()
        {
            //描画対象のデータのみのリスト
            List<int> draw_array = new List<int>();

            //画面表示されているDraw命令を別リストに格納する
            for (int i = 0; i < OrderList.Count; i++)
            {
                //画面外のDraw命令はスルーする
                if (OrderList[i].Posi_X >= GV.G_Main.Window_Width)
                { }
                else if (OrderList[i].Posi_Y >= GV.G_Main.Window_Height)
                { }
                else if (OrderList[i].Posi_X + Cut_Width <= 0)
                { }
                else if (OrderList[i].Posi_Y + Cut_Height <= 0)
                { }
                else
                {
                    // An order is kept only if its Cut_Width by Cut_Height rectangle overlaps the
                    // window. With Window_Height 600, a Y of 600 is dropped, and with Cut_Width
                    // 32, an X of -32 is dropped.
                    draw_array.Add(i);
                }
            }

            //最終的な描画依頼対象物が0だったら
            if (draw_array.Count == 0)
            {
                //登録されたDraw命令を消却する
                for (int i = 0; i < OrderList.Count; i++)
                {
                    OrderList[i].End();
                }
                // With nothing visible, every order is ended and the list emptied, so requests
                // never carry over to the next DrawAll.
                OrderList.Clear();
                return;
            }

            MsgBox.Show("未実装です：DrawAll()");

            //登録されたDraw命令を消却する
            for (int i = 0; i < OrderList.Count; i++)
            {
                OrderList[i].End();
            }
            // Orders are discarded after every DrawAll, so callers must issue Draw again before
            // each one.
            OrderList.Clear();
        }

        //廃棄処理
        public void Dispose()
        {
        }

        //終了処理
        public void End()
        {
            //指定全テクスチャの廃棄処理
            if (TexPartsList != null)
            {
                // Each part's End runs its empty Dispose, and the parts stay in the list.
                for (int i = 0; i < TexPartsList.Count; i++)
                {
                    TexPartsList[i].End();
                }
            }
            //登録したDraw命令の廃棄処理
            if (OrderList != null)
            {
                for (int i = 0; i < OrderList.Count; i++)
                {
                    OrderList[i].End();
                }
                OrderList.Clear();
            }
            //[点情報]「クリア処理」
            S_Vert.Initialize();
            E_Vert.Initialize();

            Dispose();
        }

        //Tex2DListに描画依頼をかけるときのDraw命令一つ一つのデータ管理クラス
        public class DrawOrder : IDisposable
        {
            //描画先座標
            public int Posi_X;
            public int Posi_Y;
            //しようするバーテックスの番号
            public int UseVertNum;
            //アルファ値
            public int Alpha = 255;
            //テクスチャの色
            public int R = 255;
            public int G = 255;
            public int B = 255;

            //コンストラクタ
            public DrawOrder(int vert, int x, int y, int alpha)
            {
                // The four-argument form leaves R, G and B at 255.
                UseVertNum = vert;
                Posi_X = x;
                Posi_Y = y;
                Alpha = alpha;
            }

            //コンストラクタ
            public DrawOrder(int vert, int x, int y, int alpha, int r, int g, int b)
            {
                UseVertNum = vert;
                Posi_X = x;
                Posi_Y = y;
                Alpha = alpha;
                R = r;
                G = g;
                B = b;
            }

            //終了処理
            public void End()
            {
                Dispose();
            }

            ///廃棄処理
            public void Dispose()
            {
            }
        }

        //Tex2DListで使用されるテクスチャの、描画指定記録クラス
        public class TexPart : IDisposable
        {
            //切り取られたテクスチャの描画位置の座標
            private int Posi_X;
            private int Posi_Y;
            //true:このテクスチャを描画する（基本的にDrawをしていればtrue、未描画ならfalse）
            public bool IsDraw;

            //当テクスチャの切り取る位置として使う番号
            private int UseVertNum;

            //アルファ値
            private int Alpha = 255;

            //コンストラクタ
            public TexPart(Tex2DList tex2list)
            {
                //Drawをかけるテクスチャパートを登録
                tex2list.TexPartsList.Add(this);
            }

            //使用するVertの番号設定
            public void SetVertNum(int vertnum)
            {
                UseVertNum = vertnum;
            }

            //描画依頼をかける
            public void Draw(int x, int y, int alpha)
            {
                Posi_X = x;
                Posi_Y = y;
                Alpha = alpha;
                // IsDraw stays true until DrawForInternal consumes it, so repeated Draw calls
                // before then only overwrite the position and alpha.
                IsDraw = true;
            }

            //内部処理用の描画指示
            public void DrawForInternal()
            {
                if (!IsDraw) return;

                // Clearing the flag makes each Draw request count once; later calls return early
                // until Draw is called again.
                IsDraw = false;
            }

            //終了処理
            public void End()
            {
                Dispose();
            }

            //廃棄処理
            public void Dispose()
            {
            }
        }
    }
}
