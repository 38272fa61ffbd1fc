/*
 * Draws and runs the strategy-screen interface. It is a task whose active frame routine is picked
 * by FuncNumber from the MainFunc table: an idle routine, the in-game top bar with the right-hand
 * panel and speed controls, the GameLevelCtrl window, or the faction-selection screen. Other code
 * asks for a screen change through ModeMove, and ModeChangeControl applies it at the end of
 * whichever routine ran, so the switch takes effect from the next frame. The right-hand panel
 * slides between the option button and a sixteen-row action list under the RightMode state
 * machine. The nested ItemListItemButton rows draw with the outer instance's textures and read its
 * current page. GAMEGLOBAL selection state decides which faction is displayed, is cleared when an
 * action is picked or cancelled, and End releases the drawables created here.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using JaldaFen;
using JaldaFen_SECOND;


namespace GALRENEX
{
    public class MainInterface : JaldaFen.Task
    {
        private static class CNST
        {
            /// <summary>
            /// Resting Y of the top bar before it slides in; MoveY starts here and DrawSLG_1 moves
            /// it toward 0.
            /// </summary>
            public static int MAIN_WAIT_Y = -70;
        }

        /// <summary>
        /// States of the faction-selection fade handled in Draw_SLG_SeiryokuSelect_3. FADEIN and
        /// both fade-outs step AlphaForSeiryokuSelect each frame, and NORMAL is the only state in
        /// which the start button is accepted.
        /// </summary>
        public enum FADEINOUT_MODE
        {
            NO,
            FADEIN,
            NORMAL,
            FADEOUT,
            FADEOUT_GAMESTART
        }

        public enum INTERFACE_MODE_MAIN
        {
            NORMAL,
            AREA_SELECT,
            UNIT_SELECT
        }
        /// <summary>
        /// Right-hand panel states. The two MOVE_ values are the slide animations between the
        /// option button (OPTION) and the open action list (ITEMSELECT), stepped by DrawSLG_1.
        /// </summary>
        public enum INTERFACE_MODE_RIGHT
        {
            OPTION,
            ITEMSELECT,
            MOVE_OPTION_TO_ITEMSELECT,
            MOVE_ITEMSELECT_TO_OPTION
        }
        public INTERFACE_MODE_MAIN MainMode = INTERFACE_MODE_MAIN.NORMAL;
        /// <summary>
        /// Read by IsActionWindowMode, IsRightWindowMode and IsCanClick; MoveToItemInterface is the
        /// entry into the item list from OPTION.
        /// </summary>
        public INTERFACE_MODE_RIGHT RightMode = INTERFACE_MODE_RIGHT.OPTION;




        /// <summary>
        /// Pending screen change stored by ModeMove; ModeChangeControl consumes it and resets it to
        /// NONE.
        /// </summary>
        public CUR_MODE NextMode = CUR_MODE.NONE;
        // 背景テクスチャ
        Tex2D WakuTex;
        /// <summary>
        /// One entry per faction index, selected with ChangeUseVertexNum(faction) before drawing;
        /// CL17C.DOKURITU_SEIRYOKU has its own entry.
        /// </summary>
        DsMultiTex SeiryokuNameTex;
        /// <summary>
        /// Slide state of the top bar: 0 moves MoveY down to 0, 1 moves it back up to MAIN_WAIT_Y,
        /// and -1 means no movement. Both slide cases set it to -1 once they reach their end.
        /// </summary>
        private int MoveMode = 0;

        // 移動座標

        float MoveY = MainInterface.CNST.MAIN_WAIT_Y;


        // ユニット詳細アイコン
        public int CurItemListPage = 0;

        // 拠点、ユニット情報ボタン
        private DdButton KyotenInfo_Button;
        private DdButton UnitInfo_Button;
        private DsMultiTex KyotenInfoMojiTex;
        private DsMultiTex UnitInfoMojiTex;

        /// <summary>
        /// Index into the six KyotenInfoMojiTex entries and the three UnitInfoMojiTex entries,
        /// cycled by the two info buttons in DrawSLG_1 and set by Enter.
        /// </summary>
        public int KyotenInfoNum = 0;
        public int UnitInfoNum = 0;

        // 背景テクスチャ
        DsMultiTex MainInterfaceBackTex;
        DsMultiTex MainInterfaceBackTex_ForDokurituseiryoku;

        // 時間バー
        Tex2D TimeBarWakuTex;
        DdGage TimeMainGage;

        // 速度調整バー
        Tex2D SpeedContBackTex;
        DdButton SpeedSlowButton;
        DdButton SpeedStopButton;
        DdButton SpeedUpButton;
        Tex2D SpeedTextTex;
        DsSuuji SpeedSuuji;

        // オプションモードボタン
        DsMultiButton OptionModeButton;

        // ターン数
        DsSuuji BlownBoldSuuji;

        // 資金
        DsSuuji GoldSotowakuSuuji;

        // 物資
        DsSuuji[] ColorSuuji;

        // アイテム一覧の背景
        Tex2D ItemListBackTex;

        // アイテム一覧用ボタン
        DdButton[] ItemButton;

        // アイテム一覧表示専用(ボタンの裏でアイテムリストを表示)
        DsMultiTex ItemButton_OnlyDraw;

        // アイテム一覧用　ページ送り
        DdButton PageChangeButton;
        Tex2D PageChangeButtonTextTex;

        // アイテム一覧の中のボタンクラス
        ItemListItemButton[] IListItemButton;

        // アイテム一覧
        int ItemInterface_XPosi = 200;
        


        // アイテム一覧用　マウス座標記憶用
        Point ClickPoint;
        /// <summary>
        /// Row index (0 to 14) of the action clicked in the current DrawSLG_1 call, or -1. It is
        /// reset at the start of every DrawSLG_1 call, so it only holds a click until the next
        /// frame.
        /// </summary>
        public int ClickItemNum = -1;

        // 行動名表示テクスチャ
        DsMultiTex ActionNameTex;

        // 消費コストゲージ
        DdGage TimeGame;

        // ランク
        DsSuuji ItemLevelSuuji;

        // 消費コスト
        DsSuuji LankSuuji;

        // 情報ウィンドウ
        public LWRInfoInterface LWInfoInterface;
        public GameLevelAndClearConditionWindow GameLevelCtrl;




        // 文字
        DdOrgTextDraw TextForSelectSeiryoku;
        DdOrgTextDraw TextForSelectSeiryokuMain;
        /// <summary>
        /// Alpha used by the faction-selection window, its text and its buttons. It runs from 0 to
        /// 255 during the fades, and ModeChangeControl forces it to 255 on entering SLG.
        /// </summary>
        float AlphaForSeiryokuSelect = 255f;
        private Tex2D SeiryokuSelect_LwrBackTex;
        private DsMultiTex[] SeiryokuWindowTex;
        private DsMultiButton[] StartCanselButton;
        FADEINOUT_MODE FadeInOutMode = FADEINOUT_MODE.NO;
        /// <summary>
        /// Cursor position recorded by SetFadeIn_SeiryokuChoise; cancelling the faction selection
        /// warps the cursor back here.
        /// </summary>
        public Point PrevMoveCurPosi = Point.Zero;

        /// <summary>
        /// Panel pieces drawn only by DrawInfo when it is called without unit info. Entries 1 to 3
        /// are built from entry 0.
        /// </summary>
        private IfTex2D[] IFTexForSelect;
        private Tex2D StatusUnderLine;
        Tex2D[] ItemLogoTex;

        /// <summary>
        /// Builds every texture, button and number renderer once and wires the four frame routines.
        /// FuncNumber 0 means the task starts in the idle routine until a mode change arrives.
        /// </summary>
        public MainInterface()
        {
            this.FuncNumber = 0;
            // The index into this table is FuncNumber: 0 idle, 1 in-game bar, 2 game level window,
            // 3 faction selection. ModeChangeControl and Draw_SLG_GameLevelSelect_2 switch between
            // them by assigning FuncNumber.
            this.MainFunc = new JaldaFen.taskMainFunc[4];
            this.MainFunc[0] = new JaldaFen.taskMainFunc(NotDraw_0);
            this.MainFunc[1] = new JaldaFen.taskMainFunc(DrawSLG_1);
            this.MainFunc[2] = new JaldaFen.taskMainFunc(Draw_SLG_GameLevelSelect_2);
            this.MainFunc[3] = new JaldaFen.taskMainFunc(Draw_SLG_SeiryokuSelect_3);

            // 背景テクスチャ初期化
            this.MainInterfaceBackTex = new DsMultiTex(0, 1, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 512, 64,256, 64);
            this.MainInterfaceBackTex.SetTexUV(0,192, 0);

            this.MainInterfaceBackTex_ForDokurituseiryoku = new DsMultiTex(7, 1, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 512, 64,256,64);
            this.MainInterfaceBackTex_ForDokurituseiryoku.SetTexUV(0, 0, 448);



            // 時間バーのテクスチャなど
            TimeBarWakuTex = new Tex2D(0, 2, 0, 0, 128, 16);
            for (int i = 0; i < 2; i++)
            {
                this.TimeBarWakuTex.SetTexUV(i, 768, 160 + 16 * i, 128, 16);
            }
            this.TimeMainGage = new DdGage(0, 1, 0, 0, 98, 13, 100);
            this.TimeMainGage.SetTexUV(0,897,161,4,4);


            // Entries 0 to 31 come from one texture column, entries 32 up to DOKURITU_SEIRYOKU - 1
            // from a second column, and DOKURITU_SEIRYOKU gets its own entry. Faction indices up
            // to that value can therefore be drawn.
            SeiryokuNameTex = new DsMultiTex(1, 48, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 128, 32,64,32);
            for (int i = 0; i < 32; i++)
            {
                SeiryokuNameTex.SetTexUV(i, 0, 32 * i);
            }
            for (int i = 32; i < CL17C.DOKURITU_SEIRYOKU; i++)
            {
                SeiryokuNameTex.SetTexUV(i, 192, 32 * (i - 32));
            }
            SeiryokuNameTex.SetTexUV(CL17C.DOKURITU_SEIRYOKU, 192, 672);

            // 拠点、ユニット情報ボタン
            this.KyotenInfo_Button = new JaldaFen.DdButton(0, 633, 0, 128, 64, 112, 50, null);
            this.KyotenInfo_Button.SetTexUV(JaldaFen.DdButton.ButtonStatus.NORMAL, 192, 96);
            this.KyotenInfo_Button.SetTexUV(JaldaFen.DdButton.ButtonStatus.ON, 320, 96);
            this.KyotenInfo_Button.SetTexUV(JaldaFen.DdButton.ButtonStatus.DOWN, 320, 96);
            this.KyotenInfo_Button.SetTexUV(JaldaFen.DdButton.ButtonStatus.CLICK, 320, 96);



            this.UnitInfo_Button = new JaldaFen.DdButton(0, 750, 0, 128, 64, 112, 50, null);
            this.UnitInfo_Button.SetTexUV(JaldaFen.DdButton.ButtonStatus.NORMAL, 448, 96);
            this.UnitInfo_Button.SetTexUV(JaldaFen.DdButton.ButtonStatus.ON, 576, 96);
            this.UnitInfo_Button.SetTexUV(JaldaFen.DdButton.ButtonStatus.DOWN, 576, 96);
            this.UnitInfo_Button.SetTexUV(JaldaFen.DdButton.ButtonStatus.CLICK, 576, 96);


            // Six captions, one per KyotenInfoNum value (0 to 5); DrawSLG_1 wraps the counter at 6
            // to match.
            KyotenInfoMojiTex = new DsMultiTex(7, 6, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 64, 32, 32,32);
            for (int i = 0; i < 5; i++)
            {
                KyotenInfoMojiTex.SetTexUV(i, 640, 96   + 32 * i);
            }
            KyotenInfoMojiTex.SetTexUV(5, 640, 354);


            // Three captions, one per UnitInfoNum value (0 to 2); DrawSLG_1 wraps the counter at 3
            // to match.
            UnitInfoMojiTex = new DsMultiTex(7, 3, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 64, 32, 32, 32);

           
            for (int i = 0; i < 2; i++)
            {
                UnitInfoMojiTex.SetTexUV(i, 640, 224 + 32 * i + 32);
            }


            // 不要ボタン
            UnitInfoMojiTex.SetTexUV(2, 640, 320);

            // 速度調整バー
            this.SpeedContBackTex = new JaldaFen.Tex2D(0, 1, 0, 0, 256, 64);
            this.SpeedContBackTex.SetTexUV(0, 702, 96, 256, 64);

            this.SpeedSlowButton = new JaldaFen.DdButton(0, 0, 0, 64, 32, 39, 32, null);
            this.SpeedSlowButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.NORMAL, 416, 160);
            this.SpeedSlowButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.ON, 416, 192);
            this.SpeedSlowButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.DOWN, 416, 192);
            this.SpeedSlowButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.CLICK, 416, 192);

            this.SpeedStopButton = new JaldaFen.DdButton(0, 0, 0, 64, 32, 32, 32, null);
            this.SpeedStopButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.NORMAL, 480, 160);
            this.SpeedStopButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.ON, 480, 192);
            this.SpeedStopButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.DOWN, 480, 192);
            this.SpeedStopButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.CLICK, 480, 192);

            this.SpeedUpButton = new JaldaFen.DdButton(0, 0, 0, 64, 32, 39, 32, null);
            this.SpeedUpButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.NORMAL, 544, 160);
            this.SpeedUpButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.ON, 544, 192);
            this.SpeedUpButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.DOWN, 544, 192);
            this.SpeedUpButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.CLICK, 544, 192);

            this.SpeedTextTex = new JaldaFen.Tex2D(0, 2, 0, 0, 64, 32);
            this.SpeedTextTex.SetTexUV(0, 608, 160, 64, 32);
            this.SpeedTextTex.SetTexUV(1, 608, 192, 64, 32);

            Tex2D kosuutex = new Tex2D(0, 8, 0, 0, 16, 32);
            for (int i = 0; i < 5; i++)
            {
                kosuutex.SetTexUV(i, 672 + 16 * i, 160, 16, 32);
            }
            for (int i = 5; i < 8; i++)
            {
                kosuutex.SetTexUV(i, 688 + 16 * (i - 5), 192, 16, 32);
            }
            SpeedSuuji = new DsSuuji(kosuutex, 10);



            // アイテム一覧の背景のテクスチャ
            ItemListBackTex = new Tex2D(7, 3, 0, 0, 256, 64);
            ItemListBackTex.SetTexUV(0, 0, 0, 256, 64);
            ItemListBackTex.SetTexUV(1, 0, 20, 256, 64);
            ItemListBackTex.SetTexUV(2, 0, 50, 256, 64);

            WakuTex = new Tex2D(8, 9, 0, 0, 64, 64);
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    WakuTex.SetTexUV(i + j * 3, 64 * i, 64 * j, 64, 64);
                }
            }

            // アイテム一覧用ボタンの生成と初期化
            IListItemButton = new ItemListItemButton[16];

            // Sixteen row objects: rows 0 to 14 show actions and row 15 is the page toggle (see
            // GetButtonAndDraw). Each row keeps its own index and a reference back to this
            // instance.
            for (int i = 0; i < IListItemButton.Length; i++)
            {
                IListItemButton[i] = new ItemListItemButton(i,this);
            }

            // アイテム一覧用ボタンのたいる初期化
            this.ItemButton = new DdButton[16];
            // One button per row, indexed by ListNum. The NOUSE_0 frame is the disabled look that
            // InitForNoUseSet switches rows into.
            for (int i = 0; i < 16; i++)
            {
                this.ItemButton[i] = new DdButton(7,  0, 0, 256, 64, 179, 36, null);
                this.ItemButton[i].SetTexUV(JaldaFen.DdButton.ButtonStatus.NORMAL, 448, 160);
                this.ItemButton[i].SetTexUV(JaldaFen.DdButton.ButtonStatus.ON, 448, 224);
                this.ItemButton[i].SetTexUV(JaldaFen.DdButton.ButtonStatus.DOWN, 448, 224);
                this.ItemButton[i].SetTexUV(JaldaFen.DdButton.ButtonStatus.CLICK, 448, 224);
                this.ItemButton[i].SetTexUV(JaldaFen.DdButton.ButtonStatus.NOUSE_0, 448,288);
            }

            this.ItemButton_OnlyDraw = new DsMultiTex(7, 1, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 128, 64,64,64);
            this.ItemButton_OnlyDraw.SetTexUV(0, 256, 0);

            // 消費コスト用のテクスチャと表示用クラス
            Tex2D Itemlevelsuuji = new Tex2D(7, 10, 0, 0, 16, 32);
            for (int i = 0; i < 10; i++)
            {
                Itemlevelsuuji.SetTexUV(i, 448 + 16 * i, 0, 16, 32);
            }
            this.ItemLevelSuuji = new DsSuuji(Itemlevelsuuji, 16);

            // ランク用のテクスチャと表示用クラス
            Tex2D LankSuujiTex = new Tex2D(7, 10, 0, 0, 16, 32);
            for (int i = 0; i < 10; i++)
            {
                LankSuujiTex.SetTexUV(i, 608 + 16 * i, 0, 16, 32);
            }
            this.LankSuuji = new DsSuuji(LankSuujiTex, 12);

            // コストゲージ
            this.TimeGame = new DdGage(7, 1, 0, 0, 49, 32, 100);
            this.TimeGame.SetTexUV(0, 768, 0, 16, 32);


            // 行動テクスチャ
            int actionnumber = CL17D.GetDataNum(FORMAT.ACTION, 0);
            // One name strip per action definition, counted from CL17D at construction. An
            // action's CL17D_Num picks its entry when drawing.
            this.ActionNameTex = new DsMultiTex(7, actionnumber, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 128, 16, 128, 4);
            for(int i=0;i< actionnumber; i++)
            {
                this.ActionNameTex.SetTexUV(i,896,20 * i);
            }

            PageChangeButton = new DdButton(7, 0, 0, 256, 64, 179, 36, null);
            this.PageChangeButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.NORMAL, 448, 32);
            this.PageChangeButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.ON, 448, 96);
            this.PageChangeButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.DOWN,448,96);
            this.PageChangeButton.SetTexUV(JaldaFen.DdButton.ButtonStatus.CLICK,448,96);

            this.PageChangeButtonTextTex = new Tex2D(7, 2, 0, 0, 128, 32);

            this.PageChangeButtonTextTex.SetTexUV(0, 768, 32, 128, 32);
            this.PageChangeButtonTextTex.SetTexUV(1, 768, 64, 128, 32);

            // The info window and the game level window are owned here and released in End.
            this.LWInfoInterface = new LWRInfoInterface();

            // 文字レンダ
            TextForSelectSeiryoku = new DdOrgTextDraw(CL17G.FontData,0,0, new Color(59,59,59), 150);
            TextForSelectSeiryokuMain = new DdOrgTextDraw(CL17G.FontData, 0, 0, new Color(59, 59, 59),40, 25);

            // 背景
            SeiryokuSelect_LwrBackTex = new Tex2D(10, 1, 0, 0, 1024, 32);
            SeiryokuSelect_LwrBackTex.SetTexUV(0, 0, 1536, 1024, 32);

            // 勢力選択画面ウィンドウ
            SeiryokuWindowTex = new DsMultiTex[3];
            // Three stacked window pieces for the faction detail view; DrawInfo places them at
            // offsets 0, 206 and 534 from its base Y.
            SeiryokuWindowTex[0] = new DsMultiTex(10, 1, 1024, 256);
            SeiryokuWindowTex[0].SetTexUV(0, 0, 1600);
            SeiryokuWindowTex[1] = new DsMultiTex(10, 1, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 1024, 256, 1024,128);
            SeiryokuWindowTex[1].SetTexUV(0, 1024, 1600);
            SeiryokuWindowTex[2] = new DsMultiTex(10, 1, DS_MULTITEX_TYPE.TWO_TOP_AND_BUTTOM, 1024, 128, 1024, 64);
            SeiryokuWindowTex[2].SetTexUV(0, 0, 1856);

            // スタート，取り消しボタン
            StartCanselButton = new DsMultiButton[2];
            // Start and cancel buttons of the faction-selection screen, drawn by
            // Draw_SLG_SeiryokuSelect_3 only while a map point is selected.
            StartCanselButton[0] = new DsMultiButton(10, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 128, 64, 64, 64, 183, 35, null,1024, 1984,1216,1984);
            StartCanselButton[1] = new DsMultiButton(10, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT, 128, 64,64,64,183,35,null, 1408, 1984, 1600, 1984);

            // 初期化
            this.MoveY = MainInterface.CNST.MAIN_WAIT_Y;
            this.CurItemListPage = 0;

            this.GameLevelCtrl = new GameLevelAndClearConditionWindow();


            // 移動用ボタン
            OptionModeButton  = new DsMultiButton(7, DS_MULTITEX_TYPE.TWO_RIGHT_AND_LEFT,128,64,32,64,156,35,null, 256, 128, 256, 192);

            // ターン数
            Tex2D blownboldsuuji = new Tex2D(0, 10, 0, 0, 16, 32);
            for (int i = 0; i < 10; i++)
            {
                blownboldsuuji.SetTexUV(i, 191 + 16 * i, 64, 16, 32);
            }
            
            this.BlownBoldSuuji = new DsSuuji(blownboldsuuji, 12);


            // 金
            Tex2D GoldSotowakuSuujiTex = new Tex2D(0, 10, 0, 0, 16, 32);
            for (int i = 0; i < 10; i++)
            {
                GoldSotowakuSuujiTex.SetTexUV(i, 351 + 16 * i, 64, 16, 32);
            }
            this.GoldSotowakuSuuji = new DsSuuji(GoldSotowakuSuujiTex, 14);

            // 物資
            ColorSuuji = new DsSuuji[3];
            Tex2D colorsuuji0 = new Tex2D(0, 10, 0, 0, 16, 32);
            for (int i = 0; i < 10; i++)
            {
                colorsuuji0.SetTexUV(i, 512 + 16 * i, 64, 16, 32);
            }
            ColorSuuji[0] = new DsSuuji(colorsuuji0, 14);

            Tex2D colorsuuji1 = new Tex2D(0, 10, 0, 0, 16, 32);
            for (int i = 0; i < 10; i++)
            {
                colorsuuji1.SetTexUV(i, 672 + 16 * i, 64, 16, 32);
            }
            ColorSuuji[1] = new DsSuuji(colorsuuji1, 14);

            Tex2D colorsuuji2 = new Tex2D(0, 10, 0, 0, 16, 32);
            for (int i = 0; i < 10; i++)
            {
                colorsuuji2.SetTexUV(i, 832 + 16 * i, 64, 16, 32);
            }
            ColorSuuji[2] = new DsSuuji(colorsuuji2, 14);



            // セッテイング
            IFTexForSelect = new IfTex2D[4];
          
            // 背景
            IFTexForSelect[0] = new IfTex2D(316, 38, 1, 225, 211, 195, CL17G.IfTexBase);

            // Built from IFTexForSelect[0], so entries 1 to 3 differ only in the size passed here.
            IFTexForSelect[1] = new IfTex2D(752, 73, IFTexForSelect[0]);
            IFTexForSelect[2] = new IfTex2D(752, 63, IFTexForSelect[0]);
            IFTexForSelect[3] = new IfTex2D(752, 353, IFTexForSelect[0]);

            StatusUnderLine = new Tex2D(10, 1,0,0,256,1);
            StatusUnderLine.SetTexUV(0,1408,1343,256,1);

            ItemLogoTex = new Tex2D[3];
            ItemLogoTex[0] = new Tex2D(7, 1, 0, 0, 64, 32);
            ItemLogoTex[0].SetTexUV(0, 256, 64, 64, 32);

            ItemLogoTex[1] = new Tex2D(7, 1, 0, 0,128, 32);
            ItemLogoTex[1].SetTexUV(0, 256, 96, 128, 32);

            ItemLogoTex[2] = new Tex2D(7, 1, 0, 0, 128,32);
            ItemLogoTex[2].SetTexUV(0, 320, 64, 128, 32);

            this.FadeInOutMode = FADEINOUT_MODE.NO;

        }
        /// <summary>
        /// Resets the selection-screen state on each entry to faction selection: no fade, the info
        /// captions at their starting entries, and alpha 0. SetFadeIn_SeiryokuChoise later sets the
        /// alpha and fade again.
        /// </summary>
        public void Enter()
        {
            this.FadeInOutMode = FADEINOUT_MODE.NO;

            // ステータス表示モードに
            this.UnitInfoNum = 0;
            this.KyotenInfoNum = 3;

            this.AlphaForSeiryokuSelect = 0;

        }
        /// <summary>
        /// Returns the task to the idle routine. That routine only processes pending mode changes,
        /// so nothing is drawn until ModeMove is called again.
        /// </summary>
        public void GoOut()
        {
            this.FuncNumber = 0;
        }
        /// <summary>
        /// Only records the request; nothing changes until ModeChangeControl runs at the end of the
        /// current frame routine.
        /// </summary>
        public void ModeMove(CUR_MODE mode)
        {
            this.NextMode = mode;
        }

        /// <summary>
        /// Applies NextMode and always clears it to NONE, so each request is handled once. Values
        /// other than SELECT_SEIRYOKU and SLG are discarded without changing FuncNumber.
        /// </summary>
        private void ModeChangeControl()
        {
            switch (this.NextMode)
            {

                // Faction selection first runs the game level window (FuncNumber 2).
                // Draw_SLG_GameLevelSelect_2 moves on to the selection screen (3) once that window
                // reports it is finished.
                case CUR_MODE.SELECT_SEIRYOKU:
                    {
                        this.Enter();
                        this.FuncNumber = 2;
                        
                        break;
                    }
                // Entering the game shows the bar at full alpha and switches to the in-game
                // routine.
                case CUR_MODE.SLG:
                    {
                        this.AlphaForSeiryokuSelect = 255;
                        this.FuncNumber = 1;
                        break;
                    }
            }
            this.NextMode = CUR_MODE.NONE;
        }
        /// <summary>
        /// True while the action list is sliding in or fully open (MOVE_OPTION_TO_ITEMSELECT or
        /// ITEMSELECT), false while it is closed or closing.
        /// </summary>
        public bool IsActionWindowMode()
        {
            if (RightMode != MainInterface.INTERFACE_MODE_RIGHT.OPTION && RightMode != MainInterface.INTERFACE_MODE_RIGHT.MOVE_ITEMSELECT_TO_OPTION)
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// Unlike IsActionWindowMode, this is true only once the slide-in has finished.
        /// </summary>
        public bool IsRightWindowMode()
        {
            if (this.RightMode == MainInterface.INTERFACE_MODE_RIGHT.ITEMSELECT)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Idle routine: draws nothing but still applies pending mode changes, which is how the
        /// task leaves the idle state.
        /// </summary>
        public void NotDraw_0()
        {
            this.ModeChangeControl();
        }
        /// <summary>
        /// In-game frame routine. It slides the top bar, picks a faction to show, draws turn, time
        /// and resources, runs the right-hand panel state machine, cycles the two info captions,
        /// draws the speed control, and finally applies any pending mode change.
        /// </summary>
        public void DrawSLG_1()
        {
            // Cleared every frame so an action click is seen by other code for one frame only.
            ClickItemNum = -1;
            // 親モードを参照しておく
            bool canclick = !CL17G.ModeCtr_Ref.IsModeChange();

            // MoveY changes by 500 px per unit of delta. Example from -70 with delta 0.05: -45,
            // -20, then 5, which is clamped to 0 and stops the slide. Only the background and the
            // faction name follow MoveY; the numbers are drawn at fixed Y.
            switch (this.MoveMode)
            {
  

                case 0:
                    this.MoveY += GV.P_Timer.GetDeltaTime() * 500f;
                    if (this.MoveY >= 0)
                    {
                        this.MoveY = 0;
                        this.MoveMode = -1;
                    }
                    break;
                case 1:
                    this.MoveY -= GV.P_Timer.GetDeltaTime() * 500f;
                    if (this.MoveY <= MainInterface.CNST.MAIN_WAIT_Y)
                    {
                        this.MoveY = MainInterface.CNST.MAIN_WAIT_Y;
                        this.MoveMode = -1;
                    }
                    break;
            }



            // Faction priority: selected unit, then unit under the cursor, then selected point,
            // then point under the cursor, and otherwise the player. The chain is else-if, so a
            // selected point with no owner (-1) keeps the player and does not fall through to the
            // cursor point.
            int coloursys = GAMEGLOBAL.PlayerSeiryoku;
            if (GAMEGLOBAL.CurSelectedUnit_Seiryoku != -1)
            {
                coloursys = GAMEGLOBAL.CurSelectedUnit_Seiryoku;
            }else if(GAMEGLOBAL.CurCursoledUnit_Seiryoku != -1)
            {
                    coloursys = GAMEGLOBAL.CurCursoledUnit_Seiryoku;
            }else if(GAMEGLOBAL.CurSelectedPoint != -1)
            {
                if (GAMEGLOBAL.MapPo[GAMEGLOBAL.CurSelectedPoint].CurSeiryoku != -1)
                {
                    coloursys = GAMEGLOBAL.MapPo[GAMEGLOBAL.CurSelectedPoint].CurSeiryoku;
                }
            }else if(GAMEGLOBAL.CurCursoledPoint != -1)
            {
                if (GAMEGLOBAL.MapPo[GAMEGLOBAL.CurCursoledPoint].CurSeiryoku != -1)
                {
                    coloursys = GAMEGLOBAL.MapPo[GAMEGLOBAL.CurCursoledPoint].CurSeiryoku;
                }
            }


            // The DOKURITU_SEIRYOKU faction gets its own background here and skips the resource
            // numbers further down.
            if (coloursys != CL17C.DOKURITU_SEIRYOKU)
            {
                this.MainInterfaceBackTex.Draw(0, (int)this.MoveY, 255);
            }
            else
            {
                this.MainInterfaceBackTex_ForDokurituseiryoku.Draw(0, (int)this.MoveY, 255);
            }

            if (coloursys != -1)
            {
                SeiryokuNameTex.ChangeUseVertexNum(coloursys);
                SeiryokuNameTex.Draw(2, 8 + (int)this.MoveY, 255);
            }


            this.BlownBoldSuuji.Draw(262, 4, GAMEGLOBAL.CurTurn, 255, 0);
            // The time bar is drawn in three layers: frame entry 0, then the gauge filled by
            // CurTime, then frame entry 1 over it. Changing the order would hide the gauge or the
            // overlay.
            TimeBarWakuTex.ChangeUseVertexNum(0);
            TimeBarWakuTex.Draw(202, 29, 255);
            this.TimeMainGage.Draw(203, 30, 255, GAMEGLOBAL.CurTime);
            TimeBarWakuTex.ChangeUseVertexNum(1);
            TimeBarWakuTex.Draw(202, 29, 255);


            SeiryokuData sdata = GAMEGLOBAL.SDataList[coloursys];

            // Funds, supplies, both incomes and the three point pools are shown only for a faction
            // other than DOKURITU_SEIRYOKU.
            if (coloursys != CL17C.DOKURITU_SEIRYOKU)
            {

                this.GoldSotowakuSuuji.Draw(385, 3, sdata.Shikin, 255, 2);
                this.GoldSotowakuSuuji.Draw(385, 24, (int)sdata.Bussi, 255, 2);

                this.BlownBoldSuuji.Draw(485, 3, sdata.CalcShikinSyuunyuu(), 255, 2);
                this.BlownBoldSuuji.Draw(485, 24, sdata.CalcBusshiSyuunyuu(), 255, 2);



                this.ColorSuuji[0].Draw(522, 27, sdata.GunjiNaiseiPoint, 255, 1);
                this.ColorSuuji[1].Draw(567, 27, sdata.GaikouTyouryakuPoint, 255, 1);
                this.ColorSuuji[2].Draw(608, 27, sdata.SpecialPoint, 255, 1);
            }


            switch (this.RightMode)
            {
                case MainInterface.INTERFACE_MODE_RIGHT.OPTION:
                    {

                        // The option button is accepted only when the mode controller is not
                        // already changing and both BattleCtrl and BattleStrategy accept input.
                        // The button is drawn in every case.
                        bool oominput = true;
                        if (!CL17G.SLG_Task_Ref.BattleCtrl.CanInput())
                        {
                            oominput = false;
                        }
                        if (!CL17G.SLG_Task_Ref.BattleStrategy.CanClick())
                        {
                            oominput = false;
                        }
                        
                        // On click, the SLG task fades out toward OPTION and the mode controller
                        // is told to move to OPTION and come back to SLG.
                        if (this.OptionModeButton.GetButtonStatusAndDraw(1110,0,255) == JaldaFen.DdButton.ButtonStatus.CLICK && canclick && oominput)
                        {
                            CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                            CL17G.SLG_Task_Ref.SetFadeOut(CUR_MODE.OPTION);
                            CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.OPTION, CUR_MODE.SLG, true);

                        }
                        
                        break;
                    }
                case MainInterface.INTERFACE_MODE_RIGHT.MOVE_OPTION_TO_ITEMSELECT:
                    {


                        // The list slides left by 1000 px per unit of delta, truncated to int.
                        // From 200 with delta 0.05 it goes 150, 100, 50, 0 and switches to
                        // ITEMSELECT. The option button rises by the same amount (Y = XPosi - 200)
                        // and the list is drawn at X = 1087 + XPosi.
                        this.ItemInterface_XPosi -= (int)(GV.P_Timer.GetDeltaTime() * 1000f);
                        if (this.ItemInterface_XPosi <= 0)
                        {
                            this.ItemInterface_XPosi = 0;
                            this.RightMode = MainInterface.INTERFACE_MODE_RIGHT.ITEMSELECT;
                        }
                        OptionModeButton.GetButtonStatusAndDraw(1110, this.ItemInterface_XPosi - 200, 255);
                        DrawItemListInterface(1087 + this.ItemInterface_XPosi, 255, canclick);
                        break;
                    }
                case MainInterface.INTERFACE_MODE_RIGHT.ITEMSELECT:
                    {
                        // A left press counts as a background click only when the cursor system
                        // reports that it is not over a clickable item.
                        bool canbkclick = false;
                        if (CL17G.SLG_Task_Ref.CurCtrl.IsNotOnClickItem)
                        {
                            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == JaldaFen.BUTTONSTATUS.LEFT)
                            {
                                canbkclick = true;

                            }
                        }

                        // DrawItemListInterface returns the clicked row (0 to 14) or -1; rows
                        // refer to the current page.
                        int num = DrawItemListInterface(1087 + this.ItemInterface_XPosi, 255, canclick);

                        if (num != -1)
                        {
                            CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                            // Converts the row into an ActionList index: page 1 adds 15, so row 2
                            // on page 1 is action 17.
                            int ionum = num + this.CurItemListPage * 15;
                            // The cursor is warped back to where the list was opened, except for
                            // actions whose CL17D_Num is 5.
                            if (GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].ActionList[ionum].CL17D_Num != 5)
                            {
                                GV.P_Input.SetCurPosition(ClickPoint, true);
                            }

                            // Picking an action closes the list and stores the row (not the
                            // page-adjusted index) in ClickItemNum for this frame.
                            this.RightMode = MainInterface.INTERFACE_MODE_RIGHT.MOVE_ITEMSELECT_TO_OPTION;
                            ClickItemNum = num;

                            // The current point and unit selections are moved into the Prev fields
                            // and cleared; the same steps repeat in both cancel paths below.
                            GAMEGLOBAL.PrevSelectedPoint = GAMEGLOBAL.CurSelectedPoint;
                            GAMEGLOBAL.CurSelectedPoint = -1;

                            GAMEGLOBAL.PrevSelectedUnit = GAMEGLOBAL.CurSelectedUnit;
                            GAMEGLOBAL.PrevSelectedUnit_Seiryoku = GAMEGLOBAL.CurSelectedUnit_Seiryoku;
                            GAMEGLOBAL.CurSelectedUnit = -1;
                            GAMEGLOBAL.CurSelectedUnit_Seiryoku = -1;
                        }
                        else
                        {
                            // Cancel rules differ by input. On a touch screen it is a left press
                            // left of X 1085 (outside the list) or a background click. Otherwise
                            // it is a right press, a background click, or IsSelectedUnitChange()
                            // returning 1.
                            if (GV.IsTouchScreen == true)
                            {
                                if (GV.P_Input.GetCurPoint().X < 1085 && (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == JaldaFen.BUTTONSTATUS.LEFT || canbkclick))
                                {
                                    CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SLG_UNITAREACANCEL);
                                    CL17G.SLG_Task_Ref.CurCtrl.Set(CursolSystem.CURMODE.NOTSELECT);
                                    this.RightMode = MainInterface.INTERFACE_MODE_RIGHT.MOVE_ITEMSELECT_TO_OPTION;

                                    GAMEGLOBAL.PrevSelectedPoint = GAMEGLOBAL.CurSelectedPoint;
                                    GAMEGLOBAL.CurSelectedPoint = -1;

                                    GAMEGLOBAL.PrevSelectedUnit = GAMEGLOBAL.CurSelectedUnit;
                                    GAMEGLOBAL.PrevSelectedUnit_Seiryoku = GAMEGLOBAL.CurSelectedUnit_Seiryoku;
                                    GAMEGLOBAL.CurSelectedUnit = -1;
                                    GAMEGLOBAL.CurSelectedUnit_Seiryoku = -1;
                                }
                            }
                            else
                            {
                                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == JaldaFen.BUTTONSTATUS.LEFT || canbkclick || (CL17G.UnitSelectCtrl.IsSelectedUnitChange() == 1))
                                {
                                    CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SLG_UNITAREACANCEL);
                                    CL17G.SLG_Task_Ref.CurCtrl.Set(CursolSystem.CURMODE.NOTSELECT);
                                    this.RightMode = MainInterface.INTERFACE_MODE_RIGHT.MOVE_ITEMSELECT_TO_OPTION;

                                    // Only the non-touch cancel restores the cursor to ClickPoint.
                                    GV.P_Input.SetCurPosition(ClickPoint, true);

                                    GAMEGLOBAL.PrevSelectedPoint = GAMEGLOBAL.CurSelectedPoint;
                                    GAMEGLOBAL.CurSelectedPoint = -1;

                                    GAMEGLOBAL.PrevSelectedUnit = GAMEGLOBAL.CurSelectedUnit;
                                    GAMEGLOBAL.PrevSelectedUnit_Seiryoku = GAMEGLOBAL.CurSelectedUnit_Seiryoku;
                                    GAMEGLOBAL.CurSelectedUnit = -1;
                                    GAMEGLOBAL.CurSelectedUnit_Seiryoku = -1;
                                }
                            }                           
                        }                       
                        break;
                    }
                // The reverse slide, 1000 px per unit of delta back up to 200. Reaching 200
                // returns RightMode to OPTION, which re-enables IsCanClick.
                case MainInterface.INTERFACE_MODE_RIGHT.MOVE_ITEMSELECT_TO_OPTION:
                    {
                        this.ItemInterface_XPosi += (int)(GV.P_Timer.GetDeltaTime() * 1000f);
                        if (this.ItemInterface_XPosi >= 200)
                        {
                            this.ItemInterface_XPosi = 200;
                            this.RightMode = MainInterface.INTERFACE_MODE_RIGHT.OPTION;
                        }

                        OptionModeButton.GetButtonStatusAndDraw(1110, this.ItemInterface_XPosi - 200, 255);
                        DrawItemListInterface(1087 + this.ItemInterface_XPosi, 255, canclick);
                        break;
                    }
            }

            // Each click advances the caption index and wraps it. UnitInfoNum cycles 0,1,2,0 and
            // KyotenInfoNum cycles 0 to 5, matching the entry counts set in the constructor.
            if (this.UnitInfo_Button.GetButtonStatusAndDraw(255) == JaldaFen.DdButton.ButtonStatus.CLICK)
            {
                CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                UnitInfoNum++;
                if (UnitInfoNum >= 3)
                {
                    UnitInfoNum = 0;
                }
            }
            if (this.KyotenInfo_Button.GetButtonStatusAndDraw(255) == JaldaFen.DdButton.ButtonStatus.CLICK)
            {
                CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                KyotenInfoNum++;
                if (KyotenInfoNum >= 6)
                {
                    KyotenInfoNum = 0;
                }
            }

            KyotenInfoMojiTex.ChangeUseVertexNum(KyotenInfoNum);
            KyotenInfoMojiTex.Draw(641, 22, 255);
            UnitInfoMojiTex.ChangeUseVertexNum(UnitInfoNum);
            UnitInfoMojiTex.Draw(759, 23, 255);
            this.DrawSpeedControlInterface(255);
            // Runs last so a mode request made during this frame, including from the buttons
            // above, switches routines only after everything here is drawn.
            this.ModeChangeControl();
        }


        /// <summary>
        /// Hands the frame to GameLevelCtrl until DrawAndMainFunc returns true, then switches to
        /// the faction-selection routine.
        /// </summary>
        public void Draw_SLG_GameLevelSelect_2()
        {
            if (GameLevelCtrl.DrawAndMainFunc())
            {
                FuncNumber = 3;
            }
        }


        /// <summary>
        /// Faction-selection frame routine. It advances the fade, builds the prompt text, shows the
        /// selected point's faction details with start and cancel buttons, and applies pending mode
        /// changes.
        /// </summary>
        public void Draw_SLG_SeiryokuSelect_3()
        {

            bool clickoff = false;

            // alpha is used for the bottom text bar. The window and the buttons use
            // AlphaForSeiryokuSelect directly, so they fade while the bar stays at 255 except
            // during FADEOUT_GAMESTART.
            int alpha = (int)AlphaForSeiryokuSelect;
            bool canchange = false;

   


            // clickoff blocks the cancel inputs in this frame, and canchange blanks the prompt
            // text while fading out.
            switch (this.FadeInOutMode)
            {
                case FADEINOUT_MODE.NO:
                    {
                        alpha = 255;
                        break;
                    }
                case FADEINOUT_MODE.FADEIN:
                    {
                        alpha = 255;

                        // 400 per unit of delta, so a full 0 to 255 fade-in takes about 0.64
                        // units.
                        this.AlphaForSeiryokuSelect += GV.P_Timer.GetDeltaTime() * 400f;

                        if (this.AlphaForSeiryokuSelect >= 255)
                        {
                            this.AlphaForSeiryokuSelect = 255;
                            this.FadeInOutMode = FADEINOUT_MODE.NORMAL;
                        }
                        break;
                    }
                // Cancel fade: the window fades out, and at 0 the point selection is cleared and
                // the fade state returns to NO. With no point selected the window is no longer
                // drawn.
                case FADEINOUT_MODE.FADEOUT:
                    {
                        alpha = 255;

                        clickoff = true;

                        this.AlphaForSeiryokuSelect -= GV.P_Timer.GetDeltaTime() * 400f;

                        canchange = true;
                        if (this.AlphaForSeiryokuSelect <= 0)
                        {
                            GAMEGLOBAL.CurSelectedPoint = -1;
                            this.AlphaForSeiryokuSelect = 0;
                            FadeInOutMode = FADEINOUT_MODE.NO;
                        }
                        break;
                    }
                // The game-start fade runs at half speed (about 1.28 units for 255) and also fades
                // the bottom bar. At 0 the mode controller is asked to move to SLG.
                case FADEINOUT_MODE.FADEOUT_GAMESTART:
                    {

                        this.AlphaForSeiryokuSelect -= GV.P_Timer.GetDeltaTime() * 200f;
                        clickoff = true;
                        canchange = true;

                        if (this.AlphaForSeiryokuSelect <= 0)
                        {
                            this.AlphaForSeiryokuSelect = 0;
                            CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.SLG, CUR_MODE.SELECT_SEIRYOKU, false);
                        }

                        alpha = (int)this.AlphaForSeiryokuSelect;
                        break;
                    }
                // NORMAL lands here and pins the window alpha at 255.
                default:
                    {
                        this.AlphaForSeiryokuSelect = 255;
                        break;
                    }
            }


            // Prompt text: a selected point asks for confirmation of its faction, while a point
            // under the cursor only shows the faction name. An ownerless point (-1) keeps the
            // default prompt.
            string wintxt = "勢力を選択してください。";
            if (GAMEGLOBAL.CurSelectedPoint != -1)
            {
                int snum = GAMEGLOBAL.MapPo[GAMEGLOBAL.CurSelectedPoint].CurSeiryoku;
                if (snum != -1)
                {
                    wintxt = "勢力名:" + CL17D.GetString(FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME, snum)
                         + "を選択しますか？";

                }

            }
            else if (GAMEGLOBAL.CurCursoledPoint != -1)
            {
                int snum = GAMEGLOBAL.MapPo[GAMEGLOBAL.CurCursoledPoint].CurSeiryoku;
                if (snum != -1)
                {
                    wintxt = "勢力名:" + CL17D.GetString(FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME, snum);

                }
            }

            // The prompt is blanked during either fade-out.
            if (canchange)
            {
                wintxt = "";
            }

            SeiryokuSelect_LwrBackTex.Draw(14, 691, alpha);
            TextForSelectSeiryoku.Draw(wintxt, 22, 697, alpha);


            // The details and both buttons appear only while a map point is selected.
            if (GAMEGLOBAL.CurSelectedPoint != -1)
            {
                int snum = GAMEGLOBAL.MapPo[GAMEGLOBAL.CurSelectedPoint].CurSeiryoku;
                this.DrawInfo(snum, 0, 0, true);


                // Start is honoured only in NORMAL, so it is ignored during fade-in. It sets the
                // player's faction and sets clickoff so the cancel checks below skip this frame.
                if (this.StartCanselButton[0].GetButtonStatusAndDraw(658, 10, AlphaForSeiryokuSelect) == DdButton.ButtonStatus.CLICK && FadeInOutMode == FADEINOUT_MODE.NORMAL)
                {
                    CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                    clickoff = true;
                    this.FadeInOutMode = FADEINOUT_MODE.FADEOUT_GAMESTART;
                    GAMEGLOBAL.PlayerSeiryoku = snum;
                }
                // Cancel works in any state where clickoff is still false, including fade-in. It
                // returns the cursor to the position saved when the screen opened.
                if (this.StartCanselButton[1].GetButtonStatusAndDraw(845, 10, AlphaForSeiryokuSelect) == DdButton.ButtonStatus.CLICK && clickoff == false)
                {
                    CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_CANCEL);
                    this.FadeInOutMode = FADEINOUT_MODE.FADEOUT;
                    GV.P_Input.SetCurPosition(this.PrevMoveCurPosi, true);
                }



                // Right-click cancel applies only to non-touch input, under the same clickoff rule
                // as the cancel button.
                if (GV.IsTouchScreen == false && ((GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == JaldaFen.BUTTONSTATUS.LEFT)) && clickoff == false)
                {
                    CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_CANCEL);
                    this.FadeInOutMode = FADEINOUT_MODE.FADEOUT;
                    GV.P_Input.SetCurPosition(this.PrevMoveCurPosi, true);
                }

            }


            this.ModeChangeControl();
        }

        /// <summary>
        /// Draws a faction's detail panel at (255 + hosei_x, 5 + hosei_y). With isneed_unitinfo it
        /// shows the large window, bare numbers and the unit row; without it, it shows the
        /// IFTexForSelect panels, labelled values with underlines and the item logos. Both layouts
        /// draw the name, description and action grid.
        /// </summary>
        public void DrawInfo(int snum, int hosei_x, int hosei_y, bool isneed_unitinfo)
        {
            SeiryokuData sData = GAMEGLOBAL.SDataList[snum];

            int base_x = 255 + hosei_x;
            int base_y = 5 + hosei_y;


            if (isneed_unitinfo)
            {
                this.SeiryokuWindowTex[0].Draw(base_x, base_y,AlphaForSeiryokuSelect);
                this.SeiryokuWindowTex[1].Draw(base_x, base_y + 206, AlphaForSeiryokuSelect);
                if (isneed_unitinfo)
                {
                    this.SeiryokuWindowTex[2].Draw(base_x, base_y + 534, AlphaForSeiryokuSelect);
                }
            }
            else
            {
                // These panel positions are absolute and ignore hosei_x and hosei_y, unlike the
                // text drawn over them.
                this.IFTexForSelect[0].Draw(481, 70);
                this.IFTexForSelect[1].Draw(481, 124);
                this.IFTexForSelect[2].Draw(481, 213);
                this.IFTexForSelect[3].Draw(481, 292);
            }




            this.SeiryokuNameTex.ChangeUseVertexNum(snum);
            // In the layout without unit info the faction name sits 2 px lower.
            int hosei = 0;
            if (!isneed_unitinfo)
            {
                hosei = 2;
            }
            this.SeiryokuNameTex.Draw(base_x + 68, base_y + 2 + hosei, AlphaForSeiryokuSelect);

            string report = CL17D.GetString(FORMAT.SEIRYOKU, 0, DSEIRYOKU.SETUMEI, snum);
            TextForSelectSeiryokuMain.Draw(report, 293 + hosei_x, 63 + hosei_y, AlphaForSeiryokuSelect);
            int i;

            if (isneed_unitinfo)
            {
 

                TextForSelectSeiryoku.Draw((sData.Shikin.ToString()), 388 + hosei_x, 160 + hosei_y, AlphaForSeiryokuSelect);
                TextForSelectSeiryoku.Draw((sData.Bussi.ToString()), 567 + hosei_x, 160 + hosei_y, AlphaForSeiryokuSelect);
                TextForSelectSeiryoku.Draw((sData.CalcShikinSyuunyuu().ToString()), 744 + hosei_x, 160 + hosei_y, AlphaForSeiryokuSelect);
                TextForSelectSeiryoku.Draw((sData.CalcBusshiSyuunyuu().ToString()), 912 + hosei_x, 160 + hosei_y, AlphaForSeiryokuSelect);

                TextForSelectSeiryoku.Draw((sData.GunjiNaiseiPower.ToString()), 388 + hosei_x, 184 + hosei_y, AlphaForSeiryokuSelect);
                TextForSelectSeiryoku.Draw((sData.GaikouTyouryakuPower.ToString()), 567 + hosei_x, 184 + hosei_y, AlphaForSeiryokuSelect);
                TextForSelectSeiryoku.Draw((sData.GunjiGijyutu.ToString()), 744 + hosei_x, 184 + hosei_y, AlphaForSeiryokuSelect);
                TextForSelectSeiryoku.Draw((sData.MajyutuGijyutu.ToString()), 912 + hosei_x, 184 + hosei_y, AlphaForSeiryokuSelect);

            }
            else
            {
                // In the labelled layout every value moves 59 px left and 3 px up from the
                // bare-number positions. Each underline starts 25 px left of its label and 20 px
                // below it.
                int hosei_x_2 = -59;
                int hosei_y_2 = -3;

                int linelength = -25;
                int lineyposi = 20;

                int x = 388 + hosei_x + hosei_x_2;
                int y = 160 + hosei_y + hosei_y_2;
                TextForSelectSeiryoku.Draw(("資金　　：" + sData.Shikin.ToString()), x, y, AlphaForSeiryokuSelect);
                StatusUnderLine.Draw(x + linelength, y + lineyposi);


                x = 567 + hosei_x + hosei_x_2;
                y = 160 + hosei_y + hosei_y_2;
                TextForSelectSeiryoku.Draw(("物資　　：" + ((int)sData.Bussi).ToString()), x, y, AlphaForSeiryokuSelect);
                StatusUnderLine.Draw(x + linelength, y + lineyposi);


                x = 744 + hosei_x + hosei_x_2;
                y = 160 + hosei_y + hosei_y_2;
                TextForSelectSeiryoku.Draw(("資金収入：" + sData.CalcShikinSyuunyuu().ToString()), x, y, AlphaForSeiryokuSelect);
                StatusUnderLine.Draw(x + linelength, y + lineyposi);


                x = 912 + hosei_x + hosei_x_2;
                y = 160 + hosei_y + hosei_y_2;
                TextForSelectSeiryoku.Draw(("物資収入：" + sData.CalcBusshiSyuunyuu().ToString()), x, y, AlphaForSeiryokuSelect);
                StatusUnderLine.Draw(x + linelength, y + lineyposi);





                x = 388 + hosei_x + hosei_x_2;
                y = 186 + hosei_y + hosei_y_2;
                TextForSelectSeiryoku.Draw(("内政軍事：" + sData.GunjiNaiseiPower.ToString()), x, y, AlphaForSeiryokuSelect);
                StatusUnderLine.Draw(x + linelength, y + lineyposi);


                x = 567 + hosei_x + hosei_x_2;
                y = 186 + hosei_y + hosei_y_2;
                TextForSelectSeiryoku.Draw(("外交調略：" + sData.GaikouTyouryakuPower.ToString()), x, y, AlphaForSeiryokuSelect);
                StatusUnderLine.Draw(x + linelength, y + lineyposi);


                x = 744 + hosei_x + hosei_x_2;
                y = 186 + hosei_y + hosei_y_2;
                TextForSelectSeiryoku.Draw(("軍事技術：" + sData.GunjiGijyutu.ToString()), x, y, AlphaForSeiryokuSelect);
                StatusUnderLine.Draw(x + linelength, y + lineyposi);


                x = 912 + hosei_x + hosei_x_2;
                y = 186 + hosei_y + hosei_y_2;
                TextForSelectSeiryoku.Draw(("魔術技術：" + sData.MajyutuGijyutu.ToString()), x, y, AlphaForSeiryokuSelect);
                StatusUnderLine.Draw(x + linelength, y + lineyposi);
            }

            // fornum walks ActionList while i counts grid slots. Slots are laid out four per row,
            // 186 px apart horizontally and 43 px apart vertically.
            int fornum = 0;

            for (i = 0; i < sData.ActionList.Count; i++)
            {
                int base_xx = base_x + 20 + (i % 4) * 186;
                int base_yy = base_y + 230 + (i / 4) * 43;


                if (sData.ActionList.Count <= fornum)
                {
                    break;
                }

                ActionItemData ac = sData.ActionList[fornum];
                // Actions with CL17D_Num 5 or 6 are not drawn and do not use a slot: i-- keeps the
                // slot while fornum moves on. Example: list [CL17D_Num 1, 5, 2] places the first
                // in slot 0 and the third in slot 1.
                if (ac.CL17D_Num != 5 && ac.CL17D_Num!=6)
                {
                    // Row 0's object only serves as the drawing helper here; fornum and snum pick
                    // the action, so the row's own ListNum does not matter.
                    this.IListItemButton[0].OnlyDraw(base_xx, base_yy, fornum, (int)AlphaForSeiryokuSelect, snum);
                }
                else
                {
                    i--;
                }
                fornum++;
            }
            if (isneed_unitinfo)
            {
                // Units from UnitList_Base are drawn in one row, 92 px apart, below the third
                // window piece.
                for (i = 0; i < sData.UnitList_Base.Count; i++)
                {
                    UnitData ud = sData.UnitList_Base[i];
                    CL17G.SLG_Task_Ref.UnitDrawCtrl.DrawWithBlackWaku(sData.UnitList_Base[i].CL17D_Num, base_x + 20 + 92 * i, base_y + 555, (int)AlphaForSeiryokuSelect, ud.Level_Base,ud.Ratio, ud.Cost_Base);
                }
            }

            if (!isneed_unitinfo)
            {

                ItemLogoTex[0].Draw(482, 110, 256);

                ItemLogoTex[1].Draw(482, 199, 256);

                ItemLogoTex[2].Draw(482, 277, 256);
            }
        }

        /// <summary>
        /// Opens the faction-selection screen with a fade-in from alpha 0. It first warps the
        /// cursor to (752, 28) and saves that point, so later cancels return the cursor there.
        /// </summary>
        public void SetFadeIn_SeiryokuChoise()
        {
            GV.P_Input.SetCurPosition(752, 28, true);
            this.PrevMoveCurPosi = GV.P_Input.GetCurPoint();
            this.FadeInOutMode = FADEINOUT_MODE.FADEIN;
            this.AlphaForSeiryokuSelect = 0;
        }


        // 速度調整コントロール描画
        private void DrawSpeedControlInterface(int alpha)
        {
            // All speed-control pieces are placed relative to this Y.
            int posiy = 684;

            this.SpeedContBackTex.Draw(3, posiy, alpha);
            // Slowing down is refused at 0 and while stopped (-1). It lowers both GameSpeed and
            // the remembered running speed GameSpeedWithOutStop together.
            if (SpeedSlowButton.GetButtonStatusAndDraw(85, posiy + 3, alpha) == DdButton.ButtonStatus.CLICK)
            {
                CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                if (GAMEGLOBAL.GameSpeed >= 1)
                {
                    GAMEGLOBAL.GameSpeed--;
                    GAMEGLOBAL.GameSpeedWithOutStop--;
                }
            }
            // Stop toggles: a running speed becomes -1, and -1 is restored from
            // GameSpeedWithOutStop. Example: speed 3, stop gives -1, stop again gives 3.
            if (SpeedStopButton.GetButtonStatusAndDraw(132, posiy + 3, alpha) == DdButton.ButtonStatus.CLICK)
            {
                CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                if (GAMEGLOBAL.GameSpeed != -1)
                {
                    GAMEGLOBAL.GameSpeed = -1;
                }
                else if (GAMEGLOBAL.GameSpeed == -1)
                {
                    GAMEGLOBAL.GameSpeed = GAMEGLOBAL.GameSpeedWithOutStop;
                }
            }
            if (SpeedUpButton.GetButtonStatusAndDraw(167, posiy + 3, alpha) == DdButton.ButtonStatus.CLICK)
            {
                CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                // Speeding up is capped at 6 and refused while stopped, so running speeds stay
                // within 0 to 6.
                if (GAMEGLOBAL.GameSpeed < 6 && GAMEGLOBAL.GameSpeed != -1)
                {
                    GAMEGLOBAL.GameSpeed++;
                    GAMEGLOBAL.GameSpeedWithOutStop++;
                }
            }

            // When stopped, only the stop label is drawn and the speed digits are skipped.
            if (GAMEGLOBAL.GameSpeed == -1)
            {
                this.SpeedTextTex.ChangeUseVertexNum(1);
                this.SpeedTextTex.Draw(15, posiy + 10,alpha);
                return;
            }

            this.SpeedTextTex.ChangeUseVertexNum(0);
            this.SpeedTextTex.Draw(15, posiy + 10,alpha);
            SpeedSuuji.Draw(60, posiy + 10, GAMEGLOBAL.GameSpeed,alpha,0);
        }

        // アイテムリスト描画
        public int DrawItemListInterface(int base_x, int alpha, bool caninput)
        {
            // Returns the last row index clicked this frame, or -1; row 15 never reports a click.
            int clicknum = -1;

            int base_y = 8;
            // Background: a top piece at Y 8, nine middle pieces every 64 px (72 to 584), then the
            // bottom piece at 648.
            this.ItemListBackTex.ChangeUseVertexNum(0);
            this.ItemListBackTex.Draw(base_x, base_y, alpha);

            this.ItemListBackTex.ChangeUseVertexNum(1);
            for (int i = 0; i < 9; i++)
            {
                base_y += 64;
                this.ItemListBackTex.Draw(base_x, base_y, alpha);
            }
            base_y += 64;
            this.ItemListBackTex.ChangeUseVertexNum(2);
            this.ItemListBackTex.Draw(base_x, base_y, alpha);

            // Every row gets the same base Y of 20; each row adds its own offset of ListNum * 43.
            for (int i = 0; i <    IListItemButton.Length; i++)
            {
                if (this.IListItemButton[i].GetButtonAndDraw(base_x, 20, CurItemListPage))
                {
                    CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SYSTEM_SELECT);
                    clicknum = i;
                }
            }
            return clicknum;
        }


        /// <summary>
        /// Starts the slide-in of the action list on page 0 and refreshes every row's enabled state
        /// for that page. clickpoint is kept so the cursor can be returned there when the list
        /// closes.
        /// </summary>
        public void MoveToItemInterface(Point clickpoint)
        {
            this.CurItemListPage = 0;
            this.RightMode = MainInterface.INTERFACE_MODE_RIGHT.MOVE_OPTION_TO_ITEMSELECT;

            for (int i = 0; i < IListItemButton.Length; i++)
            {
                IListItemButton[i].InitForNoUseSet(0);
            }
            ClickPoint = clickpoint;
        }

        /// <summary>
        /// Clicks are allowed only while the panel is fully closed; every sliding or open state
        /// returns false.
        /// </summary>
        public bool IsCanClick()
        {
            if (this.RightMode == MainInterface.INTERFACE_MODE_RIGHT.OPTION)
            {
                return true;
            }
            return false;
        }

        public bool IsDrawing()
        {
            return true;
        }



        /// <summary>
        /// Releases every texture, button, number renderer and child window built in the
        /// constructor, then calls Dispose().
        /// </summary>
        public void End()
        {
            // 背景テクスチャ
            DsFunc.End(this.MainInterfaceBackTex);
            DsFunc.End(this.MainInterfaceBackTex_ForDokurituseiryoku);
            DdFunc.End(this.TimeBarWakuTex);
            DdFunc.End(this.TimeMainGage);
            DdFunc.End(this.WakuTex);
            DsFunc.End(this.SeiryokuNameTex);

            // 拠点、ユニット情報ボタン
            DdFunc.End(this.KyotenInfo_Button);
            DdFunc.End(this.UnitInfo_Button);
            DsFunc.End(this.KyotenInfoMojiTex);
            DsFunc.End(this.UnitInfoMojiTex);
            
            // 速度調整バー
            DdFunc.End(this.SpeedContBackTex);
            DdFunc.End(this.SpeedSlowButton);
            DdFunc.End(this.SpeedStopButton);
            DdFunc.End(this.SpeedUpButton);
            DdFunc.End(this.SpeedTextTex);
            DsFunc.End(this.SpeedSuuji);


  
           

            // アイテム一覧の背景のテクスチャ
            DdFunc.End(this.ItemListBackTex);

            // アイテム一覧用ボタン
            if(IListItemButton != null)
            {
                for (int i = 0; i < IListItemButton.Length; i++)
                {
                    if (this.IListItemButton != null)
                    {
                        this.IListItemButton[i].End();
                    }
                }
            }

            // アイテム一覧用ボタンのたいる初期化
            DdFunc.End(this.ItemButton);
            DsFunc.End(this.ItemButton_OnlyDraw);

            // 行動テクスチャ
            DsFunc.End(this.ActionNameTex);

            // コストゲージ
            DdFunc.End(this.TimeGame);

            // 消費コスト用のテクスチャと表示用クラス
            DsFunc.End(this.ItemLevelSuuji);

            // ランク用のテクスチャと表示用クラス
            DsFunc.End(this.LankSuuji);

            DdFunc.End(this.PageChangeButton);
            DdFunc.End(this.PageChangeButtonTextTex);

            // 背景
            DdFunc.End(SeiryokuSelect_LwrBackTex);

            // 文字レンダ
            DdFunc.End(TextForSelectSeiryoku);
            DdFunc.End(this.TextForSelectSeiryokuMain);


            // 背景
            DsFunc.End(this.SeiryokuWindowTex);

            // スタート，取り消しボタン
            DsFunc.End(this.StartCanselButton);

            // 情報ウィンドウ
            this.LWInfoInterface.End();

            GameLevelCtrl.End();



            DsFunc.End(this.BlownBoldSuuji);
            DsFunc.End(this.ColorSuuji);
            DsFunc.End(this.GoldSotowakuSuuji);
            DsFunc.End(this.OptionModeButton);

            DsFunc.End(IFTexForSelect);
            DdFunc.End(StatusUnderLine);
            DdFunc.End(ItemLogoTex);

            Dispose();

        }

        /// <summary>
        /// One row of the action list. ListNum fixes its slot: rows 0 to 14 show actions at ListNum
        /// + 15 * page from the player's ActionList, and row 15 is the page toggle. Buttons and
        /// textures belong to MInterface_Ref.
        /// </summary>
        public class ItemListItemButton : System.IDisposable
        {
            MainInterface MInterface_Ref;
            int ListNum = -1;
            public ItemListItemButton(int listnum,MainInterface m_interface_ref)
            {
                this.ListNum = listnum;
                this.MInterface_Ref = m_interface_ref;
            }

            /// <summary>
            /// Draws this row and returns true only when its action button was clicked this frame.
            /// Rows without an action on the current page draw nothing and return false.
            /// </summary>
            public bool GetButtonAndDraw(int base_x, int base_y, int pagenum)
            {
                bool clicked = false;

                base_x += 8;
                // Rows are 43 px apart from base_y - 2; with base_y 20, row 0 is at Y 18 and row
                // 15 at 663.
                base_y = base_y - 2 + ((ListNum) * 43);


                int hyouzka_plus = 0;

                // The page toggle switches CurItemListPage between 0 and 1. It then rebuilds the
                // enabled state of all rows for the new page and draws the page label, always
                // returning false.
                if (ListNum == 15)
                {
                    // ボタンを表示
                    if (MInterface_Ref.PageChangeButton.GetButtonStatusAndDraw(base_x, base_y, 255) == DdButton.ButtonStatus.CLICK)
                    {
                        if (MInterface_Ref.CurItemListPage == 0)
                        {
                            MInterface_Ref.CurItemListPage = 1;
                        }
                        else
                        {
                            MInterface_Ref.CurItemListPage = 0;
                        }
                        for (int k = 0; k < MInterface_Ref.IListItemButton.Length; k++)
                        {
                            MInterface_Ref.IListItemButton[k].InitForNoUseSet(MInterface_Ref.CurItemListPage);
                        }
                    }

                    MInterface_Ref.PageChangeButtonTextTex.ChangeUseVertexNum(MInterface_Ref.CurItemListPage);
                    MInterface_Ref.PageChangeButtonTextTex.Draw(base_x + 40, base_y + 3);
                    return false;
                }
                else
                {
                    // On page 1 action rows read ActionList entries 15 to 29.
                    if (pagenum == 1)
                    {
                        hyouzka_plus = 15;
                    }
                }

                if (GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].ActionList.Count > ListNum + hyouzka_plus)
                {
                    // データ取得（見た目だけでは、できない行動があとから来るかも）
                    ActionItemData ac = GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].ActionList[ListNum + hyouzka_plus];
                    // ボタン表示
                    DdButton.ButtonStatus status = MInterface_Ref.ItemButton[ListNum].GetButtonStatusAndDraw(base_x, base_y, 255);

                    // クリックしたか
                    if (status == DdButton.ButtonStatus.CLICK)
                    {
                        clicked = true;

                    }

                    // The explanation shows while the button is in any state other than NORMAL or
                    // NOUSE_0. A disabled (NOUSE_0) button still shows it when the cursor is over
                    // it.
                    bool explan = false;
                    switch (status)
                    {
                        case DdButton.ButtonStatus.NORMAL:
                            {

                                break;
                            }
                        case DdButton.ButtonStatus.NOUSE_0:
                            {
                                break;
                            }
                        default:
                            {
                                explan = true;
                                break;
                            }
                    }

                    if (status == DdButton.ButtonStatus.NOUSE_0)
                    {
                        if (MInterface_Ref.ItemButton[ListNum].IsOnCursol())
                        {
                            explan = true;
                        }
                    }

                    // 説明
                    if (explan == true)
                    {
                        // The explanation is asked for with the page-adjusted action index,
                        // matching the index used for drawing.
                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing_ActionExplanation(GAMEGLOBAL.PlayerSeiryoku, ListNum + hyouzka_plus);
                    }



                    // レベル
                    MInterface_Ref.ItemLevelSuuji.Draw(base_x + 151, base_y + 6, ac.Level_Base, 255, 0);
                    // コスト
                    MInterface_Ref.LankSuuji.Draw(base_x + 16, base_y + 10, ac.CurCost, 255, 1);

                    // テクスチャ（ゲージ）
                    MInterface_Ref.TimeGame.Draw(base_x + 122, base_y + 21, ac.CurTime);

                    //テクスチャ（アクション名）
                    MInterface_Ref.ActionNameTex.ChangeUseVertexNum(ac.CL17D_Num);
                    MInterface_Ref.ActionNameTex.Draw(base_x + 18, base_y + 10, 255);
                }


                return clicked;
            }

            /// <summary>
            /// Sets this row's button to NORMAL when its action on the given page can be used, or
            /// to NOUSE_0 otherwise. Rows past the end of ActionList are left untouched. The
            /// action's TARGET value from CL17D decides which selection must exist, then the point
            /// costs are checked.
            /// </summary>
            public void InitForNoUseSet(int page)
            {

                // true means disabled. Each TARGET case below only clears it when its condition
                // holds, so any other TARGET value stays disabled.
                bool status = true;

                if (GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].ActionList.Count <= ListNum + page * 15)
                {
                    return;
                }

                ActionItemData ac = GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].ActionList[ListNum + page * 15];

                int target = CL17D.GetInt(FORMAT.ACTION, 0, DACTION.TARGET, ac.CL17D_Num);


                // 1　モード制限
                switch (target)
                {
                    // TARGET 0 is enabled only when the selected point belongs to the player.
                    case 0:
                        {
                            if (GAMEGLOBAL.CurSelectedPoint != -1 && GAMEGLOBAL.MapPo[GAMEGLOBAL.CurSelectedPoint].CurSeiryoku == GAMEGLOBAL.PlayerSeiryoku)
                            {


                                if(ac.CL17D_Num == 4)
                                {
                                    status = false;
                                }
                                else
                                {
                                    status = false;
                                }
                                



                            }
                            break;
                        }
                    // TARGET 1 is enabled only when a point is selected and it belongs to another
                    // faction; with no point selected it stays disabled.
                    case 1:
                        {
                            if (GAMEGLOBAL.CurSelectedPoint != -1 && GAMEGLOBAL.MapPo[GAMEGLOBAL.CurSelectedPoint].CurSeiryoku != GAMEGLOBAL.PlayerSeiryoku)
                            {
                                status = false;
                            }
                            break;
                        }
                    // TARGET 2 is enabled when the selected unit belongs to the player. An action
                    // with CL17D_Num 5 is disabled again when that unit's IsONPoint() is false.
                    case 2:
                        {
                            if (GAMEGLOBAL.CurSelectedUnit != -1)
                            {
                                if (GAMEGLOBAL.CurSelectedUnit_Seiryoku == GAMEGLOBAL.PlayerSeiryoku)
                                {
                                    status = false;
                                }

                                // 兵士は、都市にいない時、だめ
                                if (ac.CL17D_Num == 5)
                                {
                                    if (!GAMEGLOBAL.SDataList[GAMEGLOBAL.CurSelectedUnit_Seiryoku].HeishiList[GAMEGLOBAL.CurSelectedUnit].IsONPoint())
                                    {
                                        status = true;
                                    }
                                }

                            }
                            break;
                        }
                    // TARGET 3 follows IsCanSelectAction_EnemyHeishi for the selected unit and
                    // this page-adjusted action index.
                    case 3:
                        {
                            if (GAMEGLOBAL.CurSelectedUnit != -1)
                            {

                                if (CL17G.SLG_Task_Ref.IsCanSelectAction_EnemyHeishi(GAMEGLOBAL.PlayerSeiryoku, ListNum + page * 15, GAMEGLOBAL.SDataList[GAMEGLOBAL.CurSelectedUnit_Seiryoku].HeishiList[GAMEGLOBAL.CurSelectedUnit], GAMEGLOBAL.CurSelectedUnit))
                                {
                                    status = false;
                                }
                            }
                            break;
                        }
                }

                // 2ポイント　仕事があるのか
                if (status != true)
                {
                    // Cost check, only for rows still enabled. TYPE 0 actions pay CurCost from
                    // GunjiNaiseiPoint, and every other type pays from GaikouTyouryakuPoint.
                    // Example: CurCost 3 with 2 points disables the row.
                    if (CL17D.GetInt(FORMAT.ACTION,0,DACTION.TYPE,ac.CL17D_Num) == 0)
                    {
                        if (GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].GunjiNaiseiPoint < ac.CurCost)
                        {
                            status = true;
                        }
                    }
                    else
                    {
                        if (GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].GaikouTyouryakuPoint < ac.CurCost)
                        {
                            status = true;
                        }
                    }

                    // The special-point requirement is checked for every type, independently of
                    // the check above.
                    if (GAMEGLOBAL.SDataList[GAMEGLOBAL.PlayerSeiryoku].SpecialPoint < ac.NeedSpecialPointCost)
                    {
                        status = true;
                    }

                }


                // 3ステータス
                if (status)
                {
                    MInterface_Ref.ItemButton[ListNum].SetButtonStatus(JaldaFen.DdButton.ButtonStatus.NOUSE_0);
                }
                else
                {
                    MInterface_Ref.ItemButton[ListNum].SetButtonStatus(JaldaFen.DdButton.ButtonStatus.NORMAL);
                }

            }


            /// <summary>
            /// Draws an action's details without a live button, for the faction detail panel. The
            /// action is taken from snum's ActionList at datanum, and alpha applies to every piece.
            /// </summary>
            public void OnlyDraw(int x, int y, int datanum, int alpha, int snum)
            {

                ActionItemData ac = GAMEGLOBAL.SDataList[snum].ActionList[datanum];

                // ボタン表示
                MInterface_Ref.ItemButton_OnlyDraw.Draw(x, y, alpha);



                // レベル
                MInterface_Ref.ItemLevelSuuji.Draw(x + 151, y + 6, ac.Level_Base, alpha, 0);
                // コスト
                MInterface_Ref.LankSuuji.Draw(x + 16, y + 10, ac.CurCost, alpha, 1);

                // テクスチャ（ゲージ）
                MInterface_Ref.TimeGame.Draw(x + 122, y + 21, alpha, ac.CurTime);

                //テクスチャ（アクション名）
                MInterface_Ref.ActionNameTex.ChangeUseVertexNum(ac.CL17D_Num);
                MInterface_Ref.ActionNameTex.Draw(x + 18, y + 10, alpha);

            }

            /// <summary>
            /// Holds no resources; End only forwards to it.
            /// </summary>
            public void Dispose()
            {

            }
            public void End()
            {
                Dispose();
            }





        }

    }


}
