/*
 * Computes centring positions from GV.G_Main's window size using integer division. The
 * parameterless pair return the window centre, and the size overloads return the top-left
 * coordinate that centres an item of that size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using JaldaFen;

namespace JaldaFen
{
    public class Dd2DLayout
    {
        public int GetCenter_X()
        {
            return (GV.G_Main.Window_Width / 2);
        }
        public int GetCenter_Y()
        {
            return (GV.G_Main.Window_Height / 2);
        }

        public int GetCenter_X(int tex_width)
        {
            // An 800-wide window and a 100-wide texture give 400 - 50 = 350. A 101-wide texture
            // also gives 350, since 101 / 2 truncates to 50.
            return (GV.G_Main.Window_Width / 2 - tex_width / 2);
        }
        public int GetCenter_Y(int tex_height)
        {
            return (GV.G_Main.Window_Height / 2 - tex_height / 2);
        }
    }
}
