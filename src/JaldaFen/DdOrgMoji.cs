/*
 * Turns text into bitmap-font cell numbers: carriage returns are dropped, newlines give -1, and
 * each other character is encoded to Shift-JIS and mapped from one byte to 10000 plus a cell, or
 * from two bytes to a JIS row-and-cell index. SetMojiHaba_One reuses these numbers for single-byte
 * widths.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace JaldaFen
{
    //■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■
    //文字コードからフォント画像の番号への変換
    //-1：改行、10000以上：1バイト文字（10000を引いた値がセル番号）、それ以外：2バイト文字の通し番号
    public class DdOrgMoji
    {
        //2バイト文字は JIS の区・点の順で並べる（1区から60区まで、1区94文字で56×51の画像2枚に収まる）
        const int MAX_KU = 60;
        //画像にない文字は「〓」（2区14点）で描く
        const int GETA = 94 + 13;

        Encoding SJis = Encoding.GetEncoding("shift_jis");

        public int[] GetCharNum(char[] chars)
        {
            List<int> num = new List<int>();
            for (int i = 0; i < chars.Length; i++)
            {
                //改行は\r\nなので\rは読み飛ばす
                if (chars[i] == '\r')
                    continue;
                if (chars[i] == '\n')
                {
                    num.Add(-1);
                    continue;
                }
                num.Add(GetOneNum(chars[i]));
            }
            return num.ToArray();
        }

        int GetOneNum(char c)
        {
            byte[] b = SJis.GetBytes(new char[] { c });
            if (b.Length == 1)
            {
                //1バイト文字：ASCII(0x20～0x7E)を0～94、半角カナ(0xA1～0xDF)を97～159に並べる
                if (b[0] >= 0x20 && b[0] < 0x80)
                    return 10000 + b[0] - 0x20;
                if (b[0] >= 0xA1 && b[0] <= 0xDF)
                    return 10000 + b[0] - 0x40;
                return 10000;
            }
            //Shift-JISの2バイトから区・点を求める
            int s1 = b[0], s2 = b[1];
            // Each lead byte covers two rows: 0x81 gives row 1 or 2, and a trail byte of 0x9F or
            // more selects the even one.
            int ku = (s1 <= 0x9F ? s1 - 0x81 : s1 - 0xC1) * 2 + 1;
            int ten;
            if (s2 >= 0x9F)
            {
                ku++;
                ten = s2 - 0x9E;
            }
            else
            {
                // Odd rows skip 0x7F: trail 0x40 is cell 1, 0x80 is cell 64, so 0x81 0x40 gives
                // index 0.
                ten = s2 - 0x3F - (s2 >= 0x80 ? 1 : 0);
            }
            if (ku < 1 || ku > MAX_KU)
                return GETA;
            return (ku - 1) * 94 + (ten - 1);
        }

        //指定の1バイト文字の幅補正値をsizeにする
        public void SetMojiHaba_One(ref int[] list, char[] chars, int size)
        {
            int[] num = GetCharNum(chars);
            for (int i = 0; i < num.Length; i++)
            {
                // Newlines, double-byte numbers and cells past the end of list are skipped.
                if (num[i] >= 10000 && num[i] - 10000 < list.Length)
                    list[num[i] - 10000] = size;
            }
        }
    }
}
