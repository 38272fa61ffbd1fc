/*
 * Animates one float along a keyframe track. SetData copies per-frame durations and values. Each
 * Calc call advances time by GV.P_Timer's delta and linearly blends the current frame's value
 * toward the next frame's value; the last frame blends back toward frame 0. Each call moves on by
 * at most one frame and carries the leftover time into the new frame. SetRepeatNum decides whether
 * the track loops forever, loops a set number of times or stops, and GetValue reads the result.
 */
namespace JaldaFen
{
    //綺麗に描画したいクラス
    //身分的には透明度クラス（小数点まで管理する）
    public class DdFloat
    {
        //データ値
        //基本的には0.0～1.0
        private float Value;

        //計算時間
        float CurrentTime;

        //現在の何フレーム目か
        int CurrentFrameNum;

        //繰り返し再生を何回までしたか
        int CurrentRepeatFrameNum;

        //フレーム時間（フレーム間）
        private float[] FrameTime;

        //設定された値そのもの
        private float[] FrameValue;

        //フレームの種類数
        private int NumFrameCount;

        //停止しているかどうか
        private bool IsStop;

        //フレーム再生の繰り返し回数（-1：無限ループ、0＞限定のループ）
        private int NumRepeat = -1;

        //コンストラクタ
        public DdFloat()
        {
            FrameTime = new float[0];
            FrameValue = new float[0];
        }

        //フレーム時間データを登録
        public void SetData(float[] frametime,float[] value)
        {
            // The track length comes from frametime alone, so value must hold at least as many
            // entries. Calc needs at least one frame here, because it indexes
            // FrameTime[CurrentFrameNum] with no length check.
            NumFrameCount = frametime.Length;
            FrameTime = new float[NumFrameCount];
            FrameValue = new float[NumFrameCount];
            for (int i = 0; i < NumFrameCount; i++)
            {
                FrameTime[i] = frametime[i];
                FrameValue[i] = value[i];
            }
        }

        //繰り返し回数（-1：無限ループ、0＞限定のループ）
        public void SetRepeatNum(int num)
        {
            // -1 loops forever, 0 plays the track once and stops, and a positive n plays it n + 1
            // times in all.
            NumRepeat = num;
        }

        //描画用
        public float GetValue()
        {
            return Value;
        }

        //値を指定して、クラス規定の計算処理を行わないようにしてしまう
        public void SetValue(float value)
        {
            // Calc assigns Value on every call, so a value set here holds only until the next
            // Calc.
            Value = value;
        }

        //計算
        public void Calc()
        {
            //動きを止めていないなら
            if (!IsStop)
            {
                //時間を進める
                CurrentTime += (float)GV.P_Timer.GetDeltaTime(true);
            }
            //時間を足して、変化させたい時間よりも大きくなったら
            if (CurrentTime >= FrameTime[CurrentFrameNum])
            {
                //変化させた後の余りの時間も残す
                CurrentTime -= FrameTime[CurrentFrameNum];

                //次の変化に移る
                CurrentFrameNum++;

                //データ不足のときは
                if (CurrentFrameNum >= NumFrameCount)
                {
                    //ループなら最初から、再生しつくしたら止める
                    if ((NumRepeat == 0) || ((CurrentRepeatFrameNum == NumRepeat) && (NumRepeat != 0)))
                    {
                        // Stops at the end of the last frame, where its blend has reached frame 0.
                        IsStop = true;
                        // With NumRepeat 2, the counter goes 0 to 1 to 2 at the first two ends and
                        // the third end stops, so the track plays three times. With -1 the counter
                        // stays 0 and never matches. Once stopped, later calls land here again,
                        // which keeps the blend ratio at exactly 1.
                        CurrentFrameNum = NumFrameCount - 1;
                        CurrentTime = FrameTime[CurrentFrameNum];
                    }
                    //何回のループの指定があるなら
                    else
                    {
                        //繰り返す上限が-1(無限ループ）ではないなら、繰り返し回数をたす
                        if (NumRepeat != -1) CurrentRepeatFrameNum++;

                        //最初のフレームを表示する
                        CurrentFrameNum = 0;
                    }
                }
            }

            //割合計算
            float ratio = CurrentTime / FrameTime[CurrentFrameNum];

            //最終フレームじゃないなら、最初フレームに戻さずに補完
            if (CurrentFrameNum != NumFrameCount - 1)
            {
                // Example: with FrameTime {1, 1}, FrameValue {0, 1} and CurrentTime 0.25 in frame
                // 0, the ratio is 0.25 and Value is 0 × 0.75 + 1 × 0.25 = 0.25.
                Value = (FrameValue[CurrentFrameNum] * (1 - ratio))
                      + (FrameValue[CurrentFrameNum + 1] * ratio);
            }
            //最終フレームにいるなら、最初のフレームに戻して補完
            else
            {
                // With the same data, frame 1 at ratio 0.5 gives 1 × 0.5 + 0 × 0.5 = 0.5, easing
                // back toward the start value before a loop restarts.
                Value = (FrameValue[CurrentFrameNum] * (1 - ratio))
                      + (FrameValue[0] * ratio);
            }
        }
    }
}
