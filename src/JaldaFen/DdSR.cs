/*
 * Loads a whole text file into a list of lines at construction, then serves them through a line
 * cursor. Lines come from a file under GV.DataPath decoded as Shift_JIS. When GV.ContentUseType is
 * ALL and the extension is cbd, efd or csv, they come instead from the content pipeline as one
 * string. Lines that start with a comment can be dropped. The Read methods move CurLineNum by a
 * relative step before reading, the typed readers build on ReadString, and GetMatrixData and IsEnd
 * use the same line list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace JaldaFen
{
    //テキストデータを読み込むクラス
    public class DdSR : IDisposable
    {
        //テキストデータリーダー
        private StreamReader SR;

        //すべてのデータを把握する
        private List<string> AllData;

        //区切られた文字列の1行分
        public string[] SplitData;
        //区切りとして扱う文字
        private char Kugiri = ',';

        //読み込んだ文字
        public string ReadData = "";

        //現在の行
        public int CurLineNum = -1;

        //コンストラクタ
        public DdSR(string path, bool is_tab, bool isskip_comment)
        {
            //1行分データ
            string data = null;
            //格納用
            List<string> inputdata = new List<string>();

            //現在の行を初期化
            CurLineNum = -1;
            if (is_tab)
            {
                Kugiri = '\t';
            }

            //content利用フラグ
            bool is_use_content = false;
            //データが既知の拡張子ならば、Contentのデータから読み込む
            string[] split_data = path.Split('.');
            if (GV.ContentUseType == GV.CONTENT_USE_TYPE.ALL)
            {
                // Only the text after the last dot is tested, while the asset name is the text
                // before the first dot, so "data/stage.csv" loads the content asset "data/stage".
                if ((split_data[split_data.Length - 1] == "cbd") || (split_data[split_data.Length - 1] == "efd") || (split_data[split_data.Length - 1] == "csv"))
                {
                    is_use_content = true;
                }
            }

            //使用するテキストリーダーを選定する
            if (!is_use_content)
            {
                //データパスを結合する
                path = GV.DataPath + path;
                //通常のテキストデータを読み込む
                SR = new StreamReader(path, Encoding.GetEncoding("shift_jis"));
            }
            //コンテンツから読み込む
            else
            {
                // If the load fails, the message is shown and the load's own exception goes on to
                // the caller.
                try
                {
                    // The loaded string is later cut only at CRLF pairs, using '$' as a marker. A
                    // lone LF therefore stays inside a line, and any '$' already in the text also
                    // ends a line.
                    data = GV.G_Main.Content.Load<string>(split_data[0]);
                }
                catch
                {
                    MsgBox.Show("Contentからのテキストデータがありません：" + split_data[0]);
                    throw;
                }
            }

            //テキストデータを読み込む（格納用への格納）
            if (!is_use_content)
            {
                // The file is read to the end here and closed only after the filtering loop below.
                while (SR.EndOfStream == false)
                {
                    data = SR.ReadLine();
                    inputdata.Add(data);
                }
            }
            //Contentにある場合
            else
            {
                //改行を区切り文字に置換
                data = data.Replace("\r\n", "$");
                //格納
                inputdata = new List<string>(data.Split('$'));
                //もう使用しないので削除
                data = null;
            }
            AllData = new List<string>();

            //数値の把握
            int num = -1;
            while (true)
            {
                num++;
                if (num == inputdata.Count) break;
                data = inputdata[num];
                //スキップ命令なら
                if (isskip_comment)
                {
                    // A line is dropped only when "//" follows nothing but spaces and tabs. "  //
                    // note" is skipped, while "a // note", an empty line and a whitespace-only
                    // line are kept.
                    char[] data_char = data.ToCharArray();
                    bool is_skip = false;
                    for (int i = 0; i < data_char.Length - 1; i++)
                    {
                        if ((data_char[i] == '/') && (data_char[i + 1] == '/'))
                        {
                            is_skip = true;
                            break;
                        }
                        //スペース以外の文字が入っている場合
                        else if ((data_char[i] != ' ') && (data_char[i]  != '\t'))
                        {
                            break;
                        }
                    }
                    if (!is_skip)
                    {
                        AllData.Add(data);
                    }
                }
                //普通に登録
                else
                {
                    AllData.Add(data);
                }
            }

            //一応filestreamを閉じておく
            if (!is_use_content)
            {
                // Only the disk branch opened a reader; the content branch has nothing to close.
                SR.Close();
                SR.Dispose();
            }
        }

        //列１～の指定上下左右文字列取得
        public string[,] GetMatrixData(int startlow, int startcolumn, bool delete_lastlow, bool delete_lastcolumn)
        {
            string[,] output = null;

            //初期行
            int lowsize = AllData.Count - startlow;
            if (delete_lastlow) lowsize--;

            //初期列
            string[] data = AllData[0].Split(Kugiri);
            // The column count comes from row 0; a shorter later row leaves its missing cells
            // null.
            int columnsize = data.Length - startcolumn;
            if (delete_lastcolumn) columnsize--;

            //確保
            output = new string[columnsize, lowsize];
            //代入
            for (int y = 0; y < lowsize; y++)
            {
                data = AllData[y + startlow].Split(Kugiri);
                for (int x = 0; x < columnsize && x + startcolumn < data.Length; x++)
                {
                    output[x, y] = data[x + startcolumn];
                }
            }
            return output;
        }

        //指定された行での文字列をまとめて読み込み
        //Kugiri文字で区切られる
        //movedegreeで現在地を移動させることが出来る（0：現在地、＋１：次の行、－１：前の行）
        public string[] ReadStringSet(int  movedegree)
        {
            CurLineNum += movedegree;
            if (CurLineNum < 0)
            {
                MsgBox.Show("文字列番号が0未満です：DdSR:Read()");
                return null;
            }
            if (CurLineNum >= AllData.Count)
            {
                MsgBox.Show("文字列番号が最大データ数を超えています：DdSR:Read()");
                return null;
            }
            // Splitting an empty line gives a one-element array holding an empty string.
            return AllData[CurLineNum].Split(Kugiri);
        }

        //指定された行での文字列を読み込み
        //movedegreeで現在地を移動させることが出来る（0：現在地、＋１：次の行、－１：前の行）
        public string ReadString(int movedegree = 1)
        {
            // The same cursor rules as ReadStringSet apply; the default step of +1 makes repeated
            // calls walk the file line by line.
            CurLineNum += movedegree;
            if (CurLineNum < 0)
            {
                MsgBox.Show("文字列番号が0未満です：DdSR:Read()");
                return null;
            }
            if (CurLineNum >= AllData.Count)
            {
                MsgBox.Show("文字列番号が最大データ数を超えています：DdSR:Read()");
                return null;
            }
            return AllData[CurLineNum];
        }

        //現在の行を読み込みながらInt型に変換する
        //movedegreeで現在地を移動させることが出来る（0：現在地、＋１：次の行、－１：前の行）
        public int ReadInt(int movedegree = 1)
        {
            int get_data = -1;
            // An out-of-range line comes back as null, which TryParse rejects, so that case also
            // ends in -1.
            if (int.TryParse(ReadString(movedegree), out get_data))
            {
                return get_data;
            }
            else
            {
                // Step 0 re-reads the line the failed read left the cursor on, without moving it
                // again.
                MsgBox.Show("Int型に変換できません：message=" + ReadString(0));
                return -1;
            }
        }

        //現在の行を読み込みながらFloat型に変換する
        //movedegreeで現在地を移動させることが出来る（0：現在地、＋１：次の行、－１：前の行）
        public float ReadFloat(int movedegree = 1)
        {
            float get_data = -1;
            if (float.TryParse(ReadString(movedegree), out get_data))
            {
                // The line is parsed a second time through ReadString(0), which reads the same
                // line without moving. Both parses follow the current culture's number format.
                return float.Parse(ReadString(0));
            }
            else
            {
                MsgBox.Show("Float型に変換できません：message=" + ReadString(0));
                return -1;
            }
        }

        //現在の行を読み込み、指定の文字列があるかチェックする
        //なかったら、エラーメッセージを表示する
        //movedegreeで現在地を移動させることが出来る（0：現在地、＋１：次の行、－１：前の行）
        public bool Check(int movedegree, string check_string)
        {
            // The whole line must equal check_string exactly, with no trimming.
            if (ReadString(movedegree) != check_string)
            {
                MsgBox.Show("所定のメッセージがありません。所定メッセージ：" + check_string
                    + "実際のメッセージ：" + ReadString(0));
                return false;
            }
            return true;
        }

        //行数数を返す
        public int GetDataNum()
        {
            return AllData.Count;
        }

        //これ以上行うデータがないならtrue
        public bool IsEnd()
        {
            // Example: with 3 lines and CurLineNum 2, the next ReadString(+1) would fail, so this
            // returns true. Before any read (CurLineNum -1) it is true only for an empty file.
            if (AllData.Count <= CurLineNum + 1) return true;
            return false;
        }

        //廃棄処理
        public void Dispose()
        {
        }

        //終了処理
        public void End()
        {
            // The reader was already closed in the constructor and Dispose is empty, so nothing
            // further is released.
            Dispose();
        }
    }
}
