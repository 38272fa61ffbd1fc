/*
 * Draws three parts of the strategy screen's interface with the game's own texture, button and
 * text classes: a pair of three-line info panels, a pre-game window where the scenario, difficulty
 * level and clear condition are chosen, and the message bar at the bottom of the screen. Each
 * class builds its drawing objects in its constructor. Each is driven by one call per frame to
 * Draw or DrawAndMainFunc, and End releases the objects. The selection window reads and writes the
 * shared GAMEGLOBAL settings. The message bar sends news, timed notices and cursor-hover details
 * through a nested class, which decides whether a new message may replace the current one and
 * fades each message out over time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;

using JaldaFen;
using JaldaFen_SECOND;

namespace GALRENEX
{
    //CL18で書き換え。

    //--------------------------------------------------------------------
    //　SLG時の情報表示インターフェース　
    //--------------------------------------------------------------------
    public class LWRInfoInterface : IDisposable
    {
        /// <summary>
        /// Panel states. Draw only tests for NOT_SELECTED, so any other value makes the panel
        /// visible.
        /// </summary>
        public enum INTERFACE_MODE_SUB
        {
            NOT_SELECTED,
            UNIT_SELECT,
            AREA_SELECT,
        }

        /// <summary>
        /// One state per panel. Index 0 is the left panel and index 1 is the right panel, which
        /// also draws the arrow. The constructor sets both to AREA_SELECT, so both panels show from
        /// the first Draw.
        /// </summary>
        public INTERFACE_MODE_SUB[] SubMode;

        Tex2D BackTex;
        DsMultiTex YajirusiTex;
        /// <summary>
        /// Three text lines per panel, indexed as [panel, line]. The dimensions must match the 2
        /// and 3 loop bounds used in SetMessageAndInterface and Draw.
        /// </summary>
        string[,] InterfaceMessage;
        DdOrgTextDraw TextDraw;             //SLGで使用するテキスト描画クラス。


        //---------------------------------------------------------
        //
        //  初期化
        //
        //---------------------------------------------------------
        public LWRInfoInterface()
        {

            //SetMessageAndInterfaceを呼ばないとSLGのインターフェースは表示されない

            //初期化
            SubMode = new INTERFACE_MODE_SUB[2];

            for (int i = 0; i < 2; i++ )
            {
                SubMode[i] = INTERFACE_MODE_SUB.AREA_SELECT;
            }

            // One background texture serves both panels. Draw places it at two x positions.
            BackTex = new Tex2D(7, 1, 0, 0, 256, 128);
            BackTex.SetTexUV(0, 0,128, 256, 128);

            YajirusiTex = new DsMultiTex(7, 1, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 32, 32, 32, 16);
            YajirusiTex.SetTexUV(0, 640, 32);

            TextDraw = new DdOrgTextDraw(CL17G.FontData, 0, 0, new Microsoft.Xna.Framework.Color(59, 59, 59), 100);
            
            //メッセージの初期化
            InterfaceMessage = new string[2,3];
            // Empties all six slots first, so no slot is left null before the sample lines below
            // overwrite them.
            for (int tate_loop = 0; tate_loop < 2; tate_loop++)
            {
                for (int yoko_loop = 0; yoko_loop < 3; yoko_loop++)
                {
                    InterfaceMessage[tate_loop,yoko_loop] = "";
                }
            }

            // Sample lines loaded into both panels, so each panel has text before a caller
            // supplies real content.
            string[] dousa_mes = 
            {
                "耐久値\u3000：45/56",
                "耐久値\u3000：45/56",
                "耐久値\u3000：45/56"
            };

            SetMessageAndInterface(0, dousa_mes, false);
            SetMessageAndInterface(1, dousa_mes, false);


        }


        /// <summary>
        /// num_interface must be 0 or 1, and mes_set must hold at least three strings: indexes 0 to
        /// 2 are copied and any extra entries are ignored. With isend true, the stored text is kept
        /// but the panel is hidden until a later call with isend false shows it again.
        /// </summary>
        public void SetMessageAndInterface(int num_interface,string[] mes_set, bool isend)
        {
            if (isend)
            {
                //メッセージの終了。背景描画、メッセージの描画をやめる
                SubMode[num_interface] = INTERFACE_MODE_SUB.NOT_SELECTED;
            }
            else
            {
                SubMode[num_interface] = INTERFACE_MODE_SUB.AREA_SELECT;

                for (int yoko_loop = 0; yoko_loop < 3; yoko_loop++)
                {
                    InterfaceMessage[num_interface, yoko_loop] = mes_set[yoko_loop];
                }
            }
        }

        public void Draw()
        {
            
            //状態０は未選択、１はユニット選択時、２はマス選択時
            if (SubMode[0] != INTERFACE_MODE_SUB.NOT_SELECTED)
            {
                BackTex.Draw(218, 622, 255);

                for (int i = 0; i < 3; i++)
                {
                    TextDraw.Draw(InterfaceMessage[0, i], 242, 646 + 25 * i);
                }
            }

            if (SubMode[1] != INTERFACE_MODE_SUB.NOT_SELECTED)
            {
                BackTex.Draw(485, 622, 255);

                for (int i = 0; i < 3; i++)
                {
                    TextDraw.Draw(InterfaceMessage[1, i], 509, 646 + 25 * i);
                }

                // Drawn after the right panel's text, at a point left of that panel's background
                // (x 466 against 485).
                YajirusiTex.Draw(466, 666, 255f);

            }

        }

        public void Dispose()
        {

        }

        /// <summary>
        /// Releases the background, arrow and text drawer. Draw must not be called after this.
        /// </summary>
        public void End()
        {
            DdFunc.End(BackTex);
            DsFunc.End(YajirusiTex);
            DdFunc.End(TextDraw);

            Dispose();
        }

    }

    //--------------------------------------------------------------------
    //　レベル、シナリオ、勝利条件変更画面　
    //--------------------------------------------------------------------

    public class GameLevelAndClearConditionWindow : IDisposable
    {
        /// <summary>
        /// Adds up during status 0 to delay input. It is set back to 0 when the window finishes.
        /// </summary>
        float FirstTimer;
        /// <summary>
        /// One alpha shared by every part of the window. It is set to 255 while in status 0 and
        /// lowered only during status 2.
        /// </summary>
        int Alpha;

        /// <summary>
        /// -1 means waiting to start, 0 means input locked after starting, 1 means accepting input,
        /// and 2 means closing after OK was clicked. Only DrawAndMainFunc changes it, and the
        /// caller sees it only through IsCanSelect.
        /// </summary>
        int Status = -1;
        
        DsMultiTex WindowTex;
        DsMultiTex FrontTex;
        /// <summary>
        /// A button's list index is the value written to GAMEGLOBAL. The lists hold 3, 5 and 5
        /// buttons, so those counts bound the valid scenario, level and condition values.
        /// </summary>
        List<DdButton> ModeSenarioButtonList;
        List<DdButton> LevelButtonList;
        List<DdButton> ClearConditionButtonList;

        DdOrgTextDraw MessageText;

        DdButton OKButton;

        public GameLevelAndClearConditionWindow()
        {
            Alpha = 0;

            WindowTex = new DsMultiTex(13, 1, DS_MULTITEX_TYPE.FOUR,true, 512, 256, 256, 256);
            WindowTex.SetTexUV(0, 0, 1024);

            // Holds two UV sets: 0 for the heading above the condition row and 1 for the image
            // drawn after that row. ChangeUseVertexNum picks the set the next Draw uses.
            FrontTex = new DsMultiTex(13,2, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 512, 64, 256, 64);
            FrontTex.SetTexUV(0, 768, 1024);
            FrontTex.SetTexUV(1, 768, 1152);

            //３つのボタン。座標さんこーたい。内容は横スクロールメニューにしても良かったんだが、ちと表示枠が足りないかなぁと思ったのでボタンにした。

            ModeSenarioButtonList = new List<DdButton>();
            for (int i = 0; i < 3; i++)
            {
                // Every scenario button shares the same state images. Only the label texture
                // attached below differs per button.
                ModeSenarioButtonList.Add(new DdButton(13, 0,0, 256, 64, 212, 54, null));

                ModeSenarioButtonList[i].SetTexUV(DdButton.ButtonStatus.NORMAL, 768, 1400);
                ModeSenarioButtonList[i].SetTexUV(DdButton.ButtonStatus.ON, 1024, 1400);
                ModeSenarioButtonList[i].SetTexUV(DdButton.ButtonStatus.DOWN, 1024, 1400);
                ModeSenarioButtonList[i].SetTexUV(DdButton.ButtonStatus.CLICK, 1024, 1400);
                ModeSenarioButtonList[i].SetTexUV(DdButton.ButtonStatus.SELECTED, 1280, 1400);

                Tex2D tex = new Tex2D(13, 1, 0, 0, 256, 32);
                // Each label is read 256 pixels further right per index, so button 0 reads u 768,
                // button 1 reads 1024 and button 2 reads 1280.
                tex.SetTexUV(0, 768 + 256 * i, 1472, 256, 32);

                ModeSenarioButtonList[i].SetInterfaceTex(tex, 0, 21);
            }

            LevelButtonList = new List<DdButton>();
            for (int i = 0; i < 5; i++)
            {
                // Level and condition buttons use the same size and images. Only their positions
                // and the values they write differ.
                LevelButtonList.Add(new DdButton(13, 0, 0, 128, 64, 124, 54, null));
                LevelButtonList[i].SetTexUV(DdButton.ButtonStatus.NORMAL, 768, 1088);
                LevelButtonList[i].SetTexUV(DdButton.ButtonStatus.ON, 896, 1088);
                LevelButtonList[i].SetTexUV(DdButton.ButtonStatus.DOWN, 896, 1088);
                LevelButtonList[i].SetTexUV(DdButton.ButtonStatus.CLICK, 896, 1088);
                LevelButtonList[i].SetTexUV(DdButton.ButtonStatus.SELECTED, 1024, 1088);
            }

            ClearConditionButtonList = new List<DdButton>();
            for (int i = 0; i < 5; i++)
            {
                ClearConditionButtonList.Add(new DdButton(13, 0, 0, 128, 64, 124, 54, null));
                ClearConditionButtonList[i].SetTexUV(DdButton.ButtonStatus.NORMAL, 768, 1088);
                ClearConditionButtonList[i].SetTexUV(DdButton.ButtonStatus.ON, 896, 1088);
                ClearConditionButtonList[i].SetTexUV(DdButton.ButtonStatus.DOWN, 896, 1088);
                ClearConditionButtonList[i].SetTexUV(DdButton.ButtonStatus.CLICK, 896, 1088);
                ClearConditionButtonList[i].SetTexUV(DdButton.ButtonStatus.SELECTED, 1024, 1088);
            }

            // The OK button has no SELECTED image, because it is only clicked and never marked.
            OKButton = new DdButton(13, 0,0, 256, 64, 191, 43, null);
            OKButton.SetTexUV(DdButton.ButtonStatus.NORMAL, 768, 1216);
            OKButton.SetTexUV(DdButton.ButtonStatus.ON, 1024, 1216);
            OKButton.SetTexUV(DdButton.ButtonStatus.DOWN, 1024, 1216);
            OKButton.SetTexUV(DdButton.ButtonStatus.CLICK, 1024, 1216);

            MessageText = new DdOrgTextDraw(CL17G.FontData, 0, 0, new Microsoft.Xna.Framework.Color(59, 59, 59),60,24);

        }


        /// <summary>
        /// Call once per frame. Returns true only on the frame the closing fade ends. By then
        /// Status is back to -1, so the next call starts the window over with default settings.
        /// </summary>
        public bool DrawAndMainFunc()
        {
            // Index of the option whose description is shown under each row. Each starts at -1 and
            // is set by the rules in the button loops.
            int DrawLevel = -1;
            int DrawSenarioMode = -1;
            int DrawClearCondition = -1;

            // Top y of the window. Every other y position is an offset from it: for example, the
            // scenario row is at 98 + 62 = 160.
            float timer_top = 98;

            //まずはインターフェースに対しての描画、イベントの処理をやる。
            switch (Status)
            {
                // First call only. Resets the settings and button states, then initialises the
                // game. Drawing continues in this same call with Status already 0, so the buttons
                // are drawn locked on this frame.
                case -1:
                    {
                        StartFunc();
                        GAMEGLOBAL.Init(true);          //ゲーム初期化。乱数取得とかその辺。

                        Status = 0;
                    }
                    break;
                case 0:         //初期フェードイン
                    {

                        // Adds 300 per second, with each frame's share truncated. At 60 fps this
                        // is about 5 per frame, so input unlocks after roughly 52 frames, about
                        // 0.85 seconds.
                        FirstTimer += (int)(GV.P_Timer.GetDeltaTime() * 300);

                        if (FirstTimer > 255)
                        {
                            Status = 1;
                        }

                        Alpha = 255;
                    }
                    break;

                case 2:         //終了フェードアウト

                    // At 300 per second, alpha falls from 255 below zero in about 0.85 seconds.
                    Alpha -= (int)(GV.P_Timer.GetDeltaTime() * 300);

                    if (Alpha < 0)
                    {
                        // Clearing the timer and alpha lets the window run again from the start.
                        FirstTimer = 0;
                        Alpha = 0;
                        Status = -1;
                        return true;
                    }

                    break;
            }

            // The frame is drawn before any button so the buttons appear on top of it.
            WindowTex.Draw(305, (int)timer_top, Alpha);

            //きたきた　まずはシナリオモード

            for (int loop = 0; loop < ModeSenarioButtonList.Count; loop++)
            {

                //ボタン押せない状態の描画
                if (Status == 0 || Status == 2)
                {
                    
                    // While locked, the description shows the current global value. The matching
                    // button is drawn with first argument 8 and the others with 0, and no input is
                    // read.
                    DrawSenarioMode = GAMEGLOBAL.GameSenarioMode;
                    ModeSenarioButtonList[loop].Alpha = Alpha;
                    
                    if (DrawSenarioMode == loop)
                    {
                        // Buttons are 217 pixels apart, at x 315, 532 and 749.
                        ModeSenarioButtonList[loop].OnlyDraw(8, 315 + loop * 217, (int)timer_top + 62, Alpha);
                    }
                    else
                    {
                        ModeSenarioButtonList[loop].OnlyDraw(0, 315 + loop * 217, (int)timer_top + 62, Alpha);
                    }
                   
                }
                else
                {
                    // This call draws the button and also returns its input state for this frame.
                    DdButton.ButtonStatus bs = ModeSenarioButtonList[loop].GetButtonStatusAndDraw(315 + loop * 217, (int)timer_top + 62, Alpha);

                    if (bs == DdButton.ButtonStatus.CLICK)
                    {
                        CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                        // The old button is cleared through the current global value, so
                        // GameSenarioMode must already be a valid index (0 to 2). StartFunc
                        // guarantees this before input is enabled.
                        ModeSenarioButtonList[GAMEGLOBAL.GameSenarioMode].SetButtonStatus(DdButton.ButtonStatus.NORMAL);

                        GAMEGLOBAL.GameSenarioMode = loop;

                        ModeSenarioButtonList[GAMEGLOBAL.GameSenarioMode].SetButtonStatus(DdButton.ButtonStatus.SELECTED);

                        // Initialises the game again, because the chosen scenario changed.
                        GAMEGLOBAL.Init(true);
                    }

                    // Shows the selected option's description, unless an earlier rule in this loop
                    // already set one.
                    if (bs == DdButton.ButtonStatus.SELECTED && DrawSenarioMode == -1)
                    {
                        DrawSenarioMode = loop;
                    }

                    // With a mouse, hovering overrides the selection, and a later hovered button
                    // wins. On touch screens hover is ignored, so the description stays on the
                    // selected option.
                    if (ModeSenarioButtonList[loop].IsCursolOn())        //ボタンカーソルが入っていると選択状態
                    {
                        if (!GV.IsTouchScreen)
                        {
                            DrawSenarioMode = loop;
                        }
                    }
                }

            }

            //つぎはレベル

            for (int loop = 0; loop < LevelButtonList.Count; loop++)
            {

                //ボタン押せない状態の描画
                if (Status == 0 || Status == 2)
                {

                    DrawLevel = GAMEGLOBAL.GameLevel;
                    LevelButtonList[loop].Alpha = Alpha;

                    if (DrawLevel == loop)
                    {
                        // Level buttons are 131 pixels apart, at x 315, 446, 577, 708 and 839, one
                        // row 128 pixels below the scenario row.
                        LevelButtonList[loop].OnlyDraw(8, 315 + loop * 131, (int)timer_top + 62 + 128);
                    }
                    else
                    {
                        LevelButtonList[loop].OnlyDraw(0, 315 + loop * 131, (int)timer_top + 62 + 128);
                    }

                }
                else
                {
                    DdButton.ButtonStatus bs = LevelButtonList[loop].GetButtonStatusAndDraw(315 + loop * 131, (int)timer_top + 62 + 128, Alpha);

                    if (bs == DdButton.ButtonStatus.CLICK)
                    {
                        CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                        // GameLevel must be 0 to 4 here, or the list index throws.
                        LevelButtonList[GAMEGLOBAL.GameLevel].SetButtonStatus(DdButton.ButtonStatus.NORMAL);

                        GAMEGLOBAL.GameLevel = loop;

                        LevelButtonList[GAMEGLOBAL.GameLevel].SetButtonStatus(DdButton.ButtonStatus.SELECTED);
                    }

                    if (bs == DdButton.ButtonStatus.SELECTED && DrawLevel == -1)
                    {
                        DrawLevel = loop;
                    }

                    if (LevelButtonList[loop].IsCursolOn())        //ボタンカーソルが入っていると選択状態
                    {
                        if (!GV.IsTouchScreen)
                        {
                            DrawLevel = loop;
                        }
                    }
                }

            }


            //つぎはゲーム終了条件

            FrontTex.ChangeUseVertexNum(0);
            // Heading drawn above the condition row, using UV set 0.
            FrontTex.Draw(331, (int)timer_top + 75 + 128, Alpha);      //ゲーム終了条件見出し

            for (int loop = 0; loop < ClearConditionButtonList.Count; loop++)
            {

                //ボタン押せない状態の描画
                if (Status == 0 || Status == 2)
                {

                    // The CLEAR_CONDITION values must cast to 0 to 4 in button order, because the
                    // same int indexes the button list.
                    DrawClearCondition = (int)GAMEGLOBAL.ClearCondition;
                    ClearConditionButtonList[loop].Alpha = Alpha;

                    if (DrawClearCondition == loop)
                    {
                        ClearConditionButtonList[loop].OnlyDraw(8, 315 + loop * 131, (int)timer_top + 189 + 128);
                    }
                    else
                    {
                        ClearConditionButtonList[loop].OnlyDraw(0, 315 + loop * 131, (int)timer_top + 189 + 128);
                    }

                }
                else
                {
                    DdButton.ButtonStatus bs = ClearConditionButtonList[loop].GetButtonStatusAndDraw(315 + loop * 131, (int)timer_top + 189 + 128, Alpha);

                    if (bs == DdButton.ButtonStatus.CLICK)
                    {
                        CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                        // Clears the old highlight through the current condition before the new
                        // value is stored.
                        ClearConditionButtonList[(int)GAMEGLOBAL.ClearCondition].SetButtonStatus(DdButton.ButtonStatus.NORMAL);

                        GAMEGLOBAL.ClearCondition = (CLEAR_CONDITION)loop;

                        ClearConditionButtonList[(int)GAMEGLOBAL.ClearCondition].SetButtonStatus(DdButton.ButtonStatus.SELECTED);
                    }

                    if (bs == DdButton.ButtonStatus.SELECTED && DrawClearCondition == -1)
                    {
                        DrawClearCondition = loop;
                    }

                    if (ClearConditionButtonList[loop].IsCursolOn())        //ボタンカーソルが入っていると選択状態
                    {
                        if (!GV.IsTouchScreen)
                        {
                            DrawClearCondition = loop;
                        }

                    }
                }

            }


            FrontTex.ChangeUseVertexNum(1);
            // Second FrontTex image, using UV set 1, drawn just below the condition buttons.
            FrontTex.Draw(326, (int)timer_top + 200 + 128, Alpha);

            //最後にOKボタン

            switch (Status)
            {
                // OK stays locked in status 0 and 2, with different first arguments. Clicking it
                // in status 1 moves to status 2, and the closing fade starts on the next call.
                case 0:
                    OKButton.OnlyDraw(0, 782, (int)timer_top + 331 + 128, Alpha);
                    break;
                case 2:
                    OKButton.OnlyDraw(7, 782, (int)timer_top + 331 + 128, Alpha);
                    break;
                default:
                    {

                        if (OKButton.GetButtonStatusAndDraw(782, (int)timer_top + 331 + 128, Alpha) == DdButton.ButtonStatus.CLICK)
                        {
                            CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                            Status = 2;
                        }

                    }
                    break;

            }


            //メッセージの描画

            //シナリオモード

            string mes = "";

            // mes is reused by all three sections. Each switch overwrites it only for an index
            // from 0 to 4.
            switch (DrawSenarioMode)
            {
                case 0:
                    mes = "リーゼルファ王国の国王失そう、そして中央議会のクーデターがきっかけとなり\n各地の勢力が独立。長きに渡る戦乱の幕があけたのだった。";
                    break;
                case 1:
                    mes = "危機状態にあった国王一族は勢力建て直しに成功。王党派の各勢力と結束し、逆に\n中央議会をじりじりと追い詰めていく。勝負はあったかのように見えたのだが…";
                    break;
                case 2:
                    mes = "王党派勢力の結束の悪さにより中央議会は勢力を盛り返す。一方で島東部では\n急成長を遂げる勢力が現れ、戦乱は新たな局面を迎えるのだった。";
                    break;
                case 3:
                    mes = "高難度なゲーム難易度です。敵勢力はプレイヤー勢力を目の敵にして行動します。\n既にこのゲームをプレイしたことがある方におすすめです。";
                    break;
                case 4:
                    mes = "最高のゲーム難易度です。敵勢力には各パラメータに補正がかかる上、プレイヤー\n勢力に容赦なく行動してきます。難度の高いゲームが好きな方におすすめです。";
                    break;
            }

            // Description y positions, with timer_top at 98: scenario at 231, level at 359 and
            // condition at 486.
            MessageText.Draw(mes, 323, (int)timer_top + 133, Alpha);

            //ゲームレベル

            switch (DrawLevel)
            {
                case 0:
                    mes = "最も低い難易度です。敵勢力の行動が控えめになります。\n軽くプレイしたい人におすすめです。";
                    break;
                case 1:
                    mes = "比較的簡単な難易度です。プレイヤー勢力へのアクションが若干少なくなります。\n始めてこのゲームをプレイする方や、さくさくゲームを進めたい方におすすめです。";
                    break;
                case 2:
                    mes = "標準的なゲーム難易度です。敵勢力は積極的に勢力を広げようと動いてきます。\nじっくりとSLGをプレイするのが好きな方におすすめです。";
                    break;
                case 3:
                    mes = "高難度なゲーム難易度です。敵勢力はプレイヤー勢力を目の敵にして行動します。\n既にこのゲームをプレイしたことがある方におすすめです。";
                    break;
                case 4:
                    mes = "最高のゲーム難易度です。敵勢力には各パラメータに補正がかかる上、プレイヤー\n勢力に容赦なく行動してきます。難度の高いゲームが好きな方におすすめです。";
                    break;
            }

            MessageText.Draw(mes, 323, (int)timer_top + 133 + 128, Alpha);

            //ゲームの終わり方

            switch (DrawClearCondition)
            {
                case 0:
                    mes = "25ターン経過時にもっとも多くの拠点を所有しているとゲームクリアとなります。\n短い時間でプレイしたい人向けの条件です。";
                    break;
                case 1:
                    mes = "50ターン経過時にもっとも多くの拠点を所有しているとゲームクリアとなります。\nそこそこじっくりプレイしたい人向けの条件です。";
                    break;
                case 2:
                    mes = "自勢力の所有数が全勢力の中で最多かつ2位と20以上の差があるとゲームクリア\nとなります。このゲームにおける標準的なクリア条件です。";
                    break;
                case 3:
                    mes = "リーゼルファ島の半分の拠点を占拠したときにゲームクリアとなります。\nじっくりプレイしたい人向けのクリア条件です。";
                    break;
                case 4:
                    mes = "リーゼルファ島の全拠点を占拠したときにゲームクリアとなります。時間がかかる\nので完全にやりきらないと気がすまないプレイヤー以外にはおすすめできません。";
                    break;
            }

            MessageText.Draw(mes, 323, (int)timer_top + 260 + 128, Alpha);
            

            // The window is still open.
            return false;
        }

        //開始時固定処理
        public void StartFunc()
        {
            //ゲームレベルとクリア条件、ボタンの選択状態を初期化

            GAMEGLOBAL.GameLevel = 2;
            // Defaults: level 2 and condition TOP. ClearConditionButtonList[2] is marked below, so
            // the highlight matches the setting only while TOP casts to 2.
            GAMEGLOBAL.ClearCondition = CLEAR_CONDITION.TOP;

            // Clears every highlight first, so exactly one button per row ends up SELECTED.
            for (int i = 0; i < ModeSenarioButtonList.Count; i++)
            {
                ModeSenarioButtonList[i].SetButtonStatus(DdButton.ButtonStatus.NORMAL);
            }

            // The highlighted scenario and GameSenarioMode both start at 0.
            GAMEGLOBAL.GameSenarioMode = 0;
            ModeSenarioButtonList[0].SetButtonStatus(DdButton.ButtonStatus.SELECTED);


            for (int i = 0; i < LevelButtonList.Count; i++)
            {
                LevelButtonList[i].SetButtonStatus(DdButton.ButtonStatus.NORMAL);
            }

            // Matches GameLevel = 2 set above.
            LevelButtonList[2].SetButtonStatus(DdButton.ButtonStatus.SELECTED);


            for (int i = 0; i < ClearConditionButtonList.Count; i++)
            {
                ClearConditionButtonList[i].SetButtonStatus(DdButton.ButtonStatus.NORMAL);
            }

            ClearConditionButtonList[2].SetButtonStatus(DdButton.ButtonStatus.SELECTED);

        }

        /// <summary>
        /// True only before the first DrawAndMainFunc call, or after the window has closed and
        /// returned true.
        /// </summary>
        public bool IsCanSelect()
        {
            if (Status == -1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Releases the textures, the scenario, level and condition buttons, the OK button and the
        /// message text. The window should not be drawn after this.
        /// </summary>
        public void End()
        {
            DsFunc.End(FrontTex);
            DsFunc.End(WindowTex);
            DdFunc.End(ModeSenarioButtonList);
            DdFunc.End(LevelButtonList);
            DdFunc.End(ClearConditionButtonList);
            DdFunc.End(OKButton);
            DdFunc.End(MessageText);

            Dispose();
        }

        public void Dispose()
        {

        }

    }

    //--------------------------------------------------------------------
    //　SLG部画面下ウィンドウ　
    //--------------------------------------------------------------------
    public class LWR_SLGInfoWindow : IDisposable
    {
        /// <summary>
        /// A single strip 1024 wide and 32 high, drawn at y 694.
        /// </summary>
        Tex2D BackTex;              //背景テクスチャ

        DdOrgTextDraw TextDraw;             //SLGで使用するテキスト描画クラス。

        /// <summary>
        /// Holds the current message, its kind and its fade state. Draw reads it every frame.
        /// </summary>
        LWR_MessagePart MesPart;            //メッセージの表示に関して、フロートや処理が入り組むのでここに。

        //---------------------------------------------------------
        //
        //  初期化
        //
        //---------------------------------------------------------
        public LWR_SLGInfoWindow()
        {
            BackTex = new Tex2D(10, 1, 0, 0, 1024, 32);
            BackTex.SetTexUV(0, 0, 1536, 1024, 32);

            TextDraw = new DdOrgTextDraw(CL17G.FontData, 0, 0, new Microsoft.Xna.Framework.Color(59, 59, 59),150);

            // The MesPart constructor calls Init, so the bar starts empty and idle.
            MesPart = new LWR_MessagePart();
        }

        /// <summary>
        /// Sends a timed notice (type 1). SetMessage accepts type 1 in every state, so the notice
        /// always replaces what is showing.
        /// </summary>
        public void StartDrawing(string mes)
        {
            MesPart.SetMessage(mes, 1);
        }

        /// <summary>
        /// Sends the comment text of the given faction's listed action as news (type 0). Showing
        /// news ends immediately once its 0.3 second hold runs out.
        /// </summary>
        public void StartDrawing_ActionExplanation(int snum,int listnum)
        {
            MesPart.SetMessage(CL17D.GetString(FORMAT.ACTION, 0, DACTION.COMMENT, GAMEGLOBAL.SDataList[snum].ActionList[listnum].CL17D_Num ), 0);
        }

        /// <summary>
        /// The player's faction as attacker takes precedence over the player's own point being
        /// taken. If neither side is the player, there is no sound and no message.
        /// </summary>
        public void StartDrawing_PointClear(int heishi_snum,int po_snum)
        {
            bool is_sup = false;
            string mes = "";

            if (heishi_snum == GAMEGLOBAL.PlayerSeiryoku)          //自勢力兵士の場合
            {
                CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SLG_AREACLEAR);
                mes = CL17D.GetString(FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME, heishi_snum) + "が" + CL17D.GetString(FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME, po_snum) + "の拠点を攻略しました。";
                is_sup = true;
            }
            else if (po_snum == GAMEGLOBAL.PlayerSeiryoku)      //自勢力拠点の場合
            {
                CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.STRATEGY_FAULT);
                mes = CL17D.GetString(FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME, heishi_snum) + "によりの自勢力拠点を攻略されました。";
                is_sup = true;
            }

            if (is_sup)
            {
                StartDrawing(mes);
            }

        }

        public void Init()
        {
            MesPart.Init();
        }
        
        /// <summary>
        /// Calc runs first to advance fades. The text and alpha are then read once, so hover text
        /// set later in this call appears from the next frame.
        /// </summary>
        public void Draw()
        {
            MesPart.Calc();

            string Mes = MesPart.MessageForDraw;
            int Mes_alpha = MesPart.TextAlpha;

            // Hover details are built only when the bar is idle or already showing hover text, so
            // news and notices are never overwritten by them.
            if (MesPart.Type == -1 || MesPart.Type == 2)
            {

                if (CL17G.Interface_Ref.RightMode == MainInterface.INTERFACE_MODE_RIGHT.OPTION)
                {
                    string set_mes = "いいよ";
                    // A cursored point takes priority over a cursored unit.
                    if (GAMEGLOBAL.CurCursoledPoint != -1)  //カーソルが拠点に載っている場合
                    {
                        MapPoint point = GAMEGLOBAL.MapPo[GAMEGLOBAL.CurCursoledPoint];
                        set_mes = "所属:" + CL17D.GetString(FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME, point.CurSeiryoku) +
                            ", 耐久値:" + point.Taikyuu.ToString();

                        // Friendliness is shown only for factions that are neither the player nor
                        // the independent faction.
                        if (point.CurSeiryoku != GAMEGLOBAL.PlayerSeiryoku && point.CurSeiryoku != CL17C.DOKURITU_SEIRYOKU)
                        {
                            set_mes += ", 友好度:" + GAMEGLOBAL.Yuukoudo[GAMEGLOBAL.PlayerSeiryoku, point.CurSeiryoku].ToString();
                        }

                        // -1 means the point has no running action.
                        if (point.ActionNum != -1)
                        {
                            set_mes += ", 実行中のアクション:" + CL17D.GetString(FORMAT.ACTION, 0, DSEIRYOKU.NAME, point.ActionNum);
                        }

                        MesPart.SetMessage(set_mes, 2);
                    }
                    else if (GAMEGLOBAL.CurCursoledUnit != -1)
                    {
                        // The unit is looked up by its faction index, then by its index within
                        // that faction's list.
                        HeishiData set_heishi = GAMEGLOBAL.SDataList[GAMEGLOBAL.CurCursoledUnit_Seiryoku].HeishiList[GAMEGLOBAL.CurCursoledUnit];

                        set_mes = "所属:" + CL17D.GetString(FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME, set_heishi.Seiryoku) +
                            ", 現在の兵力:" + set_heishi.GetHP().ToString() + ", 最大兵力:" + set_heishi.GetMaxHP().ToString() +
                            ", 戦意:" + set_heishi.Seni.ToString();

                        // NORMAL units show no state; statuses not listed show the waiting label.
                        if (set_heishi.Status != HeishiData.HeishiStatus.NORMAL)
                        {
                            string sub_mes = "待機中";
                            switch (set_heishi.Status)
                            {
                                case HeishiData.HeishiStatus.KUNREN: sub_mes = "訓練"; break;
                                case HeishiData.HeishiStatus.SAISYUUKETU: sub_mes = "再集結"; break;
                                case HeishiData.HeishiStatus.SENTOU: sub_mes = "攻城"; break;
                            }   
                            set_mes += ", 状態:" + sub_mes;
                        }

                        MesPart.SetMessage(set_mes, 2);
                    }
                }
            }

            // After the bar has been empty for a full second, the progress toward the clear
            // condition replaces the text and is drawn at full alpha.
            if (MesPart.TimerForClearCondition >= 1.0f)
            {
                //クリア条件までの状況を表示
                Mes = MesPart.GetClearConditionMessage();
                Mes_alpha = 255;
            }

            //描画　
            BackTex.Draw(229, 694, 255);
            TextDraw.Draw(Mes, 238, 699, Mes_alpha);

            // The timer advances only while nothing is shown, and is capped at 1. The progress
            // line therefore appears one second after the bar empties and stays until the next
            // SetMessage resets the timer.
            if (Mes == "")
            {
                MesPart.TimerForClearCondition += GV.P_Timer.GetDeltaTime();
                if (MesPart.TimerForClearCondition > 1)
                {
                    MesPart.TimerForClearCondition = 1;
                }
            }
        }

        public void Dispose()
        {

        }

        public void End()
        {
            DdFunc.End(BackTex);
            DdFunc.End(TextDraw);

            Dispose();
        }


        //---------------------------------------------------------
        //
        //  メッセージ処理クラス
        //
        //---------------------------------------------------------
        public class LWR_MessagePart
        {
            /// <summary>
            /// Remaining hold time of a type 1 notice before it starts fading.
            /// </summary>
            float TimerForMessage;
            /// <summary>
            /// Remaining hold time for news (type 0) and hover text (type 2).
            /// </summary>
            float TimerForActionMessageChange;

            public string MessageForDraw = "";
            public int TextAlpha = 255;

            /// <summary>
            /// -1 is idle, 0 is news, 1 is a timed notice and 2 is hover info.
            /// </summary>
            public int Type = -1;

            /// <summary>
            /// The constructor's Init sets this to 0, so the field's 1.0 start value is never
            /// observed.
            /// </summary>
            public float TimerForClearCondition = 1.0f;

            public LWR_MessagePart()
            {
                Init();
            }

            public void Init()
            {
                MessageForDraw = "";
                TextAlpha = 255;
                Type = -1;

                TimerForClearCondition = 0;
            }

            public void SetMessage(string mes, int type)
            {
                // This is reset even when the new message is refused, so any call hides the
                // progress line and restarts its one-second wait.
                TimerForClearCondition = 0;

                switch (Type)
                {

                    // Idle: any message is accepted, with the hold time that fits its type.
                    case -1:

                        MessageForDraw = mes;
                        TextAlpha = 255;

                        Type = type;

                        switch (type)
                        {
                            case 0:      //ニュースの描画、
                                TimerForActionMessageChange = 0.3f;
                                break;
                            case 1:
                                TimerForMessage = 2.0f;
                                break;
                            case 2:
                                // Draw sends hover text every frame while the cursor stays on
                                // something, which renews this 0.05 second hold. The text begins
                                // fading only after the hover stops.
                                TimerForActionMessageChange = 0.05f;
                                break;
                        }

                        break;

                    // News refuses hover info, but a new news item or a notice replaces it.
                    case 0:

                        if (type == 2)
                        {
                            return;
                        }

                        MessageForDraw = mes;
                        TextAlpha = 255;

                        Type = type;

                        switch (type)
                        {
                            case 0:      //ニュースの描画、
                                TimerForActionMessageChange = 0.3f;
                                break;
                            case 1:
                                TimerForMessage = 2.0f;
                                break;
                        }


                        break;

                    // A notice is replaced only by another notice. News and hover info are
                    // dropped, and Type is set to 1 for whatever is accepted.
                    case 1:

                        switch (type)
                        {
                            case 0:      //ニュースの描画、
                            case 2:
                                return;
                        }

                        MessageForDraw = mes;
                        TextAlpha = 255;

                        TimerForMessage = 2.0f;
                        Type = 1;

                        break;

                    // Hover info gives way to any message, including newer hover text.
                    case 2:

                        MessageForDraw = mes;
                        TextAlpha = 255;

                        Type = type;

                        switch (type)
                        {
                            case 0:      //ニュースの描画、
                                TimerForActionMessageChange = 0.3f;
                                break;
                            case 1:
                                TimerForMessage = 2.0f;
                                break;
                            case 2:
                                TimerForActionMessageChange = 0.05f;
                                break;
                        }


                        break;
                }
                    
            }

            /// <summary>
            /// Advances the hold and fade of the current message. An empty message does nothing.
            /// </summary>
            public void Calc()
            {
                if (MessageForDraw == "")
                {
                    return;
                }

                switch (Type)
                {
                    case 0:     //ニュースの描画


                        TimerForActionMessageChange -= GV.P_Timer.GetDeltaTime();

                        if (TimerForActionMessageChange <= 0)
                        {
                            // Fades at 1500 per second, which at 60 fps is about 25 per frame. An
                            // alpha of 255 is gone in about 11 frames.
                            TextAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 1500);
                
                            if (TextAlpha <= 0)
                            {
                                // Back to idle and empty. This lets Draw show hover text again and
                                // starts the progress-line timer.
                                Type = -1;
                                TextAlpha = 0;
                    
                                MessageForDraw = "";
                            }
                        }
                        break;
            
                    case 1:     //系統メッセージの処理

                        TimerForMessage -= GV.P_Timer.GetDeltaTime();

                        if (TimerForMessage <= 0)
                        {
                            // Clamps the hold at 0 so the fade branch keeps running on later
                            // frames.
                            TimerForMessage = 0;

                            TextAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 1500);
                
                            if (TextAlpha <= 0)
                            {
                                Type = -1;
                                TextAlpha = 0;
                    
                                MessageForDraw = "";
                            }
                        }

                        break;
            
                    case 2:     //マウスカーソル行動説明の処理

                        // The fade starts only once the hold was clamped to exactly 0 on an
                        // earlier call, so it begins at least one frame after expiry.
                        if (TimerForActionMessageChange == 0)
                        {
                            TextAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 1500);
                
                            if (TextAlpha <= 0)
                            {
                                Type = -1;
                                TextAlpha = 0;

                                MessageForDraw = "";
                            }
                        }

                        TimerForActionMessageChange -= GV.P_Timer.GetDeltaTime();

                        if (TimerForActionMessageChange <= 0)
                        {
                            TimerForActionMessageChange = 0;
                        }

                        break;
                }
    
            }

            /// <summary>
            /// Builds the progress line from the number of points the player still needs. For the
            /// two turn-limit conditions, a value of zero or less means the player currently leads.
            /// Other conditions always show the number as it is.
            /// </summary>
            public string GetClearConditionMessage()
            {
                
                string set_mes = "";

                int additional_point = CL17G.SLG_Task_Ref.GameClearOverCtrl.GetNeedAditionalPointForClear();

                switch (GAMEGLOBAL.ClearCondition)
                {
                    case CLEAR_CONDITION.TURN25:
                        if (additional_point <= 0)
                        {
                            set_mes = "現在、" + CL17D.GetString(FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME, GAMEGLOBAL.PlayerSeiryoku) + "が最大勢力となっています。";
                        }
                        else
                        {
                            set_mes = "ゲームクリアまでにあと" + additional_point.ToString() + "拠点の占拠が必要です。";
                        }
                        break;
                    case CLEAR_CONDITION.TURN50:
                        if (additional_point <= 0)
                        {
                            set_mes = "現在、" + CL17D.GetString(FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME, GAMEGLOBAL.PlayerSeiryoku) + "が最大勢力となっています。";
                        }
                        else
                        {
                            set_mes = "ゲームクリアまでにあと" + additional_point.ToString() + "拠点の占拠が必要です。";
                        }
                        break;
                    default:
                        set_mes = "ゲームクリアまでにあと" + additional_point.ToString() + "拠点の占拠が必要です。";
                        break;
                }

                return set_mes;
            }


        }
 
    }

}
