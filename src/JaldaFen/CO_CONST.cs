/*
 * Holds a shared identity matrix and the channel indices 0 to 11 that ModelEffect uses to pick
 * size, position, rotation, ALPHA, TEXNUM and ISDEST keys from its twelve key lists, plus NOCHANGE
 * as -1.
 */
using Microsoft.Xna.Framework;

namespace JaldaFen
{
    public class CO_CONST
    {

        public static Matrix IDENTITYMAT = Matrix.Identity;


        #region 距離
        public static int SIZE_X = 0;
        public static int SIZE_Y = 1;
        public static int SIZE_Z = 2;
        public static int POSI_X = 3;
        public static int POSI_Y = 4;
        public static int POSI_Z = 5;
        public static int ROTATE_YAW = 6;
        public static int ROTATE_PITCH = 7;
        public static int ROTATE_ROLL = 8;

        public static int ALPHA = 9;
        public static int TEXNUM = 10;
        public static int ISDEST = 11;

        public const int NOCHANGE = -1;
        #endregion
    }
}
