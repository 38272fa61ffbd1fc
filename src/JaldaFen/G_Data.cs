/*
 * Static holders for data shared across the program. Init must run before DataSet is used, and
 * each call replaces DataSet with a new DdDataSet.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using JaldaFen;

namespace JaldaFen
{
    public class G_Data
    {
        public static DdMain MainData;
        public static DdDataSet DataSet;
        public static bool ok;

        public static void Init()
        {
            DataSet = new DdDataSet();
        }
    }
}
