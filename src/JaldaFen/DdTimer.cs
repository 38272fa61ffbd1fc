/*
 * Moves a value back and forth between MinNum and MaxNum at Speed times the frame delta, reversing
 * direction at each bound. Calc advances the value and returns it; GetData only reads it.
 */
namespace JaldaFen
{
    public class DdTimer
    {
        //動いている向き
        private bool Flag;

        //データ量
        private float Data;

        //対象の父数量
        private float MaxNum;
        private float MinNum;

        //動く速度の倍率
        private int Speed;

        //コンストラクタ(初期値、最大値、最小値、速度の倍率）
        public DdTimer(float initnum, float maxnum, float minnum, int speed)
        {
            Data = initnum;
            MaxNum = maxnum;
            MinNum = minnum;
            Speed = speed;
        }

        //計算指示
        public float Calc()
        {
            // Flag starts false, so the first calls count down. Example: from 0.5 with Speed 2 and
            // a 0.1 delta, one call gives 0.3. A value that crosses a bound is clamped to it
            // before the direction flips.
            if (Flag)
            {
                //動く値を増やす
                Data += (float)GV.P_Timer.GetDeltaTime(true) * Speed;
                //最大加算数以上に到達したら、減算モードへ切り替え
                if (Data >= MaxNum)
                {
                    Data = MaxNum;
                    Flag = false;
                }
            }
            else
            {
                //動く値を減らす
                Data -= (float)GV.P_Timer.GetDeltaTime(true) * Speed;
                //最少減算数以上に到達したら、加算モードへ切り替え
                if (Data <= MinNum)
                {
                    Data = MinNum;
                    Flag = true;
                }
            }
            return Data;
        }

        //描画したい時に、どれぐらいなっているか指示する
        public float GetData()
        {
            return Data;
        }
    }
}
