/*
 * Binds a text's position, colour, alpha, line length and line height to a DdOrgFont and draws
 * through that font. SetMessage turns a string into glyph indices through the font's MojiData and
 * caches them. Every Draw overload ends in DdOrgFont.Draw with those cached indices, so SetMessage
 * or a string overload must run before the parameterless Draw. Overloads that take a position,
 * alpha or message store it in the fields, so later calls keep using it.
 */
using System;
using Microsoft.Xna.Framework;
namespace JaldaFen
{
    //■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■
    //テキストを描画
    public class DdOrgTextDraw : IDisposable
    {
        DdOrgFont BaseFont;//元になるフォント

        public int X;
        public int Y;
        private char[] CharSet;
        private int[] CharNum;
        private int MojiNum_OneLine;//１行に何文字で改行するか指定
        private Color Col = Color.White;
        private float Alpha = 255;
        public string Message = "";
        /// <summary>
        /// -1 makes the font use its default line height.
        /// </summary>
        int MojiHight = -1;
        //フォントと色のみ指定
        public DdOrgTextDraw(DdOrgFont font, int x, int y, Color col, int mojinum_oneline)
        {
            BaseFont = font;
            X = x;
            Y = y;
            Col = col;
            MojiNum_OneLine = mojinum_oneline;
            MojiHight = -1;
        }
        //フォントと色のみ指定
        public DdOrgTextDraw(DdOrgFont font, int x, int y, Color col, int mojinum_oneline, int hight)
        {
            BaseFont = font;
            X = x;
            Y = y;
            Col = col;
            MojiNum_OneLine = mojinum_oneline;
            MojiHight = -1;
            MojiHight = hight;
        }

        public void SetMessage(string mes)
        {
            Message = mes;
            CharSet = Message.ToCharArray();
            // Until this runs, CharNum is null, and Draw throws NullReferenceException when the
            // font reads charnum.Length.
            CharNum = BaseFont.MojiData.GetCharNum(CharSet);
        }

        public void SetAlpha(float alpha)
        {
            Alpha = alpha;
        }

        public void Draw()
        {
            // Alpha is truncated to int, so 127.9 becomes 127.
            BaseFont.Draw(CharNum, X, Y, MojiNum_OneLine, MojiHight, Col, (int)Alpha);
        }
        public void DrawCenter(string mes, int center_x, int center_y, int alpha)
        {
            // Size comes from the raw string length at the two-byte width; for example, a width of
            // 54 around center_x 100 gives X = 73.
            int haba = BaseFont.GetTextHaba(mes, MojiNum_OneLine);
            int taka = BaseFont.GetTextTakasa(mes, MojiNum_OneLine);
            SetMessage(mes);
            X = center_x - haba / 2;
            Y = center_y - taka / 2;
            Alpha = alpha;
            Draw();
        }

        public void Draw(int x,int y)
        {
            X = x;
            Y = y;
            Draw();
        }

        public void Draw(string mes, int x, int y)
        {
            SetMessage(mes);
            X = x;
            Y = y;
            Draw();
        }

        public void Draw(string mes, int x, int y, float alpha)
        {
            SetMessage(mes);
            X = x;
            Y = y;
            Alpha = alpha;
            Draw();
        }






        public void End()
        {
            Dispose();
        }

        public void Dispose()
        {

        }
    }
}
