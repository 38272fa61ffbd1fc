/*
 * Starts the game. It chooses the NONE content setting, builds the texture file list with a
 * parallel list of sizes and initialises CL17G in window mode. It then constructs DdMain with the
 * startup InitTask, window size, textures and status, and runs it. After Run returns, GAMEGLOBAL,
 * CL17G and the game are ended in that order, and the using block then disposes the game.
 */
using System;
using System.Collections.Generic;
using JaldaFen;

namespace GALRENEX
{
    using STATUS_PROGRAM = DdMain.STATUS_PROGRAM;

    public static class Program
    {
        [STAThread]
        static void Main()
        {
            // NONE makes InitTask read its data from data/cbd.
            JaldaFen.GV.ContentUseType = JaldaFen.GV.CONTENT_USE_TYPE.NONE;

            InitTask it = new InitTask();

            List<string> tl = new List<string>();
            tl.Add("t0_slg_part.png");                  //0
            tl.Add("t1_name.png");                      //1
            tl.Add("t2_makousyou.png");                 //2
            tl.Add("t3_makousyou2.png");                //3
            tl.Add("t4_makousyou3.png");                //4
            tl.Add("t5_makousyou_small.png");           //5
            tl.Add("t6_battle.png");                    //6
            tl.Add("t7_slg_interface.png");             //7
            tl.Add("t8_select.png");                    //8
            tl.Add("t9_interface.png");                 //9
            tl.Add("t10_opening.png");                  //10
            tl.Add("t11_slg_part2.png");                //11
            tl.Add("t12_unitset.png");                  //12
            tl.Add("t13_ending.png");                   //13
            tl.Add("t14_seiryoku.png");                 //14

            // Sizes must stay index for index with tl. For example, texture 10 (t10_opening.png)
            // is 2048, and the opening screen objects built with 10 as their first argument use
            // source positions such as u 1536 and 1728, beyond 1024.
            List<int> texsize = new List<int>();
            texsize.Add(1024);        //0
            texsize.Add(1024);        //1
            texsize.Add(1024);        //2
            texsize.Add(1024);        //3
            texsize.Add(1024);        //4
            texsize.Add(1024);        //5
            texsize.Add(1024);        //6
            texsize.Add(1024);        //7
            texsize.Add(2048);        //8
            texsize.Add(1024);        //9
            texsize.Add(2048);        //10
            texsize.Add(1024);        //11
            texsize.Add(1024);        //12
            texsize.Add(2048);        //13
            texsize.Add(1024);        //14

            // Captured before the fonts are added, so it is 15, the index of the first font
            // texture, and it is passed to CL17G.Init.
            int fonttexcount = tl.Count;
            tl.Add("fn0_Font0.png");            //15
            tl.Add("fn1_Font1.png");            //16
            tl.Add("fn2_Font_Small.png");       //17
            tl.Add("fn3_PFont0.png");           //18
            tl.Add("fn4_PFont1.png");           //19
            tl.Add("fn5_PFont_Small.png");      //20

            texsize.Add(1024);                  //15 フォント
            texsize.Add(1024);                  //16 フォント
            texsize.Add(256);                   //17 スモールフォント
            texsize.Add(1024);                  //18 プロポーショナルフォント
            texsize.Add(1024);                  //19 プロポーショナルフォント
            texsize.Add(256);                   //20 スモールプロポーショナルフォント

            // The status is fixed at NORMAL, so the editor stays hidden and the touch-screen debug
            // flag is never set.
            STATUS_PROGRAM K_Status = STATUS_PROGRAM.NORMAL;
            CL17G.Init(CL17G.PROGMODE.WINDOW, fonttexcount);
            
            CL17D.ShowEditor(K_Status != STATUS_PROGRAM.NORMAL);
            if(GV.IsTouchScreen && K_Status != STATUS_PROGRAM.NORMAL && K_Status != STATUS_PROGRAM.NORMAL_NO_SOUND)
            {
                CL17G.IsDebugForTouchScreen = true;
            }

            using (var game = new DdMain(it, "ふるびたおるごーるのマホウ",
                CL17G.WindowWidth, CL17G.WindowHeight, 
                tl, texsize,
                Microsoft.Xna.Framework.Color.White, K_Status))
            {
                G_Data.MainData = game;
                game.Run();

                GAMEGLOBAL.End();
                CL17G.End();
                game.End();
            }
        }
    }
}
