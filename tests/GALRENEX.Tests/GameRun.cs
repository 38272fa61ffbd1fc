using System;
using System.Collections.Generic;
using System.Diagnostics;
using GALRENEX;
using JaldaFen;

namespace GALRENEX.Tests
{
    /// <summary>
    /// Starts the game as Program.Main does, but frame by frame, and drives the mouse through the
    /// X server (xdotool) as a player would.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        public DdMain Game;

        public GameRun(DdMain.STATUS_PROGRAM status = DdMain.STATUS_PROGRAM.NORMAL)
        {
            GV.ContentUseType = GV.CONTENT_USE_TYPE.NONE;
            List<string> tl = new List<string> { "t0_slg_part.png", "t1_name.png", "t2_makousyou.png", "t3_makousyou2.png",
                "t4_makousyou3.png", "t5_makousyou_small.png", "t6_battle.png", "t7_slg_interface.png", "t8_select.png",
                "t9_interface.png", "t10_opening.png", "t11_slg_part2.png", "t12_unitset.png", "t13_ending.png", "t14_seiryoku.png" };
            List<int> ts = new List<int> { 1024, 1024, 1024, 1024, 1024, 1024, 1024, 1024, 2048, 1024, 2048, 1024, 1024, 2048, 1024 };
            int fonttexcount = tl.Count;
            tl.AddRange(new[] { "fn0_Font0.png", "fn1_Font1.png", "fn2_Font_Small.png", "fn3_PFont0.png", "fn4_PFont1.png", "fn5_PFont_Small.png" });
            ts.AddRange(new[] { 1024, 1024, 256, 1024, 1024, 256 });
            CL17G.Init(CL17G.PROGMODE.WINDOW, fonttexcount);
            CL17D.ShowEditor(status != DdMain.STATUS_PROGRAM.NORMAL);
            Game = new DdMain(new InitTask(), "test", CL17G.WindowWidth, CL17G.WindowHeight, tl, ts,
                Microsoft.Xna.Framework.Color.White, status);
            G_Data.MainData = Game;
            Game.RunOneFrame();
            Frames(2);
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++) { Game.Tick(); }
        }

        /// <summary>Runs frames until the condition holds, at most max frames.</summary>
        public bool Until(Func<bool> cond, int max = 600)
        {
            for (int i = 0; i < max; i++)
            {
                if (cond()) { return true; }
                Game.Tick();
            }
            return cond();
        }

        public static void Xdo(string args)
        {
            Process p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false });
            p.WaitForExit();
        }

        public void Move(int x, int y) { Xdo("mousemove " + x + " " + y); Frames(3); }

        public void Click(int x, int y, int button = 1)
        {
            Move(x, y);
            Xdo("mousedown " + button); Frames(3);
            Xdo("mouseup " + button); Frames(3);
        }

        public void Dispose()
        {
            GAMEGLOBAL.End();
            CL17G.End();
            Game.End();
            Game.Dispose();
        }
    }
}
