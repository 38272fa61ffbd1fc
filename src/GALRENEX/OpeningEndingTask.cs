/*
 * Plays the logo, title menu, game-start text and ending screens as one task whose five step
 * methods sit in MainFunc. The FuncNumber values set here, 0 to 4, match those indices, and
 * CurMode holds the phase within a step. Init starts either at the logo (1) or at the title
 * fade-in (2), and StartEnding jumps to the ending (4). Each call advances timers by GV.P_Timer
 * delta time and draws. Steps 2 to 4 end by passing FadeIn_Alpha to the white fade overlay,
 * lowering it toward 0 to fade in and raising it toward 255 to fade out. The ending returns to the
 * logo through Init.
 */
using JaldaFen;
using JaldaFen_SECOND;


namespace GALRENEX
{
    public class OpeningEndingTask : Task
    {
        public enum Mode
        {
            GAMELAUNCH = 0,
            LOGO_ANIMATION,
            LOGO_STABLE,
            LOGO_FADEOUT,

            TITLE_FADEIN,
            TITLE,
            TITLE_BUTTONBLINK,

            GAMESTART_FADEIN,
            GAMESTART_MAIN,
            GAMESTART_FADEOUT,

            ENDING_FADEIN,
            ENDING_MAIN,
            ENDING_FADEOUT,
        }

        public Mode CurMode;

        DsEffectGra         LogoEffect;

        /// <summary>
        /// WaitTimer accumulates delta seconds within a phase; Logo_Alpha and FadeIn_Alpha are 0 to
        /// 255 alphas that start opaque.
        /// </summary>
        float   WaitTimer,
                Logo_Alpha = 255,
                FadeIn_Alpha = 255;

        DsMultiTex          OpeningBackTex;
        Tex2D               OpeningTitleTex;
        DsMultiTex		EndingBackTex;
        public DsMultiTex EndingMojiTex;

        DsMultiTex          RightWindowTex;

        /// <summary>
        /// SelectedButtonNum is the clicked title button, -1 for none; BlinkCount counts 0.1 s
        /// blink ticks; CurDrawMaxLine is the game-start line now fading in, at alpha
        /// CurDrawLastLineAlpha.
        /// </summary>
        int SelectedButtonNum = -1,
            BlinkCount,
            CurDrawMaxLine;
        float CurDrawLastLineAlpha;
        DsMultiButton[]     SelectButton;

        public DsMultiTex   GameStartBackTex;
        public DsMultiTex   GameStartMojiTex;

        /// <summary>
        /// IsStartOPMusic keeps Logo_1 from restarting the opening music on each call;
        /// IsFadeinMusic is the fade flag passed along with it.
        /// </summary>
        bool IsStartOPMusic,
            IsFadeinMusic;

        /// <summary>
        /// CurEndingTextNum is the ending page; EndingMojiAlpha0 is the page phase (0 fade in, 1
        /// wait for click, 2 fade out) and EndingMojiAlpha1 is the page alpha.
        /// </summary>
        int CurEndingTextNum, EndingMojiAlpha0;
        float EndingMojiAlpha1;

