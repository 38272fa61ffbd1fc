/*
 * Runs once at startup as a single-step task. It prepares the content loader and picks the data
 * folder from GV.ContentUseType: "data/cbd" for NONE, "cbd" for ALL. It then initialises CL17D,
 * CL17C, GAMEGLOBAL and CL17G in that order, calls SetCursolMoveSpeed(100) and asks the task
 * manager to kill this task.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using JaldaFen;

namespace GALRENEX
{
    public class InitTask : Task
    {
        public InitTask()
        {
            MainFunc = new taskMainFunc[1];
            MainFunc[0] = MainFunc_0;
        }

        public void MainFunc_0()
        {
            CL17G.InitForContentLoader();

            string filepath = "";

            switch (GV.ContentUseType)
            {
                case GV.CONTENT_USE_TYPE.NONE:
                    filepath = "data/cbd";
                    break;
                case GV.CONTENT_USE_TYPE.ALL:
                    filepath = "cbd";
                    break;
                default:
                    // Any other setting only shows this message, and initialisation goes on with
                    // filepath left empty.
                    MsgBox.Show("設定されていないContent読み込み設定です");
                    break;
            }

            CL17D.Init(filepath, GV.G_Main.IsDebug());

            CL17C.Init();

            GAMEGLOBAL.Init(false);

            CL17G.InitTask();

            GV.P_Input.SetCursolMoveSpeed(100);
            TaskManager.TargetKill(this);
        }
    }
}
