/*
 * Holds three independent DdFloat tracks for X, Y and Z, each set up and advanced separately.
 */
namespace JaldaFen
{
    //綺麗な動き３Dクラス
    //0.0～1.0の小数点で指定する
    //フレーム数はいくつでもOK
    public class DdVector3
    {
        public DdFloat X;
        public DdFloat Y;
        public DdFloat Z;

        public DdVector3()
        {
            X = new DdFloat();
            Y = new DdFloat();
            Z = new DdFloat();
        }
    }
}
