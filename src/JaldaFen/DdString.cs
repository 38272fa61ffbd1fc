/*
 * Splits a line into tokens after turning spaces, tabs, commas, semicolons, double quotes and
 * parentheses into '@' separators. Runs of separators collapse to one, leading and trailing
 * separators are dropped, and everything from "//" on is removed before the final split.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldaFen
{
    //文字列そのものを操作するクラス
    public class DdString
    {
        //文字列を@で区切って文字列配列にして返す
        static public string[] DivideString(string data)
        {
            char[] data_array = data.ToCharArray();
            for (int i = 0; i < data_array.Length; i++)
            {
                switch (data_array[i])
                {
                    case ' ':
                        data_array[i] = '@';
                        break;
                    case ';':
                        data_array[i] = '@';
                        break;
                    case ',':
                        data_array[i] = '@';
                        break;
                    case '@':
                        data_array[i] = '@';
                        break;
                    case '\t':
                        data_array[i] = '@';
                        break;
                    case '\"':
                        data_array[i] = '@';
                        break;
                    case '(':
                        data_array[i] = '@';
                        break;
                    case ')':
                        data_array[i] = '@';
                        break;
                    default:
                        break;
                }
            }
            //文字のリストに変換する
            List<char> data_list = new List<char>();
            // A List lets characters be removed in place while the loop index is adjusted to
            // match.
            data_list.AddRange(data_array);
            //切り分ける
            //「@」が二つ、もしくは「//」ならデータ削除
            for (int i = 0; i < data_list.Count - 1; i++)
            {
                //データの先頭が「@」なら削除する
                if ((i == 0) && (data_list[i] == '@'))
                {
                    data_list.RemoveAt(i);
                    // Stepping back to -1 lets the loop re-examine the new first character, so any
                    // number of leading separators is removed.
                    i--;
                }
                //「@」が二つ連続してならば
                else if ((data_list[i] == '@') && (data_list[i + 1] == '@'))
                {
                    data_list.RemoveAt(i + 1);
                    i--;
                }
                //「/」が二つ連続ならば
                else if ((data_list[i] == '/') && (data_list[i + 1] == '/'))
                {
                    int cnt = data_list.Count - i;
                    for (int k = 0; k < cnt; k++)
                    {
                        // Removing at the same index each time deletes the "//" and every
                        // character after it.
                        data_list.RemoveAt(i);  //更新されるので
                    }
                }
            }
            //最後尾文字が「@」なら消去
            if ((data_list.Count > 0) && (data_list[data_list.Count - 1] == '@'))
            {
                data_list.RemoveAt(data_list.Count - 1);
            }
            data_array = data_list.ToArray();
            //文字列の再編成
            data = new string(data_array);

            // Example: "a, b(c) //x" becomes "a@@b@c@@//x", then "a@b@c@", then "a@b@c", giving
            // {"a", "b", "c"}. Input made only of separators ends as an empty string, so a single
            // empty element is returned.
            return data.Split('@');
        }

    }
}