        public OpeningEndingTask()
        {
            MainFunc = new taskMainFunc[5];

            MainFunc[0] = this.Wait_0;
            MainFunc[1] = this.Logo_1;
            MainFunc[2] = this.Title_2;
            MainFunc[3] = this.Opening_3;
            MainFunc[4] = this.Ending_4;

            // Init runs before LogoEffect exists, which is why Init checks it for null; with
            // islogo true it starts no music and selects the logo step.
            Init(true, false);

            //ＣＰ
            LogoEffect = new DsEffectGra( CL17G.DataPathForGameData + "effect/logo");

            // オープニング
            OpeningBackTex = new DsMultiTex(10, 1, DS_MULTITEX_TYPE.FOUR, false, 1024, 256, 512, 256);
            OpeningBackTex.SetTexUV(0, 0, 0);
            OpeningTitleTex = new Tex2D(10, 1, 0, 0, 512, 64);
            OpeningTitleTex.SetTexUV(0, 1536, 128, 512, 64);

            RightWindowTex = new DsMultiTex(10, 1, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM,256, 512, 256, 256);
            RightWindowTex.SetTexUV(0, 1300, 0);

            SelectButton = new DsMultiButton[3];
            for (int i = 0; i < 3; i++)
            {
                SelectButton[i] = new DsMultiButton(10, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 128, 32, 32, 32, 145, 32, null,
                    1536, 32 * i, 1728, 32 * i);
            }

            GameStartBackTex = new DsMultiTex(10, 1, DS_MULTITEX_TYPE.FOUR, false, 1024, 256, 512, 256);
            GameStartBackTex.SetTexUV(0, 0, 721);

            // エンディング
            EndingBackTex = new DsMultiTex(13, 1, DS_MULTITEX_TYPE.FOUR, false, 1024, 256, 512, 256);
            EndingBackTex.SetTexUV(0, 0, 0);
            GameStartMojiTex = new DsMultiTex(10, 17, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT,512, 32, 128, 32);
            for (int i = 0; i < 17; i++)
            {
                GameStartMojiTex.SetTexUV(i, 1408, 768 + 32 * i);
            }

            EndingMojiTex = new DsMultiTex(13, 27, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 512, 32, 128, 32);
            for (int i = 0; i < 27; i++)
            {
                EndingMojiTex.SetTexUV(i, 1408, 32 * i);
            }
        }

        /// <summary>
        /// Resets timers, alphas and blink state and picks the start step. With islogo true it
        /// picks 1, the logo, and leaves the music to Logo_1. Otherwise it picks 2, the title
        /// fade-in, and starts the opening music at once.
        /// </summary>
        public void Init(bool islogo, bool isfadein_music)
        {
            IsFadeinMusic = isfadein_music;
            if (islogo == false)
            {
                CL17G.MusicCtrl.Play(MusicController.TYPE.OPENING_MUSIC, IsFadeinMusic);
            }

            SelectedButtonNum = -1;

            WaitTimer	= 0.0f;
            Logo_Alpha	= 255f;
            FadeIn_Alpha	= 255f;

            BlinkCount		= 0;
            CurDrawMaxLine	= 0;
            CurDrawLastLineAlpha = 0f;

            IsStartOPMusic = false;

            if (islogo == true)
            {
                FuncNumber = 1;
                if (LogoEffect != null)
                {
                    LogoEffect.CurFrame = 0;
                }
                CurMode = Mode.GAMELAUNCH;
            }
            else
            {
                FuncNumber = 2;
                CurMode = Mode.TITLE_FADEIN;
            }
        }

        /// <summary>
        /// Enters the ending step with its music fading in, the overlay opaque and the first page
        /// about to fade in.
        /// </summary>
        public void StartEnding()
        {
            CL17G.MusicCtrl.Play(MusicController.TYPE.ENDING_MUSIC, true);
            FuncNumber = 4;
            CurMode = Mode.ENDING_FADEIN;
            FadeIn_Alpha = 255f;
            CurEndingTextNum = 0;
            EndingMojiAlpha0 = 0;
            EndingMojiAlpha1 = 0;
        }

        /// <summary>
        /// Idle step, selected by setting FuncNumber to 0 when control passes to another mode.
        /// </summary>
        public void Wait_0()
        {
        }

