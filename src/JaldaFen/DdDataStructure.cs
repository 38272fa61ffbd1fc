/*
 * Holds one selection in the data set as four indices: format, record, part and row. -1 means not
 * chosen; Reset clears all four, and IsAllDataInputed is true only when none is -1.
 */
namespace JaldaFen
{
    public class DdDataStructure
    {
        public int Format_Num = -1;
        public int DataL_Num = -1;
        public int FormatPart_Num = -1;
        public int DataS_Num = -1;

        public DdDataStructure()
        {
            Reset();
        }
        public void Reset()
        {
            Format_Num = -1;
            DataL_Num = -1;
            FormatPart_Num = -1;
            DataS_Num = -1;
        }

        public bool IsAllDataInputed()
        {
            if ((Format_Num != -1 && DataL_Num != -1 && FormatPart_Num != -1 && DataS_Num != -1))
            {
                return true;
            }
            return false;
        }
    }
}
