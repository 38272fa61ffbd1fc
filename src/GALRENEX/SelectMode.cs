/*
 * Builds and runs an option screen as a task whose active frame handler is picked by FuncNumber:
 * Wait_0 idles, Main_1 draws the menu with an info, save or load panel, and Load_2 draws only the
 * load list when the screen is entered from the title. SelectMode owns a SaveLoadMode, which lays
 * out save slots and asks for confirmation, and a MakousyouMode, which draws a grid of
 * MakousyouItem panels that draw with their parent's textures. Confirmations go through one shared
 * alert window whose Result is read every frame: 0 goes ahead, 1 backs out, and whoever acts on it
 * resets it to -1. Enter must run before a visit so the handler, mode and button states are set,
 * and End releases every drawing resource.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JaldaFen;
using JaldaFen_SECOND;

namespace GALRENEX
{
    /// <summary>
    /// Screen task whose per-frame work is the MainFunc entry chosen by FuncNumber; Enter and GoOut
    /// switch between handlers.
    /// </summary>
    public class SelectMode: JaldaFen.Task
    {
        public enum FADEINOUT_MODE
        {
            NO,
            FADEIN,
            NORMAL,
            FADEOUT,
        }

        /// <summary>
        /// Full-screen background drawn first by both Main_1 and Load_2 so later parts draw over
        /// it.
        /// </summary>
        DsMultiTex BackTex;

        /// <summary>
        /// Selects which panel Main_1 draws, and which menu button shows as SELECTED; the menu
        /// button index is cast straight to this enum.
        /// </summary>
        public MODE CurMode;
        /// <summary>
        /// Enter sets FADEIN and GoOut sets NO.
        /// </summary>
        public FADEINOUT_MODE FadeInOutMode;
        DsTileTex UpperLeftWindow;
        /// <summary>
        /// Right-hand panel frame, built from UpperLeftWindow so it shares that window's tile
        /// setup.
        /// </summary>
        DsTileTex MainRightWindow;

        DsTileTex Makousyou_UpperWindow;
        DsTileTex Makousyou_LowerWindow;

        /// <summary>
        /// Holds a confirmation that is still waiting for the alert window's answer; NO means
        /// nothing is pending.
        /// </summary>
        public MODE ClickMode = MODE.NO;

        DdButton Makousyou_MoveToSelectButton;
        DdButton Makousyou_MovetoSLGButton;
        


        /// <summary>
        /// Values 0 to 4 line up with the menu button indices, so a clicked index i is used
        /// directly as (MODE)i.
        /// </summary>
        public enum MODE
        {
            INFO_CHECK,
            SAVE,
            LOAD,
            TITLE,
            END,
            RETURN,
            LOAD_FROM_TITLE,
            NO
        }

        /// <summary>
        /// Five menu buttons, plus a sixth on touch screens; index 5 is the only one with a
        /// different size and position.
        /// </summary>
        DdButton[] MainWindowButton;
        /// <summary>
        /// Five label cells, one for each of the first five menu buttons.
        /// </summary>
        Tex2D ButtonMojiTex;
       

        SaveLoadMode SaveLoadCtrl;
        MakousyouMode MakousyouCtrl;
        DsMultiTex MakousyouInfoBackTex;
        DsMultiButton[] ItemListButton;
        DdOrgTextDraw TextDraw;

        /// <summary>
        /// The MainFunc slots must match FuncNumber values: 0 idles, 1 is the main menu, 2 is the
        /// title-entry load list.
        /// </summary>
        public SelectMode()
        {
            MainFunc = new taskMainFunc[3];
            MainFunc[0] = Wait_0;
            MainFunc[1] = Main_1;
            MainFunc[2] = Load_2;

            FuncNumber = 0;

            SaveLoadCtrl = new SaveLoadMode();
            MakousyouCtrl = new MakousyouMode();
            CurMode = MODE.INFO_CHECK;

            //背景
            BackTex = new DsMultiTex(8, 1, DS_MULTITEX_TYPE.FOUR, false, 1024, 256, 512, 256);
            BackTex.SetTexUV(0, 0, 0);

            //Info以下の共用
            UpperLeftWindow = new DsTileTex(8, 324, 280, 0, 768, 64, 64, 7);

            // Built from UpperLeftWindow so it reuses that window's tile settings at its own size;
            // the Makousyou windows below do the same.
            MainRightWindow = new DsTileTex(797, 596, UpperLeftWindow);

            MakousyouInfoBackTex = new DsMultiTex(7, 1, 256, 128);
            MakousyouInfoBackTex.SetTexUV(0, 0, 256);

            TextDraw = new DdOrgTextDraw(CL17G.FontData, 0, 0, new Microsoft.Xna.Framework.Color(57, 62, 46), 100);

            Makousyou_UpperWindow = new DsTileTex(1223, 474, UpperLeftWindow);
            Makousyou_LowerWindow = new DsTileTex(1043, 151, UpperLeftWindow);

            Makousyou_MoveToSelectButton = new DdButton(8, 0, 0, 256, 128, 164, 72);
            Makousyou_MoveToSelectButton.SetTexUV(DdButton.ButtonStatus.NORMAL, 256, 768);
            Makousyou_MoveToSelectButton.SetTexUV(DdButton.ButtonStatus.ON, 512, 768);
            Makousyou_MoveToSelectButton.SetTexUV(DdButton.ButtonStatus.DOWN, 512, 768);
            Makousyou_MoveToSelectButton.SetTexUV(DdButton.ButtonStatus.CLICK, 512, 768);
            Tex2D MakousyouMoveMojiTex = new Tex2D(8, 1, 0, 0, 256, 64);
            MakousyouMoveMojiTex.SetTexUV(0, 256, 896, 256, 64);
            Makousyou_MoveToSelectButton.SetInterfaceTex(MakousyouMoveMojiTex, 0, 6);

            Makousyou_MovetoSLGButton = new DdButton(8, 0, 0, 256, 128, 164, 72);
            Makousyou_MovetoSLGButton.SetTexUV(DdButton.ButtonStatus.NORMAL, 256, 768);
            Makousyou_MovetoSLGButton.SetTexUV(DdButton.ButtonStatus.ON, 512, 768);
            Makousyou_MovetoSLGButton.SetTexUV(DdButton.ButtonStatus.DOWN, 512, 768);
            Makousyou_MovetoSLGButton.SetTexUV(DdButton.ButtonStatus.CLICK, 512, 768);
            Tex2D MakousyouMoveMojiTex2 = new Tex2D(8, 1, 0, 0, 256, 64);
            MakousyouMoveMojiTex2.SetTexUV(0, 512, 896, 256, 64);
            Makousyou_MovetoSLGButton.SetInterfaceTex(MakousyouMoveMojiTex2, 0, 6);



            // Touch screens get one extra menu entry. Main_1 treats index 5 as its own action and
            // never as a mode.
            int ListButtonNum = 5;
            if (GV.IsTouchScreen)
            {
                ListButtonNum = 6;
            }
            MainWindowButton = new DdButton[ListButtonNum];
            for (int i = 0; i < MainWindowButton.Length; i++)
            {
                if (i != 5)
                {
                    // Buttons stack 52 px apart from y 82, so button 2 sits at y 186 and button 4
                    // at y 290.
                    MainWindowButton[i] = new DdButton(8, 40, 82 + 52 * i, 512, 64, 285, 39);
                    MainWindowButton[i].SetTexUV(DdButton.ButtonStatus.NORMAL, 1280, 64*0);
                    MainWindowButton[i].SetTexUV(DdButton.ButtonStatus.ON, 1280, 64 * 1);
                    MainWindowButton[i].SetTexUV(DdButton.ButtonStatus.DOWN, 1280, 64 * 1);
                    MainWindowButton[i].SetTexUV(DdButton.ButtonStatus.CLICK, 1280, 64 * 1);
                    MainWindowButton[i].SetTexUV(DdButton.ButtonStatus.SELECTED, 1280, 64 * 1);
                }
                else
                {
                    //戦場教本の段差
                    MainWindowButton[i] = new DdButton(8, 23, 82 + 52 * i+16, 512, 64, 322, 62);
                    MainWindowButton[i].SetTexUV(DdButton.ButtonStatus.NORMAL, 0, 64*27);
                    MainWindowButton[i].SetTexUV(DdButton.ButtonStatus.ON, 0, 64*28);
                    MainWindowButton[i].SetTexUV(DdButton.ButtonStatus.DOWN, 0, 64 * 28);
                    MainWindowButton[i].SetTexUV(DdButton.ButtonStatus.CLICK, 0, 64 * 28);
                    MainWindowButton[i].SetTexUV(DdButton.ButtonStatus.SELECTED, 0, 64 * 28);
                }

            }


            ButtonMojiTex = new Tex2D(8, 5, 0, 0, 256, 32);
            // Label cell i comes from a 32 px strip at y 192 + 32i and is drawn over button i in
            // Main_1.
            for (int i = 0; i < 5; i++)
            {
                ButtonMojiTex.SetTexUV(i, 1280, 192+32*i, 256, 32);
            }

            // One item button for each CL17C.NUM_ITEM, all using the same texture regions;
            // DrawItem positions them.
            ItemListButton = new DsMultiButton[CL17C.NUM_ITEM];
            for (int i = 0; i < CL17C.NUM_ITEM; i++)
            {
                ItemListButton[i] = new DsMultiButton(7, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT,
                    128, 64, 64, 64,
                    184, 52,
                    null,
                    0, 384, 192, 384);
            }
        }

        /// <summary>
        /// Handler for FuncNumber 0: does nothing, so after GoOut the task keeps running but draws
        /// nothing.
        /// </summary>
        public void Wait_0() { }

        /// <summary>
        /// Per-frame main menu: draws the background, windows and buttons, acts on clicks, draws
        /// the panel for CurMode, then settles any pending confirmation.
        /// </summary>
        public void Main_1()
        {
            // Input is ignored while a mode change is in progress or the alert window is open, so
            // one click cannot fire twice.
            bool caninput = !CL17G.ModeCtr_Ref.IsModeChange();
            if (CL17G.AlertWindowCtrlTask_Ref.IsEnableWindow())
            {
                caninput = false;
            }


            BackTex.Draw();

            UpperLeftWindow.Draw(23, 66, 255);
            MainRightWindow.Draw(457, 61, 255);


            // Num records the button clicked this frame, -1 if none; it is acted on after all
            // buttons are drawn.
            int ylistbase = 0;
            int Num = -1;

            for (int i = 0; i < MainWindowButton.Length; i++)
            {
                if (i > 4)
                {
                    ylistbase = 35;
                }


                // With the alert open, buttons are only drawn and not polled, so clicks under the
                // window are ignored while the selected button keeps its look.
                if (!CL17G.AlertWindowCtrlTask_Ref.IsEnableWindow())
                {
                    
                    if (MainWindowButton[i].GetButtonStatusAndDraw() == DdButton.ButtonStatus.CLICK
                        && caninput)
                    {
                        Num = i;
                        // Only buttons 0 to 2 switch the panel: the old button goes back to NORMAL
                        // and the new one becomes SELECTED. Buttons 3 to 5 run one-off actions
                        // below.
                        if (i != 3 && i != 4 && i != 5)
                        {
                            CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);

                            MainWindowButton[(int)CurMode].SetButtonStatus(DdButton.ButtonStatus.NORMAL);
                            CurMode = (MODE)i;
                            MainWindowButton[i].SetButtonStatus(DdButton.ButtonStatus.SELECTED);


                        }
                    }
                }
                else
                {
                    if (MainWindowButton[i].GetButtonStatus() == DdButton.ButtonStatus.SELECTED)
                    {
                        MainWindowButton[i].OnlyDraw(8);
                    }
                    else
                    {
                        MainWindowButton[i].OnlyDraw(0);
                    }
                }


                // Only the first five buttons have label cells; each label sits 5 px right of and
                // 8 px below its button, e.g. button 1 at (45, 142).
                if (i <= 4)
                {
                    ButtonMojiTex.ChangeUseVertexNum(i);
                    ButtonMojiTex.Draw(23 + 22, 82 + 8 + 52 * i + ylistbase, 255);
                }
            }

            var alert = CL17G.AlertWindowCtrlTask_Ref;
            switch (Num)
            {
                // Button 3 does not leave yet: it opens a yes/no alert and marks ClickMode, and
                // the answer is handled further down on a later frame.
                case 3:
                    //title
                    alert.SetWindow("タイトル画面に戻ります。\nよろしいですか？", false, true);

                    ClickMode = MODE.TITLE;

                    break;
                // Button 4 returns straight to SLG with no confirmation, naming OPTION as the mode
                // being left.
                case 4:
                    CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.SLG, CUR_MODE.OPTION);
                    break;
                case 5:
                    DdWebBrowser.Start("http://games.example/game.html");
                    break;
            }

            // On non-touch screens the right mouse button also returns to SLG, playing the cancel
            // sound instead of the select sound.
            if (!GV.IsTouchScreen)
            {
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT
                && caninput)
                {
                    CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_CANCEL);
                    CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.SLG, CUR_MODE.OPTION);
                }
            }
            

            // While the title prompt is pending, the save and load panels get istitle_mode true.
            // That blocks their slot clicks and their use of the shared alert Result, so answering
            // the title prompt cannot also trigger a save or load.
            bool fromtitle = false;
            if (ClickMode == MODE.TITLE)
            {
                fromtitle = true;
            }
            switch (CurMode)
            {
                    
                case MODE.INFO_CHECK:
                    CL17G.Interface_Ref.DrawInfo(GAMEGLOBAL.PlayerSeiryoku, 212, 64,false);
                    break;
                case MODE.LOAD:
                    SaveLoadCtrl.LoadMode(caninput, 0, CUR_MODE.OPTION, fromtitle);
                    break;
                case MODE.SAVE:
                    SaveLoadCtrl.SaveMode(caninput, fromtitle);
                    break;
            }

            // Reads the shared alert answer for the pending action: 0 carries it out and 1 drops
            // it. Both reset Result to -1 and ClickMode to NO so the answer is used once.
            switch (ClickMode)
            {
                case MODE.TITLE:
                    if (alert.Result == 0)
                    {
                        alert.Result = -1;
                        ClickMode = MODE.NO;
                        CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.TITLE, CUR_MODE.OPTION);
                    }
                    else if (alert.Result == 1)
                    {
                        alert.Result = -1;
                        ClickMode = MODE.NO;
                    }
                    break;
                // Here an accepted answer moves to END, and neither Result nor ClickMode is reset.
                case MODE.END:
                    if (alert.Result == 0)
                    {
                        CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.END, CUR_MODE.OPTION);
                    }
                    break;
            }

        }

        /// <summary>
        /// Per-frame handler used when entered from the title: only the load list is shown, shifted
        /// left, and cancelling goes back to the title instead of SLG.
        /// </summary>
        public void Load_2()
        {
            bool caninput = !CL17G.ModeCtr_Ref.IsModeChange();
            if (CL17G.AlertWindowCtrlTask_Ref.IsEnableWindow())
            {
                caninput = false;
            }
            // An accepted alert starts the move to SLG here. LoadMode below, on the same frame,
            // performs the load and clears Result.
            if (CL17G.AlertWindowCtrlTask_Ref.Result == 0)
            {
                CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.SLG, CUR_MODE.LOAD);
            }


            BackTex.Draw();
            // Shifts the panel and slot grid 215 px left: the window draws at x 242 and the slots
            // start at x 275.
            int x_hosei = -215;
            MainRightWindow.Draw(457+x_hosei, 61, 255);

            // LOAD is passed as the mode being left, so a confirmed load moves from LOAD to SLG.
            SaveLoadCtrl.LoadMode(caninput, x_hosei, CUR_MODE.LOAD, false);

            if (!GV.IsTouchScreen)
            {
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT
                && caninput)
                {
                    CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_CANCEL);
                    CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.TITLE, CUR_MODE.LOAD);
                }
            }
            else
            {
                // On touch screens a tap outside x 242 to 1037 and y 62 to 652 cancels to the
                // title. For example, a tap at (100, 300) has X below 242 and cancels, while a tap
                // at (500, 300) is inside and does nothing here.
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT
                && caninput)
                {
                    Microsoft.Xna.Framework.Point P = GV.P_Input.GetCurPoint();
                    int X = P.X;
                    int Y = P.Y;
                    if (X < 23 + 219 || X > 457 + 580 || Y < 62 || Y > 61 + 591)
                    {
                        CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_CANCEL);
                        CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.TITLE, CUR_MODE.LOAD);
                    }

                    
                }
            }

        }


        /// <summary>
        /// Draws CL17C.NUMMAKOUSYOU status cards in three columns 260 px apart and rows 130 px
        /// apart; card 4 lands at (base_x + 260, base_y + 130). The level, experience and strength
        /// text is fixed, the same on every card.
        /// </summary>
        public void DrawMakousyouStatus(int base_x,int base_y)
        {
            for (int i = 0; i < CL17C.NUMMAKOUSYOU; i++)
            {
                int x_hosei = base_x + (i % 3)* 260;
                int y_hosei = base_y + (i / 3)* 130;

                MakousyouInfoBackTex.Draw(x_hosei, y_hosei, 255);

                TextDraw.Draw("レベル:5", x_hosei + 120, y_hosei + 19);
                TextDraw.Draw("経験値:45", x_hosei + 120, y_hosei + 43);
                TextDraw.Draw("兵力　:45", x_hosei + 120, y_hosei + 67);

                CL17G.MakousyouCtrl.DrawSmall(i, x_hosei + 4, y_hosei + 3, 0);


            }
        }

        /// <summary>
        /// Draws every item button in four columns 190 px apart and rows 73 px apart, e.g. item 5
        /// at (base_x + 190, base_y + 73), with the same name centred on each.
        /// </summary>
        public void DrawItem(int base_x, int base_y)
        {
            for (int i = 0; i < CL17C.NUM_ITEM; i++)
            {
                int x_hosei = base_x + (i % 4) * 190;
                int y_hosei = base_y + (i / 4) * 73;

                ItemListButton[i].GetButtonStatusAndDraw(x_hosei, y_hosei, 255);

                TextDraw.DrawCenter("魂の鏡", x_hosei+92, y_hosei + 26, 255);
            }
        }

        /// <summary>
        /// Prepares a visit: chooses the handler and mode, reloads the save list through
        /// CL17G.SaveLoadCtrl.LoadControlData so slot data is current, and starts the fade-in.
        /// </summary>
        public void Enter(bool isfrom_title)
        {

            if (isfrom_title)
            {
                CurMode = MODE.LOAD_FROM_TITLE;
                FuncNumber = 2;
            }
            else
            {
                CurMode = MODE.INFO_CHECK;
                FuncNumber = 1;
            }

           

            CL17G.SaveLoadCtrl.LoadControlData();
            FadeInOutMode = FADEINOUT_MODE.FADEIN;

            // Only the button whose index equals CurMode is SELECTED. LOAD_FROM_TITLE is 6, past
            // the last index, so on title entry every button starts NORMAL.
            for (int i = 0; i < MainWindowButton.Length; i++)
            {
                if (i == (int)CurMode)
                {
                    MainWindowButton[i].SetButtonStatus(DdButton.ButtonStatus.SELECTED);
                }
                else
                {
                    MainWindowButton[i].SetButtonStatus(DdButton.ButtonStatus.NORMAL);
                }
            }

        }

        /// <summary>
        /// Stops drawing by switching to the idle handler.
        /// </summary>
        public void GoOut()
        {
            FuncNumber = 0;
            FadeInOutMode = FADEINOUT_MODE.NO;

        }



        /// <summary>
        /// Releases every texture, button and text drawer this screen built, including those of the
        /// two helper controllers, before the base task cleanup.
        /// </summary>
        public override void End()
        {
            JaldaFen_SECOND.DsFunc.End(BackTex);
            JaldaFen_SECOND.DsFunc.End(UpperLeftWindow);
            JaldaFen_SECOND.DsFunc.End(MainRightWindow);
            JaldaFen.DdFunc.End(MainWindowButton);

            JaldaFen_SECOND.DsFunc.End(Makousyou_UpperWindow);
            JaldaFen_SECOND.DsFunc.End(Makousyou_LowerWindow);
            JaldaFen.DdFunc.End(Makousyou_MoveToSelectButton);
            JaldaFen.DdFunc.End(Makousyou_MovetoSLGButton);
            JaldaFen.DdFunc.End(ButtonMojiTex);

            JaldaFen_SECOND.DsFunc.End(MakousyouInfoBackTex);
            JaldaFen_SECOND.DsFunc.End(ItemListButton);
            JaldaFen.DdFunc.End(TextDraw);

            SaveLoadCtrl.End();
            MakousyouCtrl.End();
            base.End();

        }

    }

    /// <summary>
    /// Draws the save slot grid and runs the save and load confirmation flow against
    /// CL17G.SaveLoadCtrl, remembering which slot is selected and which is hovered.
    /// </summary>
    public class SaveLoadMode : IDisposable
    {
        /// <summary>
        /// One button per slot: 16 are created, and DrawSaveDataParts indexes them by slot number.
        /// </summary>
        DdButton[] Buttons;
        DsSuuji DataSuuji;
        DdOrgTextDraw DataText;
        DdOrgTextDraw SetumeiTextDraw;

        /// <summary>
        /// Slot chosen by a click and awaiting the alert answer; -1 when none.
        /// </summary>
        int SelectDataNum = -1;
        /// <summary>
        /// Slot under the pointer this frame; reset to -1 at the start of each SaveMode or LoadMode
        /// and set by DrawSaveDataParts.
        /// </summary>
        int CursolDataNum = -1;

        public SaveLoadMode()
        {
            Buttons = new DdButton[16];
            for (int i = 0; i < 16; i++)
            {
                Buttons[i] = new DdButton(8, 0, 0, 512, 128, 355, 77);
                Buttons[i].SetTexUV(DdButton.ButtonStatus.NORMAL, 1280, 128 * 4);
                Buttons[i].SetTexUV(DdButton.ButtonStatus.DOWN, 1280, 128 * 5);
                Buttons[i].SetTexUV(DdButton.ButtonStatus.ON, 1280, 128 * 5);
                Buttons[i].SetTexUV(DdButton.ButtonStatus.CLICK, 1280, 128 * 5);
                Buttons[i].SetTexUV(DdButton.ButtonStatus.NOUSE_0, 0, 128 * 8);
            }
            DataText = new DdOrgTextDraw(CL17G.FontData, 0, 0, new Microsoft.Xna.Framework.Color(59, 59, 59), 100);

            Tex2D NumberTex = new Tex2D(8, 10, 0, 0, 32, 32);
            for (int i = 0; i < 10; i++)
            {
                NumberTex.SetTexUV(i, 1536 + 32 * i, 192, 32, 32);
            }
            // Digit drawer built on ten 32 px digit cells placed side by side in the texture.
            DataSuuji = new DsSuuji(NumberTex, 12);

            SetumeiTextDraw = new DdOrgTextDraw(CL17G.FontData, 0, 0, new Microsoft.Xna.Framework.Color(255, 255, 255), 100);
        }

        /// <summary>
        /// Per-frame save panel: draws every slot, opens a confirmation on a click, saves when it
        /// is accepted, then shows details for the selected or hovered slot.
        /// </summary>
        public void SaveMode(bool caninput,bool istitle_mode)
        {
            CursolDataNum = -1;
            int clicknum = -1;
            for (int i = 0; i < CL17C.NUM_SAVEDATA; i++)
            {
                // Slots are drawn even while input is blocked, so the list stays visible; only the
                // click is ignored.
                if (DrawSaveDataParts(i, 490, 70, false) && caninput && !istitle_mode)
                {
                    CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                    clicknum = i;
                    SelectDataNum = i;
                }
            }

            if (clicknum != -1)
            {
                CL17G.AlertWindowCtrlTask_Ref.SetWindow("データをセーブします。よろしいですか", false, true);
            }

            // Result 0 saves into the slot chosen earlier, then reloads the list so the new data
            // shows at once.
            if (CL17G.AlertWindowCtrlTask_Ref.Result == 0 && !istitle_mode)
            {

                CL17G.SaveLoadCtrl.Save(SelectDataNum);
                CL17G.SaveLoadCtrl.LoadControlData();

                SelectDataNum = -1;
                CL17G.AlertWindowCtrlTask_Ref.Result = -1;
            }
            else if(CL17G.AlertWindowCtrlTask_Ref.Result == 1 && !istitle_mode)
            {
                SelectDataNum = -1;
                CL17G.AlertWindowCtrlTask_Ref.Result = -1;
            }

            // A selected slot's details win over the hovered slot's.
            if (SelectDataNum != -1)
            {
                DrawDataInfoText(SelectDataNum);
            }
            else
            {
                if (CursolDataNum != -1)
                {
                    DrawDataInfoText(CursolDataNum);
                }
            }
        }

        /// <summary>
        /// Same flow as SaveMode, but empty slots are disabled and an accepted load moves to SLG.
        /// curmode names the mode being left, and x_hosei shifts the whole grid sideways.
        /// </summary>
        public void LoadMode(bool caninput, int x_hosei, CUR_MODE curmode, bool istitle_mode)
        {
            CursolDataNum = -1;

            int clicknum = -1;
            for (int i = 0; i < CL17C.NUM_SAVEDATA; i++)
            {
                if (DrawSaveDataParts(i, 490 + x_hosei, 70, true) && caninput && !istitle_mode)
                {
                    CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                    clicknum = i;
                    SelectDataNum = i;
                }
            }
            if (clicknum != -1)
            {
                CL17G.AlertWindowCtrlTask_Ref.SetWindow("データをロードします。よろしいですか", false, true);
            }

            // Result 0 loads the chosen slot, then switches to SLG and calls
            // CL17G.Interface_Ref.Enter() so the game view starts from the loaded data.
            if (CL17G.AlertWindowCtrlTask_Ref.Result == 0 && !istitle_mode)
            {

                CL17G.SaveLoadCtrl.Load(SelectDataNum);

                SelectDataNum = -1;
                CL17G.AlertWindowCtrlTask_Ref.Result = -1;
                CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.SLG, curmode);
                CL17G.Interface_Ref.Enter();

            }
            else if (CL17G.AlertWindowCtrlTask_Ref.Result == 1 && !istitle_mode)
            {
                SelectDataNum = -1;
                CL17G.AlertWindowCtrlTask_Ref.Result = -1;
            }

            if (SelectDataNum != -1)
            {
                DrawDataInfoText(SelectDataNum);
            }
            else
            {
                if (CursolDataNum != -1)
                {
                    DrawDataInfoText(CursolDataNum);
                }
            }

        }


        /// <summary>
        /// Draws one slot at its grid cell and returns true only on the frame it is clicked; as a
        /// side effect it sets CursolDataNum when the slot is hovered or pressed.
        /// </summary>
        public bool DrawSaveDataParts(int datanum,int x_hosei,int y_hosei,bool isload)
        {
            SaveLoad.SaveLoadData SaveData = CL17G.SaveLoadCtrl.SaveDataList[datanum];
            // In load mode an empty slot is put in the NOUSE_0 state so it cannot be picked.
            // Otherwise a slot left in NOUSE_0 from an earlier load view goes back to NORMAL.
            if (SaveData.IsInit && isload)
            {
                Buttons[datanum].SetButtonStatus(DdButton.ButtonStatus.NOUSE_0);
            }
            else
            {
                if (Buttons[datanum].GetButtonStatus() == DdButton.ButtonStatus.NOUSE_0)
                {
                    Buttons[datanum].SetButtonStatus(DdButton.ButtonStatus.NORMAL);
                }
            }

            // Two columns 375 px apart and rows 83 px apart; slot 5 is column 1, row 2, so it
            // draws at (x + 375, y + 166).
            x_hosei = datanum % 2 * 375 + x_hosei;
            y_hosei = datanum / 2 * 83 + y_hosei;
            bool Click = false;
            DdButton.ButtonStatus Status = Buttons[datanum].GetButtonStatusAndDraw(x_hosei, y_hosei, 255);
            if (Status == DdButton.ButtonStatus.CLICK)
            {
                Click = true;
            }
            // Any state other than NORMAL or NOUSE_0, such as ON, DOWN or CLICK, counts as the
            // pointer being on the slot.
            switch (Status)
            {
                case DdButton.ButtonStatus.NORMAL:
                    break;
                case DdButton.ButtonStatus.NOUSE_0:
                    break;
                default:
                    CursolDataNum = datanum;
                    break;
            }

            // Slot numbers shown start at 1, so slot 0 shows 1.
            DataSuuji.Draw(x_hosei + 54, y_hosei + 2, datanum + 1, 255, 0);
            if (SaveData.IsInit)
            {
                DataText.Draw("セーブ日：New Data", x_hosei + 15, y_hosei + 26);
                DataText.Draw("選択勢力：", x_hosei + 15, y_hosei + 26 + 25);
                DataText.Draw("フェイズ：", x_hosei + 15 + 212, y_hosei + 26);
            }
            else
            {
                // Month and day are padded to two digits: month 3, day 7 gives ".../03/07 ".
                string Sv = "セーブ日：" + SaveData.Year + "/";
                if (SaveData.Month < 10)
                {
                    Sv += "0";
                }
                Sv += SaveData.Month + "/";
                if (SaveData.Date < 10)
                {
                    Sv += "0";
                }
                Sv += SaveData.Date + " ";
                DataText.Draw(Sv, x_hosei + 15, y_hosei + 26);
                DataText.Draw("選択勢力：" +CL17D.GetString(FORMAT.SEIRYOKU,0, (int)DSEIRYOKU.NAME,SaveData.SeiryokuNum),
                    x_hosei + 15, y_hosei + 26 + 25);
                DataText.Draw("フェイズ：" + SaveData.Phase, x_hosei + 15 + 212, y_hosei + 26);
            }

            return Click;
        }

        /// <summary>
        /// Draws a one-line summary of a saved slot at the bottom of the screen; empty slots draw
        /// nothing.
        /// </summary>
        public void DrawDataInfoText(int listnum)
        {
            SaveLoad.SaveLoadData SaveData = CL17G.SaveLoadCtrl.SaveDataList[listnum];

            if (SaveData.IsInit)
            {
                return;
            }
            // Unlike the slot list, the date and time here are not zero-padded.
            string Time = "セーブ日時：" + SaveData.Year + "/" + SaveData.Month + "/" + SaveData.Date + " " + SaveData.Hour + "時" + SaveData.Minute + "分";
            string GLev = "";
            // Difficulty values 0 to 4 have labels; any other value leaves GLev empty.
            switch (SaveData.GameLevel)
            {
                case 0:
                    GLev = "かんたん";
                    break;
                case 1:
                    GLev = "おてがる";
                    break;
                case 2:
                    GLev = "ふつう";
                    break;
                case 3:
                    GLev = "なかなか";
                    break;
                case 4:
                    GLev = "むずかしい";
                    break;
            }
            string CClev = "";

            // Clear condition values 0 to 4 have labels; any other value leaves CClev empty.
            switch ((int)SaveData.ClearCondition)
            {
                case 0:
                    CClev = "25ターン経過時に最大勢力";
                    break;
                case 1:
                    CClev = "50ターン経過時に最大勢力";
                    break;
                case 2:
                    CClev = "最大勢力かつ2位勢力と10拠点差";
                    break;
                case 3:
                    CClev = "半数拠点の占拠";
                    break;
                case 4:
                    CClev = "全拠点の占拠";
                    break;
            }
            Time += "、ゲーム難易度：" + GLev;
            Time += "、クリア条件：" + CClev;
            Time += "、勢力：" + CL17D.GetString(FORMAT.SEIRYOKU, 0, (int)DSEIRYOKU.NAME, SaveData.SeiryokuNum);
            Time += "、ターン：" + SaveData.Phase;
            SetumeiTextDraw.Draw(Time, 17, 697);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Releases the slot buttons, digit drawer and both text drawers, then calls the empty
        /// Dispose.
        /// </summary>
        public void End()
        {
            DdFunc.End(Buttons);
            DsFunc.End(DataSuuji);
            DdFunc.End(DataText);
            DdFunc.End(SetumeiTextDraw);
            Dispose();
        }
    }



    /// <summary>
    /// Draws a grid of status panels, one MakousyouItem per CL17C.NUMMAKOUSYOU, plus two speech
    /// bubbles. The panels draw with textures owned here, so this object must outlive them.
    /// </summary>
    public class MakousyouMode : IDisposable
    {
        Tex2D BackTex;
        Tex2D ShintyokuMojiTex;
        Tex2D GageBackTex;
        List<MakousyouItem> MDataParts;
        Tex2D ActionMojiTex;
        DsMultiTex FukidasiTex;
        DdOrgTextDraw FukidashiMojiDraw;

        public MakousyouMode()
        {

            
            // Each item gets this instance and its index; the index sets the item's grid position.
            MDataParts = new List<MakousyouItem>();
            for (int i = 0; i < CL17C.NUMMAKOUSYOU; i++)
            {
                MDataParts.Add(new MakousyouItem(this, i));
            }

            ShintyokuMojiTex = new Tex2D(8, 1, 32, 16, 64, 32);
            ShintyokuMojiTex.SetTexUV(0, 1536, 448, 64, 32);

            GageBackTex = new Tex2D(8, 1, 0, 0, 256, 32);
            GageBackTex.SetTexUV(0, 1280, 800, 256, 32);

            BackTex = new Tex2D(8, 1, 0, 0, 512, 128);
            BackTex.SetTexUV(0, 768, 768, 512, 128);

            ActionMojiTex = new Tex2D(8, 4, 0, 0, 128, 32);
            for (int i = 0; i < 4; i++)
            {
                // Four label cells in a 2 by 2 block: i / 2 picks the column and i % 2 the row.
                // Cell 2 comes from (1408, 832) and cell 3 from (1408, 864).
                ActionMojiTex.SetTexUV(i, 1280 + 128 * (i / 2), 832 + 32 * (i % 2), 128, 32);
            }

            FukidasiTex = new DsMultiTex(8, 2, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 256, 128, 128, 128);
            for (int i = 0; i < 2; i++)
            {
                FukidasiTex.SetTexUV(i, 1600, 768 + 128 * i);
            }
            FukidashiMojiDraw = new DdOrgTextDraw(CL17G.FontData, 0, 0, new Microsoft.Xna.Framework.Color(60, 60, 60), 18);
        }

        /// <summary>
        /// Draws every panel, then the two bubble frames and their fixed dialogue text.
        /// </summary>
        public void MakousyouModeSyoriAndDraw()
        {
            
            for (int i = 0; i < MDataParts.Count; i++)
            {
                MDataParts[i].Draw(255);
            }

            // The same multi-texture draws both bubbles, so the frame is switched before each
            // draw.
            FukidasiTex.ChangeUseVertexNum(0);
            FukidasiTex.Draw(162, 563, 255);
            FukidasiTex.ChangeUseVertexNum(1);
            FukidasiTex.Draw(566, 563, 255);

            FukidashiMojiDraw.Draw("あれ、昨日のご飯が思い出せないぞ。\nそもそも食べた記憶すらないんだけれど。", 200, 577, 255);
            FukidashiMojiDraw.Draw("何言ってるのよリューク…って、私も思い出せないわ。本当に食べてないかもしれないわ。", 589, 577, 255);
        }


        public void Dispose()
        {
        }

        /// <summary>
        /// Releases the shared textures and text drawer, then each item's own buttons.
        /// </summary>
        public void End()
        {
            DdFunc.End(BackTex);
            DdFunc.End(ShintyokuMojiTex);
            DdFunc.End(GageBackTex);
            DdFunc.End(ActionMojiTex);
            DsFunc.End(FukidasiTex);
            DdFunc.End(FukidashiMojiDraw);
            for (int i = 0; i < MDataParts.Count; i++)
            {
                MDataParts[i].End();
            }


            Dispose();
        }


        /// <summary>
        /// One panel in the grid: holds its position and four buttons, and borrows its background,
        /// gauge and labels from the parent MakousyouMode.
        /// </summary>
        class MakousyouItem : IDisposable
        {

            int Datanum;
            int X;
            int Y;
            MakousyouMode MMode_Ref;
            DdButton[] SelButtons;


            public MakousyouItem(MakousyouMode mmode_ref,int datanum)
            {
                MMode_Ref = mmode_ref;
                Datanum = datanum;
                // Three columns 406 px apart and rows 115 px apart from (34, 56); item 4 sits at
                // (440, 171).
                X = 34+406 * (Datanum % 3);
                Y = 56+115 * (Datanum / 3);

                SelButtons = new DdButton[4];
                for (int i=0; i<4; i++)
                {
                    SelButtons[i] = new DdButton(8, 0, 0, 128, 32, 120, 30);
                    SelButtons[i].SetTexUV(DdButton.ButtonStatus.NORMAL, 1280, 768);
                    SelButtons[i].SetTexUV(DdButton.ButtonStatus.ON, 1280+128, 768);
                    SelButtons[i].SetTexUV(DdButton.ButtonStatus.DOWN, 1280 + 128, 768);
                    SelButtons[i].SetTexUV(DdButton.ButtonStatus.CLICK, 1280 + 128, 768);
                }
            }

            /// <summary>
            /// Draws the background, the 2 by 2 button block, the gauge and the labels at offsets
            /// from X, Y. Button results are not used, so the buttons only show hover states.
            /// </summary>
            public void Draw(int alpha)
            {
                MMode_Ref.BackTex.Draw(X, Y,alpha);

                SelButtons[0].GetButtonStatusAndDraw(X+118, Y + 4,alpha);
                SelButtons[1].GetButtonStatusAndDraw(X + 250, Y + 4, alpha);
                SelButtons[2].GetButtonStatusAndDraw(X + 118, Y + 38, alpha);
                SelButtons[3].GetButtonStatusAndDraw(X + 250, Y + 38, alpha);

                MMode_Ref.GageBackTex.Draw(X+118,Y+81,alpha);
                MMode_Ref.ShintyokuMojiTex.Draw(X+115, Y+72, alpha);

                // The four labels share one texture, so a cell is picked before each draw; the
                // labels line up over the buttons at offsets 115 and 247 across and 10 and 44
                // down.
                MMode_Ref.ActionMojiTex.ChangeUseVertexNum(0);
                MMode_Ref.ActionMojiTex.Draw(X + 115, Y + 10);
                MMode_Ref.ActionMojiTex.ChangeUseVertexNum(1);
                MMode_Ref.ActionMojiTex.Draw(X + 247, Y + 10);
                MMode_Ref.ActionMojiTex.ChangeUseVertexNum(2);
                MMode_Ref.ActionMojiTex.Draw(X + 115, Y + 44);
                MMode_Ref.ActionMojiTex.ChangeUseVertexNum(3);
                MMode_Ref.ActionMojiTex.Draw(X + 247, Y + 44);

            }

            public void Dispose()
            {
            }


            /// <summary>
            /// Releases only the buttons this item created; the borrowed textures are released by
            /// the parent's End.
            /// </summary>
            public void End()
            {
                DdFunc.End(SelButtons);
                Dispose();

            }



        }

    }


}
