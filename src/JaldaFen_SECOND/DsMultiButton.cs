/*
 * Draws a button from a two-slot DsMultiTex and reports its state from the mouse each time it is
 * drawn. The constructor loads vertex slot 0 with the normal texture coordinates and slot 1 with
 * the pressed ones. GetButtonStatusAndDraw then tests the cursor against the click rectangle at
 * the stored position, updates PrevStatus from the left mouse button, picks slot 0 or 1 and draws.
 * PrevStatus carries over between calls, so a CLICK is followed by one NORMAL call that still
 * shows slot 1. Position and alpha persist until SetPosition, a positioned overload or OnlyDraw(x,
 * y, alpha) changes them.
 */
using System;
using Microsoft.Xna.Framework;

namespace JaldaFen_SECOND {
    /// <summary>
    /// DsMultiTexで作ったTexを使ってボタンを生成し、押下の判定を行うクラスの宣言
    /// </summary>
    public class DsMultiButton : IDisposable {

        //使用する変数
        private int PoX_Start; //ボタン押下判定始点のx座標
        private int PoY_Start; //ボタン押下判定始点のY座標
        private int WidthForClick; //押下判定を行う場所の幅
        private int HeightForClick; //押下判定を行う場所の高さ
        private JaldaFen.DdButton.ButtonStatus PrevStatus; //前回のボタンステータス
        private int Alpha = 255; //透過率

        private DsMultiTex BaseTex; //基になるDsMultiTex
        private JaldaFen.Sound ClickSound; //ボタンを押した時になる音


        /// <summary>
        /// DsMultiTexで作ったTexを使ってボタンを生成し、押下の判定を行うクラスのコンストラクタ
        /// </summary>
        /// <param name="g_texnum">Texが入っているグラフィックオブジェクト</param>
        /// <param name="type">合成の方法</param>
        /// <param name="t1_width">短くなる予定/左の画像の幅</param>
        /// <param name="t1_height">短くなる予定/上の画像の高さ</param>
        /// <param name="t2_width">/右の画像の幅</param>
        /// <param name="t2_height">/下の画像の高さ</param>
        /// <param name="button_width">表示したい画像の幅</param>
        /// <param name="button_height">表示したい画像の高さ</param>
        /// <param name="sound">押した時になる音</param>
        /// <param name="normal_tu">t1_widthの原点からTEXの2/MultiTexTypeを見て決めてください</param>
        /// <param name="normal_tv">t1_heightの原点からTEXの2/MultiTexTypeを見て決めてください</param>
        /// <param name="on_tu">ボタンが押された時に表示するテクスチャのtu座標</param>
        /// <param name="on_tv">ボタンが押された時に表示するテクスチャのtv座標</param>
        public DsMultiButton(int g_texnum, DS_MULTITEX_TYPE type, int t1_width, int t1_height, int t2_width, int t2_height, int button_width, int button_height,JaldaFen.Sound sound, int normal_tu, int normal_tv, int on_tu, int on_tv) {
            // numvert 2 gives the texture two vertex slots: 0 for the normal look and 1 for the
            // pressed look. The position stays (0,0) until SetPosition or a positioned overload
            // runs.
            BaseTex = new DsMultiTex(g_texnum, 2, type, t1_width, t1_height, t2_width, t2_height);
            BaseTex.SetTexUV(0,normal_tu, normal_tv); //ノーマル時のUV座標
            BaseTex.SetTexUV(1, on_tu, on_tv); //押下時のUV座標

            WidthForClick = button_width;
            HeightForClick = button_height;

            ClickSound = sound;
        }


