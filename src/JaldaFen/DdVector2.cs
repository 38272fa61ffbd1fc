/*
 * Pairs two independent DdFloat tracks for X and Y; each needs its own SetData and Calc.
 */
namespace JaldaFen
{
    //綺麗な動き２Dクラス
    //0.0～1.0の小数点で指定する
    //フレーム数はいくつでもOK
    public class DdVector2
    {
        public DdFloat X;
        public DdFloat Y;

        public DdVector2()
        {
            X = new DdFloat();
            Y = new DdFloat();
        }
    }
}