        /// <summary>
        /// GAMELAUNCH lasts one call. The animation then advances one frame per call, three in
        /// speed mode, until IsLastFrame, and holds for just over one second. It then fades out at
        /// 400 alpha per second, about 0.64 s from 255, before switching to the title fade-in.
        /// </summary>
        public void Logo_1()
        {
            bool reset = false;
            switch (CurMode)
            {
                case Mode.GAMELAUNCH:
                    CurMode = Mode.LOGO_ANIMATION;
                    break;
                case Mode.LOGO_ANIMATION:
                    if (IsStartOPMusic == false)
                    {
                        CL17G.MusicCtrl.Play(MusicController.TYPE.OPENING_MUSIC, IsFadeinMusic);
                        IsStartOPMusic = true;
                    }

                    LogoEffect.CurFrame++;
                    if (CL17G.Debug_Ref.IsSpeedMode == true)
                    {
                        LogoEffect.CurFrame += 2;
                    }
                    if (LogoEffect.IsLastFrame() == true)
                    {
                        CurMode = Mode.LOGO_STABLE;
                    }
                    break;
                case Mode.LOGO_STABLE:
                    WaitTimer += GV.P_Timer.GetDeltaTime();
                    if (WaitTimer > 1)
                    {
                        WaitTimer = 0f;
                        CurMode = Mode.LOGO_FADEOUT;
                    }
                    break;
                case Mode.LOGO_FADEOUT:
                    Logo_Alpha -= GV.P_Timer.GetDeltaTime() * 400;
                    if (Logo_Alpha <= 0)
                    {
                        Logo_Alpha = 0f;
                        reset = true;
                        FadeIn_Alpha = 255f;

                        FuncNumber = 2;
                        CurMode = Mode.TITLE_FADEIN;
                    }
                    break;
            }
            // The draw comes after the update, so the last fade-out call draws the logo at alpha
            // 0; Logo_Alpha is restored to 255 only afterwards, ready for the next logo run.
            LogoEffect.Draw(GV.P_Layout.GetCenter_X(325), GV.P_Layout.GetCenter_Y(70), LogoEffect.CurFrame, Logo_Alpha);
            if (reset == true)
            {
                Logo_Alpha = 255f;
            }
        }

        /// <summary>
        /// Draws the title in every phase. Buttons are only drawn during the fade-in and are polled
        /// in TITLE. A click plays the select sound and starts the blink, which fades back to white
        /// from the third tick and acts on the choice from the sixteenth.
        /// </summary>
        public void Title_2()
        {
            bool bunten = false;

            switch (CurMode)
            {
                case Mode.TITLE_FADEIN:
                    FadeIn_Alpha -= GV.P_Timer.GetDeltaTime() * 400;
                    OpeningBackTex.Draw(0, 0, 255);
                    RightWindowTex.Draw(1070, 0, 255);
                    OpeningTitleTex.Draw(760, 650, 255);
                    for (int i = 0; i < 3; i++)
                    {
                        SelectButton[i].OnlyDraw(1105, 36 + 50 * i, 255);
                    }

                    if (FadeIn_Alpha <= 0)
                    {
                        FadeIn_Alpha = 0;
                        CurMode = Mode.TITLE;
                    }
                    break;
                case Mode.TITLE:
                    OpeningBackTex.Draw(0, 0, 255);
                    RightWindowTex.Draw(1070, 0, 255);
                    OpeningTitleTex.Draw(760, 650, 255);
                    for (int i = 0; i < 3; i++)
                    {
                        // The loop goes on after a click, so if several buttons report CLICK on
                        // one call the highest index is kept.
                        if (SelectButton[i].GetButtonStatusAndDraw(1105, 36 + 50 * i, 255) == DdButton.ButtonStatus.CLICK)
                        {
                            CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                            SelectedButtonNum = i;
                            CurMode = Mode.TITLE_BUTTONBLINK;
                        }
                    }

                    break;
                case Mode.TITLE_BUTTONBLINK:
                    WaitTimer += GV.P_Timer.GetDeltaTime();
                    // Turns elapsed time into whole 0.1 s ticks so that a long frame still counts
                    // each one: 0.05 carried plus a 0.27 s delta gives three ticks and leaves
                    // 0.02.
                    while (WaitTimer >= 0.1f)
                    {
                        BlinkCount++;
                        WaitTimer -= 0.1f;
                    }

                    // Even counts show the chosen button and odd counts hide it, toggling it every
                    // 0.1 s.
                    if (BlinkCount % 2 == 0)
                    {
                        bunten = true;
                    }
                    else
                    {
                        bunten = false;
                    }

                    // From the third tick, 0.3 s after the click, the overlay rises from 0 at 400
                    // per second; from the sixteenth, about 1.6 s, the choice is acted on.
                    if (BlinkCount > 2)
                    {
                        FadeIn_Alpha += GV.P_Timer.GetDeltaTime() * 400;
                        if (FadeIn_Alpha >= 255)
                        {
                            FadeIn_Alpha = 255;
                        }

                        if (BlinkCount > 15)
                        {
                            // Start enters step 3 with the overlay at 255, so Opening_3 begins by
                            // fading in; continue idles this task and moves to the load mode;
                            // close moves to the end mode.
                            switch (SelectedButtonNum)
                            {
                                case 0:		// GameStart
                                    FuncNumber = 3;
                                    CurMode = Mode.GAMESTART_FADEIN;
                                    break;
                                case 1:		// Continue
                                    FuncNumber = 0;
                                    CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.LOAD, CUR_MODE.TITLE, true);
                                    break;
                                case 2:		//　ゲーム　Close
                                    CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.END, CUR_MODE.TITLE, false);
                                    break;
                            }
                        }
                    }

