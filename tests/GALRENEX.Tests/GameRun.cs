using System;
using System.Collections.Generic;
using System.Diagnostics;
using GALRENEX;
using JaldaFen;

namespace GALRENEX.Tests
{
    /// <summary>
    /// Starts the game as Program.Main does, but frame by frame, and drives the mouse through the
    /// X server (XTest, pointer.py) as a player would. MonoGame takes one game window a process, so the
    /// window is made once and each run starts the program's own setup again inside it.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        static DdMain Game;
        static List<string> Tl;
        static List<int> Ts;
        static int FontTexCount;

        public GameRun(DdMain.STATUS_PROGRAM status = DdMain.STATUS_PROGRAM.NORMAL)
        {
            GV.ContentUseType = GV.CONTENT_USE_TYPE.NONE;
            if (Game == null)
            {
                Tl = new List<string> { "t0_slg_part.png", "t1_name.png", "t2_makousyou.png", "t3_makousyou2.png",
                    "t4_makousyou3.png", "t5_makousyou_small.png", "t6_battle.png", "t7_slg_interface.png", "t8_select.png",
                    "t9_interface.png", "t10_opening.png", "t11_slg_part2.png", "t12_unitset.png", "t13_ending.png", "t14_seiryoku.png" };
                Ts = new List<int> { 1024, 1024, 1024, 1024, 1024, 1024, 1024, 1024, 2048, 1024, 2048, 1024, 1024, 2048, 1024 };
                FontTexCount = Tl.Count;
                Tl.AddRange(new[] { "fn0_Font0.png", "fn1_Font1.png", "fn2_Font_Small.png", "fn3_PFont0.png", "fn4_PFont1.png", "fn5_PFont_Small.png" });
                Ts.AddRange(new[] { 1024, 1024, 256, 1024, 1024, 256 });
            }
            CL17G.Init(CL17G.PROGMODE.WINDOW, FontTexCount);
            CL17D.ShowEditor(status != DdMain.STATUS_PROGRAM.NORMAL);
            if (Game == null)
            {
                // Each test run starts with no saves.
                if (System.IO.Directory.Exists("data/save")) { System.IO.Directory.Delete("data/save", true); }
                Game = new DdMain(new InitTask(), "test", CL17G.WindowWidth, CL17G.WindowHeight, Tl, Ts,
                    Microsoft.Xna.Framework.Color.White, status);
                G_Data.MainData = Game;
                Game.RunOneFrame();
            }
            else
            {
                Game.ProgStatus = status;
                TaskManager.Init();
                TaskManager.Add(new InitTask(), TaskType.SYSTEM, 1);
            }
            Frames(2);
        }

        public DdMain Main { get { return Game; } }

        static object Platform;
        static System.Reflection.MethodInfo PumpEvents;

        // Game.Tick does not read the window's events; the platform's own loop does that before
        // each tick, so the same step is taken here.
        static void Tick()
        {
            if (PumpEvents == null)
            {
                Platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Game);
                PumpEvents = Platform.GetType().GetMethod("SdlRunLoop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            }
            PumpEvents.Invoke(Platform, null);
            Game.Tick();
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++) { Tick(); }
        }

        /// <summary>Runs frames until the condition holds, at most max frames.</summary>
        public bool Until(Func<bool> cond, int max = 600)
        {
            for (int i = 0; i < max; i++)
            {
                if (cond()) { return true; }
                Tick();
            }
            return cond();
        }

        static Process Pointer;

        static void Xdo(string command)
        {
            if (Pointer == null)
            {
                Pointer = Process.Start(new ProcessStartInfo("/usr/bin/python3", "pointer.py")
                    { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            }
            Pointer.StandardInput.WriteLine(command);
            Pointer.StandardInput.Flush();
            Pointer.StandardOutput.ReadLine();
        }

        // The game glides the cursor to a window it opens; a player's hand waits for that.
        public void Move(int x, int y)
        {
            Until(() => !GV.P_Input.GetIsCursolMove(), 120);
            Xdo("move " + x + " " + y);
            Frames(3);
        }

        public void Press(int button) { Xdo("down " + button); Frames(3); }

        public void Release(int button) { Xdo("up " + button); Frames(3); }

        /// <summary>
        /// Presses and releases a key. The window gets no key events through XTest here, so the
        /// key goes into the list that the platform's event loop fills from SDL's key events.
        /// </summary>
        public void Key(Microsoft.Xna.Framework.Input.Keys key)
        {
            var keys = (List<Microsoft.Xna.Framework.Input.Keys>)Platform.GetType().GetField("_keys", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Platform);
            keys.Add(key); Frames(3);
            keys.Remove(key); Frames(3);
        }

        public void Click(int x, int y, int button = 1)
        {
            Move(x, y);
            Press(button);
            Release(button);
        }

        /// <summary>Reads what a screen keeps to itself (the text it draws, its step).</summary>
        public static T Field<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(obj);
        }

        /// <summary>Title, New Game, story intro, setup (OK), to the faction select.</summary>
        public void ToFactionSelect(int level = 2)
        {
            ToSetup(level);
            SetupOk();
        }

        /// <summary>Title, New Game, through the story intro to the game setup, where it picks the level.</summary>
        public void ToSetup(int level = 2)
        {
            Until(() => CL17G.OP_Task_Ref.CurMode == OpeningEndingTask.Mode.TITLE);
            Click(1177, 52);
            Until(() => Field<int>(CL17G.OP_Task_Ref, "CurDrawMaxLine") > 17, 1200);
            Click(600, 400);
            Until(() => Field<int>(CL17G.Interface_Ref.GameLevelCtrl, "Status") == 1);
            Click(377 + 131 * level, 315);
        }

        /// <summary>OK on the game setup, on to the faction select.</summary>
        public void SetupOk()
        {
            Click(877, 578);
            Until(() => CL17G.Interface_Ref.FuncNumber == 3);
        }

        /// <summary>From the faction select: picks the faction of point po and starts on the map.</summary>
        public void ToMap(int po = 0)
        {
            if (CL17G.Interface_Ref.FuncNumber == 2) { SetupOk(); }
            Click(GAMEGLOBAL.MapPo[po].X + GAMEGLOBAL.MapMove_X + 20, GAMEGLOBAL.MapPo[po].Y + GAMEGLOBAL.MapMove_Y + 10);
            Frames(60);
            Click(749, 27);
            Until(() => CL17G.ModeCtr_Ref.CurMode == CUR_MODE.SLG && CL17G.Interface_Ref.IsCanClick(), 600);
            Frames(30);
        }

        /// <summary>The map's Faster button, pressed until the speed is 6.</summary>
        public void Fastest()
        {
            for (int i = 0; i < 7 && GAMEGLOBAL.GameSpeed < 6; i++) { Click(182, 702); }
        }

        public void Dispose()
        {
            Release(1);
            GAMEGLOBAL.End();
            CL17G.End();
            if (Game.IsEnd)
            {
                // The program asked to quit; the window is kept for the next run.
                Game.IsEnd = false;
                Platform.GetType().GetField("_isExiting", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Platform, 0);
            }
        }
    }
}