        /// <summary>
        /// 押されたタイプの判定を返す
        /// </summary>
        /// <returns></returns>
        public JaldaFen.DdButton.ButtonStatus GetButtonStatusAndDraw() {
            Point curpo = JaldaFen.GV.P_Input.GetCurPoint();
            bool isclick_last_drawing = false;

            // The test is inclusive on all four edges, so a start of 100 with width 50 accepts
            // cursor x from 100 through 150.
            if (curpo.X >= PoX_Start && PoX_Start + WidthForClick >= curpo.X &&
                curpo.Y >= PoY_Start && PoY_Start + HeightForClick >= curpo.Y) {
                // While the game window is inactive, the state is forced to NORMAL without reading
                // the mouse.
                if(!JaldaFen.GV.G_Main.IsActive) {
                    PrevStatus = JaldaFen.DdButton.ButtonStatus.NORMAL;
                }
                else if (PrevStatus == JaldaFen.DdButton.ButtonStatus.CLICK) {
                    // After a CLICK, the next call inside the area returns NORMAL without reading
                    // the mouse but keeps slot 1 drawn. A CLICK result therefore never repeats on
                    // two consecutive calls.
                    PrevStatus = JaldaFen.DdButton.ButtonStatus.NORMAL;
                    isclick_last_drawing = true;
                }
                else {
                    // BUTTONSTATUS.ON maps to DOWN and BUTTONSTATUS.LEFT maps to CLICK, and that
                    // CLICK is returned this call.
                    switch (JaldaFen.GV.P_Input.GetButtonData(JaldaFen.BUTTONDATA.MOUSELEFT)) {
                        case JaldaFen.BUTTONSTATUS.ON:
                            PrevStatus = JaldaFen.DdButton.ButtonStatus.DOWN;
                            break;
                        case JaldaFen.BUTTONSTATUS.LEFT:
                            PrevStatus = JaldaFen.DdButton.ButtonStatus.CLICK;
                            break;
                        default:
                            // Any other mouse state, such as the cursor resting over the button,
                            // maps to ON.
                            PrevStatus = JaldaFen.DdButton.ButtonStatus.ON;
                            break;
                    }
                }
            }
            else {
                // Leaving the area also drops a pending CLICK, so the carry-over frame is skipped.
                PrevStatus = JaldaFen.DdButton.ButtonStatus.NORMAL;
            }

            // ON, DOWN and CLICK all draw slot 1, so hovering looks the same as pressing. NORMAL
            // draws slot 0 except on the call right after a CLICK.
            switch (PrevStatus) {

                case JaldaFen.DdButton.ButtonStatus.ON:
                    BaseTex.ChangeUseVertexNum(1);
                    break;

                case JaldaFen.DdButton.ButtonStatus.DOWN:
                    BaseTex.ChangeUseVertexNum(1);
                    break;

                case JaldaFen.DdButton.ButtonStatus.CLICK:
                    BaseTex.ChangeUseVertexNum(1);
                    break;

                case JaldaFen.DdButton.ButtonStatus.NORMAL:
                    if (isclick_last_drawing) {
                        BaseTex.ChangeUseVertexNum(1);
                    }
                    else {
                        BaseTex.ChangeUseVertexNum(0);
                    }
                    break;

                default:
                    BaseTex.ChangeUseVertexNum(0);
                    break;

            }

            // The button is drawn at its stored top-left with the stored Alpha, and then the state
            // chosen above is returned.
            BaseTex.Draw(PoX_Start, PoY_Start, Alpha);
            return PrevStatus;
        }


        /// <summary>
        /// 座標地指定だけ行う関数
        /// </summary>
        public void SetPosition(int x,int y) {
            // Only the stored position changes; nothing is drawn and PrevStatus is untouched.
            PoX_Start = x;
            PoY_Start = y;
        }

        /// <summary>
        /// 描画する範囲を示す座標を指定してそれに対して判定した結果を返す関数
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="alpha"></param>
        /// <returns></returns>
        public JaldaFen.DdButton.ButtonStatus GetButtonStatusAndDraw(int x, int y,int alpha) {
            SetPosition(x, y);
            Alpha = alpha;
            return GetButtonStatusAndDraw();
        }

        /// <summary>
        /// 描画する範囲を示す座標を指定してそれに対して判定した結果を返す関数
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="alpha"></param>
        /// <returns></returns>
        public JaldaFen.DdButton.ButtonStatus GetButtonStatusAndDraw(int x, int y, float alpha) {
            SetPosition(x, y);
            // The float alpha is truncated toward zero, so 127.9 becomes 127.
            Alpha = (int)alpha;
            return GetButtonStatusAndDraw();
        }

        /// <summary>
        /// ノーマルステータスの時にのみ色を変える関数なので以下の注意必須
        /// ボタン自身が「通常の状態」の時にのみ呼ぶようにしておいてほしい。
        /// </summary>
        public void OnlyDraw() {
            // This always draws slot 0 and reads no input, so PrevStatus keeps whatever the last
            // status call left.
            BaseTex.ChangeUseVertexNum(0);
            BaseTex.Draw(PoX_Start, PoY_Start, Alpha);
        }

        public void OnlyDraw(int x,int y,int alpha) {
            // These values are stored and reused by later GetButtonStatusAndDraw() and OnlyDraw()
            // calls.
            PoX_Start = x;
            PoY_Start = y;
            Alpha = alpha;
            OnlyDraw();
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
