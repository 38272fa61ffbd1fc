/*
 * Holds the game's table data and gives typed access to it. Init loads the data set from a folder
 * into G_Data.DataSet, then reads actiondata.csv into one SEIRYOKU_DATASET per faction row. The
 * Get and Set helpers read and write text cells of G_Data.DataSet by format, row, field and index,
 * parsing or formatting ints and floats. The Extend variants spread one logical index over
 * consecutive rows of 500 entries each. When debug is on, ShowEditor(true) must run before Init,
 * because Init and UpDateEditor push data into Editor.
 */
using System.Collections.Generic;
using JaldaFen;
using Dd_EDIT;

namespace GALRENEX
{
    public static class CL17D
    {
        /// <summary>
        /// 勢力のデータテーブル
        /// </summary>
        public static List<SEIRYOKU_DATASET> SDataSet;

        /// <summary>
        /// エディタへの参照
        /// </summary>
        public static GridEditorForm Editor;

        /// <summary>
        /// エディタを表示します
        /// </summary>
        /// <param name="isdebug"></param>
        public static void ShowEditor(bool isdebug)
        {
            // Without debug, Editor is left unset, so Init with isdebug true and UpDateEditor need
            // this call with true first.
            if (isdebug)
            {
                Editor = new GridEditorForm();
                Editor.Show();
            }
        }

        /// <summary>
        /// データを初期化
        /// </summary>
        /// <param name="data_path"></param>
        /// <param name="isdebug"></param>
        public static void Init(string data_path, bool isdebug)
        {
            //==データローダーの読み込み==
            G_Data.DataSet = new DdDataSet();
            G_Data.DataSet.Load(data_path);
            if (isdebug)
            {
                // Needs Editor from ShowEditor(true); the grid is filled after Load so that it
                // shows the freshly loaded data.
                Editor.SetDataFromGData();
                Editor.SetFileNameToTitle();
            }

            //アクションデータを初期化
            SDataSet = new List<SEIRYOKU_DATASET>();
            DdSR sr = new DdSR(data_path + "/actiondata.csv", false, true);
            sr.ReadString(1);
            // The faction count comes from the data set, not the CSV, so the CSV must hold at
            // least that many rows after the first read.
            int datanum = CL17D.GetDataNum(FORMAT.SEIRYOKU, 0);
            for (int i = 0; i < datanum; i++)
            {
                SEIRYOKU_DATASET data = new SEIRYOKU_DATASET();
                // Column layout: 0 is the faction name, 1 to 60 are thirty name/level pairs, and
                // 61 to 84 are eight name/level/ratio triples; pair j sits at 1+2j and 2+2j, so
                // j=29 uses 59 and 60.
                string[] strs = sr.ReadStringSet(1);

                if (strs[0] != CL17D.GetString(FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME, i))
                {
                    // A name mismatch only shows a message; the row is still stored at this index.
                    MsgBox.Show("勢力名が合いません");
                }

                for (int j = 0; j < 30; j++)
                {
                    // An empty name marks an empty slot, stored as "" with level -1; a non-empty
                    // name needs an integer level, or int.Parse throws.
                    if (strs[1 + j * 2] != "")
                    {
                        data.ActionName[j] = strs[1 + j * 2];
                        data.ActionLevel[j] = int.Parse(strs[2 + j * 2]);
                    }
                    else
                    {
                        data.ActionName[j] = "";
                        data.ActionLevel[j] = -1;
                    }
                }

                for (int j = 0; j < 8; j++)
                {
                    // Unit triple j sits at 61+3j to 63+3j, so j=7 uses 82, 83 and 84; an empty
                    // name gives -1 for both level and ratio.
                    if (strs[61 + j * 3] != "")
                    {
                        data.UnitName[j] = strs[61 + j * 3];
                        data.UnitLevel[j] = int.Parse(strs[62 + j * 3]);
                        data.UnitRatio[j] = int.Parse(strs[63 + j * 3]);
                    }
                    else
                    {
                        data.UnitName[j] = "";
                        data.UnitLevel[j] = -1;
                        data.UnitRatio[j] = -1;
                    }
                }
                SDataSet.Add(data);
            }
            sr.End();
        }


        /// <summary>
        /// データのIntを取得
        /// </summary>
        /// <param name="format">フォーマットの種類</param>
        /// <param name="lnum">行番号</param>
        /// <param name="fpart">欄</param>
        /// <param name="snum">行内での配列番号</param>
        /// <returns>int取得再</returns>
        public static int GetInt(FORMAT format, int lnum, object fpart, int snum)
        {
            // int.Parse throws when the cell text is not an integer.
            return int.Parse(G_Data.DataSet.GetData_S((int)format, lnum, (int)fpart, snum));
        }

