/*
 * Stores time/value pairs kept in ascending time order and returns a piecewise-linear value for
 * any time. SetKey puts each pair at its ordered index in two parallel lists, overwriting the
 * value when that exact time already exists. GetData clamps to the first or last value outside the
 * recorded span and interpolates between the neighbouring keys inside it. At least one key must be
 * set before GetData is called.
 */
using System;
using System.Collections.Generic;

namespace JaldaFen {
    /// <summary>
    /// 時間と値を格納するクラス
    /// </summary>
    public class DdKey : IDisposable {

        //使用する変数
        private List<float> Key_Time; //時間
        /// <summary>
        /// Key_Value[i] belongs to Key_Time[i], so every insertion and clear touches both lists
        /// together.
        /// </summary>
        private List<float> Key_Value; //値

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DdKey() {
            Key_Time = new List<float>();
            Key_Value = new List<float>();
        }

        /// <summary>
        /// 時間と値を設定する関数
        /// </summary>
        /// <param name="time"></param>
        /// <param name="value"></param>
        public void SetKey(float time,float value) {

            //初めての設定の場合
            if(Key_Time.Count == 0) {
                Key_Time.Add(time);
                Key_Value.Add(value);
                return;
            }

            //時間が一致しなければListにインサートします。
            for(int i = 0; i < Key_Time.Count; i++) {
                //入れた数より大きいなら
                if(time < Key_Time[i]) {
                    // A new key goes before the first later time, so times [1,3] plus time 2
                    // become [1,2,3].
                    Key_Time.Insert(i,time);
                    Key_Value.Insert(i,value);
                    return;
                }
                else if(time == Key_Time[i]) {
                    // A time exactly equal to an existing float replaces that key's value and adds
                    // no entry.
                    Key_Value[i] = value;
                    return;
                }
            }

            //小さいなら最後に追加
            Key_Time.Add(time);
            Key_Value.Add(value);
            return;
        }

        /// <summary>
        /// 時間を与えると、予め記録しておいた時間と値のリストを補完して返します。
        /// </summary>
        /// <param name="time">記録したい値　0以上を想定</param>
        /// <returns></returns>
        public float GetData(float time) {

            //1つしか記録されていない場合。(そもそも補完できない。)
            if (Key_Time.Count == 1) {
                // A single key returns its value for any time. With no keys, the next lookup uses
                // index -1 and throws ArgumentOutOfRangeException.
                return Key_Value[0];
            }

            /* 例外処理 */
            //リストに入っている最後の時間が時間を超えてる場合
            if (Key_Time[Key_Time.Count-1] <= time) {
                return Key_Value[Key_Time.Count - 1];
            }

            //リストに入っている最初の時間が時間を下回ってる場合
            if (Key_Time[0] >= time) {
                // After both clamps, time lies strictly between the first and last keys, so the
                // first later key is at i ≥ 1 and i-1 is valid. For example, keys (0,10) and
                // (2,30) at time 1 give rate 0.5, and 10 + 20 × 0.5 = 20.
                return Key_Value[0];
            }

            //リストを順番に見ていき、時間がどのペアの時間に属するか、その属するペアの間の値を線型補完して返す。
            for(int i = 0; i < Key_Time.Count; i++) {

                //入れた数より大きいなら
                if(Key_Time[i] > time) {
                    //時間と値の比より、入れた時間に対しての記録したい値を補完する。
                    float rate = (time - Key_Time[i-1]) / (Key_Time[i] - Key_Time[i-1]);

                    //補完された結果を返す。
                    return Key_Value[i - 1] + ((Key_Value[i]) - Key_Value[i - 1]) * rate;
                }
            }

            //Unreachable
            return -1;
        }

        public void Dispose() {
            return;
        }

        public void End() {
            // Both lists are emptied together, and then Dispose returns without further work.
            Key_Time.Clear();
            Key_Value.Clear();
            Dispose();
        }
    }
}