                    // ------------------------
                    // 描画
                    OpeningBackTex.Draw(0, 0, 255);
                    RightWindowTex.Draw(1070, 0, 255);
                    OpeningTitleTex.Draw(760, 650, 255);
                    for (int i = 0; i < 3; i++)
                    {
                        if (SelectedButtonNum == i && bunten == false)
                        {

                        }
                        else
                        {
                            SelectButton[i].OnlyDraw(1105, 36 + 50 * i, 255);
                        }
                    }
                    break;
            }

            // --------------------------------------
            // フェードイン・アウト
            CL17G.FadeInOutCtr.DrawCall(FadeInout.COLOR.WHITE, FadeIn_Alpha);
        }
        /// <summary>
        /// Reveals the 17 game-start lines one by one after the fade-in and waits for a click once
        /// all are shown. It then fades to white and hands off to the SELECT_SEIRYOKU mode.
        /// </summary>
        public void Opening_3()
        {
            GameStartBackTex.Draw();

            switch (CurMode)
            {
                case Mode.GAMESTART_FADEIN:
                    FadeIn_Alpha -= GV.P_Timer.GetDeltaTime() * 400;
                    if (FadeIn_Alpha <= 0)
                    {
                        FadeIn_Alpha = 0;
                        CurMode = Mode.GAMESTART_MAIN;
                    }
                    break;
                case Mode.GAMESTART_MAIN:
                    // Each line fades in at 500 per second, about 0.51 s, then the alpha restarts
                    // at 0 for the next line.
                    CurDrawLastLineAlpha += GV.P_Timer.GetDeltaTime() * 500;
                    if (CurDrawLastLineAlpha >= 255)
                    {
                        CurDrawLastLineAlpha = 0;
                        CurDrawMaxLine++;
                        // The cap is 18: at 17 every line from 0 to 16 is opaque, and one more
                        // 0.51 s cycle reaches the 18 that the click check waits for.
                        if (CurDrawMaxLine > 18)
                        {
                            CurDrawMaxLine = 18;
                        }
                    }

                    for (int i = 0; i < 17; i++)
                    {
                        int a = 255;
                        if (i > CurDrawMaxLine)
                        {
                            break;
                        }
                        else if (i == CurDrawMaxLine)
                        {
                            a = (int)CurDrawLastLineAlpha;
                        }

                        GameStartMojiTex.ChangeUseVertexNum(i);
                        GameStartMojiTex.Draw(775, 51 + 36 * i, a);
                    }

                    // Clicks count only from about 18 × 0.51 ≈ 9.2 s after the fade-in ends.
                    if (CurDrawMaxLine > 17 && GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                    {
                        CurMode = Mode.GAMESTART_FADEOUT;
                    }
                    break;
                case Mode.GAMESTART_FADEOUT:
                    FadeIn_Alpha += GV.P_Timer.GetDeltaTime() * 400;
                    if (FadeIn_Alpha >= 255)
                    {
                        FadeIn_Alpha = 255;
                        CurMode = Mode.TITLE;
                        FuncNumber = 0;
                        CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.SELECT_SEIRYOKU, CUR_MODE.TITLE, false);
                    }

                    for (int i = 0; i < 17; i++)
                    {
                        GameStartMojiTex.ChangeUseVertexNum(i);
                        GameStartMojiTex.Draw(775, 51 + 36 * i, 255);
                    }
                    break;
            }
            // --------------------------------------
            // フェードイン・アウト
            CL17G.FadeInOutCtr.DrawCall(FadeInout.COLOR.WHITE, FadeIn_Alpha);
        }

        /// <summary>
        /// Shows five pages of ending text over the ending background. Each page fades in at 300
        /// per second (about 0.85 s), waits for a left click and fades out again. After the fifth
        /// page the whole screen fades to white.
        /// </summary>
        public void Ending_4()
        {
            EndingBackTex.Draw();
            // ------------------------------------------------
            switch (CurMode)
            {
                case Mode.ENDING_FADEIN:
                    FadeIn_Alpha -= GV.P_Timer.GetDeltaTime() * 400;
                    if (FadeIn_Alpha <= 0)
                    {
                        FadeIn_Alpha = 0;
                        CurMode = Mode.ENDING_MAIN;
                    }
                    break;
                case Mode.ENDING_MAIN:
                    switch (EndingMojiAlpha0)
                    {
                        case 0:
                            EndingMojiAlpha1 += GV.P_Timer.GetDeltaTime() * 300;
                            if (EndingMojiAlpha1 > 255)
                            {
                                EndingMojiAlpha1 = 255;
                                EndingMojiAlpha0 = 1;
                            }
                            break;
                        case 1:
                            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                            {
                                EndingMojiAlpha0 = 2;
                            }
                            break;
                        case 2:
                            EndingMojiAlpha1 -= GV.P_Timer.GetDeltaTime() * 300;
                            if (EndingMojiAlpha1 < 0)
                            {
                                EndingMojiAlpha1 = 0;
                                EndingMojiAlpha0 = 0;

                                CurEndingTextNum++;
                                if (CurEndingTextNum == 5)
                                {
                                    CurMode = Mode.ENDING_FADEOUT;
                                }
                            }
                            break;
                    }

                    int cur1 = 0, cur2 = 0;
                    // Page ranges are half-open entry indices: 0–2, 2–10, 10–18, 18–23 and 23–26,
                    // so page 1 draws entries 2 to 9. When the count has just reached 5, no case
                    // matches, both stay 0 and nothing is drawn.
                    switch (CurEndingTextNum)
                    {
                        case 0:
                            cur1 = 0;
                            cur2 = 2;
                            break;
                        case 1:
                            cur1 = 2;
                            cur2 = 10;
                            break;
                        case 2:
                            cur1 = 10;
                            cur2 = 18;
                            break;
                        case 3:
                            cur1 = 18;
                            cur2 = 23;
                            break;
                        case 4:
                            cur1 = 23;
                            cur2 = 26;
                            break;
                    }

                    int j2 = 0;
                    // j2 numbers the rows within a page, 40 pixels apart from y 140, so page 1's
                    // eighth row sits at y 420.
                    for (int i = cur1; i < cur2; i++)
                    {
                        EndingMojiTex.ChangeUseVertexNum(i);
                        EndingMojiTex.Draw(790, 140 + 40 * j2, EndingMojiAlpha1);
                        j2++;
                    }

                    break;
                case Mode.ENDING_FADEOUT:
                    FadeIn_Alpha += GV.P_Timer.GetDeltaTime() * 400;
                    if (FadeIn_Alpha >= 255)
                    {
                        // Returns to the logo step with the opening music fading in; Init also
                        // resets FadeIn_Alpha to 255, so the overlay stays opaque on this call.
                        Init(true, true);
                    }
                    break;
            }

            // --------------------------------------
            // フェードイン・アウト
            CL17G.FadeInOutCtr.DrawCall(FadeInout.COLOR.WHITE, FadeIn_Alpha);
        }

        /// <summary>
        /// Releases every effect, texture and button made in the constructor before the base task
        /// ends; the Tex2D title goes through DdFunc.
        /// </summary>
        public override void End()
        {
            DsFunc.End(LogoEffect);
            DsFunc.End(OpeningBackTex);
            DdFunc.End(OpeningTitleTex);
            DsFunc.End(EndingBackTex);
            DsFunc.End(RightWindowTex);
            DsFunc.End(SelectButton);
            DsFunc.End(GameStartBackTex);
            DsFunc.End(GameStartMojiTex);
            DsFunc.End(EndingMojiTex);

            base.End();
        }
    }
}
