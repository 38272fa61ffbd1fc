/*
 * Shows a two-button confirmation box and reports which button was pressed. SetWindow switches the
 * task to its drawing function and starts a fade-in. Draw_1 then runs each frame: it advances the
 * fade, draws the box, buttons and message, and accepts a press only once the box is fully shown.
 * A press stores 0 or 1 in Result, starts the fade-out and can put the mouse cursor back where it
 * was before the window opened. When the fade-out ends, the task returns to its idle function, and
 * callers read IsEnableWindow and Result.
 */
using JaldaFen;
using Microsoft.Xna.Framework;

namespace GALRENEX
{
    public class AlertWindow : Task
    {
        /// <summary>
        /// NO means hidden and idle, FADEIN and FADEOUT change Alpha every frame, and only NORMAL
        /// accepts button presses.
        /// </summary>
        public enum MODE
        {
            NO,
            FADEIN,
            NORMAL,
            FADEOUT
        }

        MODE CurMode;

        float Alpha;
        Tex2D BackTex;
        DdButton[] WindowButton;
        DdOrgTextDraw TextDraw;
        string Message = "";

        /// <summary>
        /// One flag per button, first button at index 0. Each says whether pressing that button
        /// moves the cursor back to PrevCurPoint, the position saved by SetWindow.
        /// </summary>
        bool[] IsReturnCursol;
        Point PrevCurPoint = Point.Zero;

        /// <summary>
        /// Vertical offset for the message: -12 when the message contains a line break, so two
        /// lines sit higher than one.
        /// </summary>
        int Message_Y_Hosei;

        /// <summary>
        /// Index of the pressed button, or -1 while no choice has been made since the last
        /// SetWindow.
        /// </summary>
        public int Result = -1;

        public AlertWindow()
        {
            FuncNumber = 0;
            // Index 0 idles and index 1 draws. SetWindow and the end of the fade-out switch
            // FuncNumber between them.
            MainFunc = new taskMainFunc[2];
            MainFunc[0] = Wait_0;
            MainFunc[1] = Draw_1;
            
            BackTex = new Tex2D(8, 1, 0, 0, 512, 128);
            BackTex.SetTexUV(0, 1536, 224, 512, 128);

            WindowButton = new DdButton[2];
            for (int i = 0; i < 2; i++)
            {
                WindowButton[i] = new DdButton(8, 0, 0, 256, 64, 150, 38, null);
                WindowButton[i].SetTexUV(DdButton.ButtonStatus.NORMAL, 1536, 384);
                WindowButton[i].SetTexUV(DdButton.ButtonStatus.ON, 1792, 384);
                WindowButton[i].SetTexUV(DdButton.ButtonStatus.DOWN, 1792, 384);
                WindowButton[i].SetTexUV(DdButton.ButtonStatus.CLICK, 1792, 384);
            }

            TextDraw = new DdOrgTextDraw(CL17G.FontData, 0, 0, new Color(59, 59, 59), 100);

            IsReturnCursol = new bool[2];
            for (int i = 0; i < 2; i++)
                IsReturnCursol[i] = false;
        }


        /// <summary>
        /// True from SetWindow until the fade-out reaches zero, including both fade phases.
        /// </summary>
        public bool IsEnableWindow()
        {
            if (CurMode == MODE.NO)
                return false;

            return true;
        }

        public void Wait_0()
        {
        }

        public void Draw_1()
        {
            switch (CurMode)
            {
                case MODE.FADEIN:
                    {
                        // Alpha rises by 500 per unit of delta time, so a fade from 0 takes 0.51
                        // units, and it is clamped at 255.
                        Alpha += GV.P_Timer.GetDeltaTime()*500;
                        if(Alpha >= 255)
                        {
                            Alpha = 255;
                            CurMode = MODE.NORMAL;
                        }
                        break;
                    }
                case MODE.FADEOUT:
                    {
                        Alpha -= GV.P_Timer.GetDeltaTime() * 500;
                        if (Alpha <= 0)
                        {
                            Alpha = 0;
                            CurMode = MODE.NO;
                            // Back to the idle function, so nothing is drawn until the next
                            // SetWindow.
                            FuncNumber = 0;
                        }
                        break;
                    }
            }

            int start_x = 450;
            int start_y = 270;
            BackTex.Draw(start_x,start_y, Alpha);

            for (int i = 0; i < 2; i++)
            {
                // The buttons sit at x = 465 and x = 629, y = 339. A press during either fade is
                // drawn but ignored, so Result is set only once per window.
                DdButton.ButtonStatus a = WindowButton[i].GetButtonStatusAndDraw(start_x + 15 + 164 * i, start_y + 69, Alpha);

                if (a == DdButton.ButtonStatus.DOWN)
                {
                    if(CurMode == MODE.NORMAL)
                    {
                        if (i == 0)
                            CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT_CHIME);
                        else
                            CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_CANCEL);

                        Result = i;
                        CurMode = MODE.FADEOUT;

                        if (IsReturnCursol[i])
                        {
                            GV.P_Input.SetCurPosition(PrevCurPoint, true);
                        }
                    }

                }
            }

            // The labels are drawn after the buttons so that they appear on top of them.
            TextDraw.Draw("はい", start_x + 15 + 60, start_y + 9 + 69, Alpha);
            TextDraw.Draw("いいえ", start_x + 15 + 215 , start_y + 9 + 69, Alpha);

            TextDraw.Draw(Message, start_x + 10, start_y + 28 + Message_Y_Hosei, Alpha);
        }

        public void SetWindow(string message, bool isreturn_cursol_0, bool isreturn_cursol_1)
        {
            CurMode = MODE.FADEIN;
            FuncNumber = 1;

            Message = message;
            if (message.Contains("\n"))
            {
                Message_Y_Hosei = -12;
            }
            else
            {
                Message_Y_Hosei = 0;
            }

            IsReturnCursol[0] = isreturn_cursol_0;
            IsReturnCursol[1] = isreturn_cursol_1;
            // The cursor position is saved before the cursor is moved onto the window, so that the
            // chosen button can restore it.
            PrevCurPoint = GV.P_Input.GetCurPoint();
            GV.P_Input.SetCurPosition(541, 357, true);
            // Result is cleared last, so a value left from the previous window cannot be read as
            // this window's answer.
            Result = -1;
        }

        public override void End()
        {
            DdFunc.End(BackTex);
            DdFunc.End(WindowButton);
            DdFunc.End(TextDraw);
            base.End();
        }
    }
}
