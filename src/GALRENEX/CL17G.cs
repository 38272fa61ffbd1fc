/*
 * Holds the program-wide settings and one shared instance of each game task and controller as
 * static fields. Init must run first: it registers code-page encodings, moves the working
 * directory to the executable folder, sets the window size for the chosen mode, builds both fonts,
 * and creates the interface texture base and the music and unit-selection controllers.
 * InitForContentLoader supplies the sound controller, and InitTask creates the screen tasks and
 * adds most of them to TaskManager. End calls End on these objects without null checks, so all
 * three setup methods must have run before it.
 */
using System;
using System.IO;
using JaldaFen;
using JaldaFen_SECOND;

namespace GALRENEX
{
	//global
	public static class CL17G
	{
		public static int WindowWidth = 660;
		public static int WindowHeight = 660;
		public enum PROGMODE
		{
			WINDOW,
			ANDRIOD,
		}
		public static PROGMODE G_Mode = PROGMODE.WINDOW;
		

		//普通のデータアクセスの場所は設定する
		public static string DataPathForGameData = "data/";


        //デバッグ用
        public static bool IsDebugForTouchScreen = false;

        //フォント
        public static DdOrgFont FontData = null;
        public static DdOrgFont PFontData = null;
        public static DsInterfaceBase IfTexBase = null;



		public static void Init(PROGMODE mode,int fontstart_texnum)
		{
			// DdSR/DdSW and the font read Shift-JIS, which .NET has only once this is registered.
			System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

			// Relative paths such as DataPathForGameData resolve against the current directory, so
			// it is pinned to the executable folder before any data is read.
			Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

			//GameData用の設定
			if (GV.ContentUseType == GV.CONTENT_USE_TYPE.ALL)
			{
				//全てのコンテンツをロードするならpathを設定いらない
				CL17G.DataPathForGameData = "";
			}

            #region 実行形態の設定と画面サイズ
            G_Mode = mode;
            // Both supported modes set 1280 by 720, replacing the 660 field defaults; an unknown
            // mode shows a message and keeps the previous size.
            switch(G_Mode)
            {
                case PROGMODE.WINDOW:
                    WindowWidth = 1280;
                    WindowHeight = 720;
                    break;
                case PROGMODE.ANDRIOD:
                    WindowWidth = 1280;
                    WindowHeight = 720;
                    break;
                default:
                    MsgBox.Show("未対応のゲームモードです");
                    break;
            }
            #endregion

            //フォント
            FontData = new DdOrgFont(new int[]{ fontstart_texnum, fontstart_texnum + 1 }, fontstart_texnum + 2, 56, 51, 
                        DdOrgFont.FONTSIZE_TYPE.T20_Y18, 17, 21, 10, 28, DdOrgFont.FONTSIZE_TYPE.T20_Y9);
            // Each font takes three consecutive texture numbers, two in the array and one after
            // it, so FontData uses fontstart_texnum to +2 and PFontData uses +3 to +5; a start of
            // 20 occupies 20 through 25, and callers must keep those six free.
            PFontData = new DdOrgFont(new int[] { fontstart_texnum+3, fontstart_texnum + 4 }, fontstart_texnum + 5, 56, 51,
                        DdOrgFont.FONTSIZE_TYPE.T20_Y18, 17, 21, 13, 16, DdOrgFont.FONTSIZE_TYPE.T20_Y16);
			PFontData.SetHabaHosei_One(".,{}", -8);

            //各種機能クラスの初期化
            IfTexBase = new DsInterfaceBase(9);
            MusicCtrl = new MusicController();
            UnitSelectCtrl = new UnitSelector();
            
            
		}

        //ContentLoader用の初期化
        public static void InitForContentLoader()
        {
            SoundCtrl = new SoundController();
        }

        #region 各タスクの参照と制御クラスの定義
        public static OpeningEndingTask OP_Task_Ref = null;
		public static SLG_System SLG_Task_Ref = null;
		public static MainInterface Interface_Ref = null;
		public static SelectMode SelectTask_Ref = null;
		public static AlertWindow AlertWindowCtrlTask_Ref = null;
		public static CL17Debug Debug_Ref = null;
		public static FadeInout FadeInOutCtr = null;
		public static GameModeController ModeCtr_Ref = null;
		public static SaveLoad SaveLoadCtrl = null;	
		public static MakousyouDrawController MakousyouCtrl = null;
        public static EnemyThinkController EnemyCtrl = null;
		public static MusicController MusicCtrl = null;
        public static SoundController SoundCtrl = null;
        public static UnitSelector UnitSelectCtrl = null;
		#endregion	
		/// <summary>
		/// Tasks are added to TaskManager in this order, with Debug_Ref added with 4 where the
		/// others use 3. SaveLoadCtrl, MakousyouCtrl and EnemyCtrl are only constructed and not
		/// added, so nothing here schedules them.
		/// </summary>
		public static void InitTask()
		{
			OP_Task_Ref = new OpeningEndingTask();
			JaldaFen.TaskManager.Add(OP_Task_Ref, TaskType.GAMEPARTS, 3);

			SLG_Task_Ref = new SLG_System();
			JaldaFen.TaskManager.Add(SLG_Task_Ref, TaskType.GAMEPARTS, 3);

			Interface_Ref = new MainInterface();
			JaldaFen.TaskManager.Add(Interface_Ref, TaskType.GAMEPARTS, 3);
			
			SelectTask_Ref = new SelectMode();
			JaldaFen.TaskManager.Add(SelectTask_Ref, TaskType.GAMEPARTS, 3);
			
			AlertWindowCtrlTask_Ref = new AlertWindow();
			JaldaFen.TaskManager.Add(AlertWindowCtrlTask_Ref, TaskType.GAMEPARTS, 3);

			Debug_Ref = new CL17Debug();
			JaldaFen.TaskManager.Add(Debug_Ref, TaskType.GAMEPARTS, 4);
			
			FadeInOutCtr = new FadeInout();
			JaldaFen.TaskManager.Add(FadeInOutCtr, TaskType.GAMEPARTS, 3);

			ModeCtr_Ref = new GameModeController();
			JaldaFen.TaskManager.Add(ModeCtr_Ref, TaskType.GAMEPARTS, 3);

			SaveLoadCtrl = new SaveLoad();

			MakousyouCtrl = new MakousyouDrawController();
            EnemyCtrl = new EnemyThinkController();
		}
		


		


		public static void End()
		{
			OP_Task_Ref.End();
			SLG_Task_Ref.End();
			Interface_Ref.End();
			SelectTask_Ref.End();
			AlertWindowCtrlTask_Ref.End();
            IfTexBase.End();

			Debug_Ref.End();
			FadeInOutCtr.End();
			MakousyouCtrl.End();
            MusicCtrl.End();
            SoundCtrl.End();
            UnitSelectCtrl.End();
		}
	}


	
	
}