        /// <summary>
        /// snumが拡張行なら正しく実行する
        /// </summary>
        /// <param name="format"></param>
        /// <param name="lnum"></param>
        /// <param name="fpart"></param>
        /// <param name="snum"></param>
        /// <returns></returns>
        public static int GetIntExtend(FORMAT format, int lnum, object fpart, int snum)
        {
            // Indexes below 500 read row lnum directly; larger ones move down snum/500 rows, so
            // snum 1234 reads row lnum+2 at index 234.
            if (snum < 500)
            {
                return GetInt(format, lnum, fpart, snum);
            }
            else
            {
                int add = snum / 500;
                int newlnum = snum % 500;
                return GetInt(format, lnum + add, fpart, newlnum);
            }
        }

        /// <summary>
        /// データのfloatを取得
        /// </summary>
        public static float GetFloat(FORMAT format, int lnum, object fpart, int snum)
        {
            return float.Parse(G_Data.DataSet.GetData_S((int)format, lnum, (int)fpart, snum));
        }

        /// <summary>
        /// データのstringを取得
        /// </summary>
        public static string GetString(FORMAT format, int lnum, object fpart, int snum)
        {
            return G_Data.DataSet.GetData_S((int)format, lnum, (int)fpart, snum);
        }

        /// <summary>
        /// データの要素数を取得
        /// </summary>
        public static int GetDataNum(FORMAT format, int lnum)
        {
            // Counts the entries of field 0 in the row, which Init and SearchData use as the row
            // length.
            return G_Data.DataSet.GetData_S_Num((int)format, lnum, 0);
        }

        /// <summary>
        /// データの拡張行での要素数を取得
        /// </summary>
        public static int GetDataNumExtend(FORMAT format, int lnum, int pagenum)
        {
            int datanum = 0;
            // Sums the counts of pagenum rows starting at lnum, so counts of 500 and 120 give 620;
            // a pagenum of 0 gives 0.
            for (int i = 0; i < pagenum; i++)
            {
                datanum += G_Data.DataSet.GetData_S_Num((int)format, lnum + i, 0);
            }
            return datanum;
        }

        /// <summary>
        /// データからsearch_textの文字列と一致するものを探し、その配列番号を出力する。
        /// </summary>
        /// <param name="format">パーチのフォーマット</param>
        /// <param name="lnum">行番号</param>
        /// <param name="part">検索する列</param>
        /// <param name="search_text">検索する文字列</param>
        /// <returns>一致する文字列の配列番号</returns>
        public static int SearchData(FORMAT format, int lnum , object part, string search_text)
        {
            // Returns the first matching index, or -1 when nothing matches or the row is empty.
            int out_number = -1;
            int data_num = G_Data.DataSet.GetData_S_Num((int)format, lnum, 0);
            for (int i = 0; i < data_num; i++)
            {
                if (G_Data.DataSet.GetData_S((int)format, lnum, (int)part, i) == search_text)
                {
                    out_number = i;
                    break;
                }
            }
            return out_number;
        }

        /// <summary>
        /// ポイントデータを更新する
        /// </summary>
        public static void SetInt(FORMAT format, int lnum, object fpart, int snum, int setnum)
        {
            // Stores the number as text, so GetInt can read it back.
            G_Data.DataSet.SetData_S((int)format, lnum, (int)fpart, snum, setnum.ToString());
        }

        /// <summary>
        /// ポイントデータを更新する（拡張対応）
        /// </summary>
        public static void SetIntExtend(FORMAT format, int lnum, object fpart, int snum, int setnum)
        {
            // Always splits, even below 500, where add is 0 and the index is unchanged; snum 730
            // writes row lnum+1 at index 230.
            int add = snum / 500;
            int newlnum = snum % 500;
            SetInt(format, lnum + add, fpart, newlnum, setnum);
        }

        public static void UpDateEditor()
        {
            // Needs Editor from ShowEditor(true).
            Editor.SetDataFromGData();
        }

        /// <summary>
        /// 勢力ゲームデータ
        /// </summary>
        public class SEIRYOKU_DATASET
        {
            /// <summary>
            /// アクション名
            /// </summary>
            public string[] ActionName;
            public int[] ActionLevel;
            //24
            /// <summary>
            /// 部隊名
            /// </summary>
            public string[] UnitName;
            public int[] UnitLevel;
            public int[] UnitRatio;

            /// <summary>
            /// Every slot starts as "" with level and ratio -1, the same empty marks that Init
            /// writes for blank CSV cells.
            /// </summary>
            public SEIRYOKU_DATASET()
            {
                ActionName = new string[30];
                ActionLevel = new int[30];
                for (int i = 0; i < ActionName.Length; i++)
                {
                    ActionName[i] = "";
                    ActionLevel[i] = -1;
                }
                UnitName = new string[8];
                UnitLevel = new int[8];
                UnitRatio = new int[8]; 
                for (int i = 0; i < UnitName.Length; i++)
                {
                    UnitName[i] = "";
                    UnitLevel[i] = -1;
                    UnitRatio[i] = -1;
                }
            }
        }
    }
}
