using JaldaFen;

namespace JaldaFen_SECOND
{
    /// <summary>
    /// 
    /// DsMultiTexのタイプ
    /// 
    /// </summary>
    public enum DS_MULTITEX_TYPE
    {
        /// <summary>
        /// Split-screen layouts for one, two or four views.
        /// </summary>
        ONE,                 //1窓
        TWO_RIGHT_AND_LEFT,  //左右の2窓
        TWO_TOP_AND_BUTTOM,  //上下の2窓
        FOUR,                //4窓
    }
}
