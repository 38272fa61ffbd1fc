/*
 * Buffers text lines in memory and writes them only when End is called. End creates or overwrites
 * a file under GV.DataPath with Shift_JIS encoding, one entry per line. Nothing reaches the disk
 * if End is never called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace JaldaFen
{
    //テキストデータを書き込むクラス
    public class DdSW : IDisposable
    {
        //StreamWriter
        private StreamWriter SW;

        //書き込む予定のデータ
        List<string> SaveData;

        //書き込む場所
        private string SaveDataPath = "";

        //コンストラクタ
        public DdSW(string path)
        {
            //書き込むデータの設定
            SaveDataPath = GV.DataPath + path;

            //データを格納するリスト作成
            SaveData = new List<string>();

        }

        //書き込み文字をセットする
        //渡された文字データを書き込む
        public void Write(string data)
        {
            SaveData.Add(data);
        }

        //書き込み文字をセットする
        //渡された整数のデータをテキストデータに書き込む
        public void Write(int data)
        {
            SaveData.Add(data.ToString());
        }
        //書き込み文字をセットする
        //渡された小数点を含む数字データをテキストデータに書き込む
        public void Write(float data)
        {
            // float.ToString follows the current culture, so the decimal separator can differ
            // between machines.
            SaveData.Add(data.ToString());
        }

        //廃棄処理
        public void Dispose()
        {
        }

        //終了処理
        public void End()
        {
            //データの保存指示があったのでデータを保存させる
            //新規か上書き保存として登録
            SW = new StreamWriter(SaveDataPath, false, Encoding.GetEncoding("shift_jis"));

            //データをすべてテキストに反映
            for (int i = 0; i < SaveData.Count; i++)
            {
                SW.WriteLine(SaveData[i]);
            }

            //作成したStreamWriterを閉じる
            SW.Close();
            SW.Dispose();
            // The buffer is emptied after writing, so a second End would overwrite the file with
            // no lines.
            SaveData.Clear();
            Dispose();
        }
    }
}
