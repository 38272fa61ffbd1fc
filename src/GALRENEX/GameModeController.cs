/*
 * Switches the game between screens. MoveToNextMode records the target and previous mode, and
 * Main_0 performs the switch through ModeChangeFunc, which ends or enters the screen tasks in
 * CL17G for that target. With a fade, the switch waits until the white overlay reaches full alpha,
 * and then the overlay fades back out; without one, the switch runs on the next Main_0.
 * IsModeChange reports true for the whole fade, both before and after the switch.
 */
using JaldaFen;

namespace GALRENEX
{
	//ゲームのモードに合わせて初期化処理、解放処理などを行うクラス
	public class GameModeController : Task
	{
		public CUR_MODE CurMode;
		public CUR_MODE PrevMode = CUR_MODE.NONE;
		public CUR_MODE NextMode = CUR_MODE.NONE;

		private int FadeInOutMode = -1;//-1だと何もしてない 0だとOut 1だとIn

		private float FadeInOutAlpha;
		private float AlphaForFadeInOut;
        


        public GameModeController()
		{
			MainFunc = new taskMainFunc[1];
			MainFunc[0] = Main_0;
		}

		public void Main_0()
		{
			#region フェイトイン・アウト
			switch (FadeInOutMode)
			{
				case 0:
					//だんだん白くして遷移させて
					AlphaForFadeInOut += GV.P_Timer.GetDeltaTime() * 1000 * 0.4f;
					// Alpha rises by GetDeltaTime() times 400 each frame; with a delta of 0.016
					// that is 6.4, so full white is reached after about 40 frames.
					if( AlphaForFadeInOut >= 255f)
					{
						AlphaForFadeInOut = 255f;
						FadeInOutMode = 1;
						// The screen is swapped while fully white and the mode is committed at
						// once, so the pending-mode check below does not run the switch again.
						ModeChangeFunc(false);
						
					}
					CL17G.FadeInOutCtr.DrawCall(FadeInout.COLOR.WHITE, AlphaForFadeInOut);
					// Returning here keeps the pending-mode check below from switching before the
					// screen is fully white.
					return;
				case 1:
					AlphaForFadeInOut -= GV.P_Timer.GetDeltaTime() * 1000 * 0.4f;
					if (AlphaForFadeInOut <= 0f)
					{
						AlphaForFadeInOut = 0f;
						FadeInOutMode = -1;
					}
					CL17G.FadeInOutCtr.DrawCall(FadeInout.COLOR.WHITE, AlphaForFadeInOut);
					// Breaking rather than returning lets a request made without a fade be
					// switched in the same frame as the fade-in.
					break;
			}
			#endregion
			//モードチェンジ処理
			if( NextMode == CUR_MODE.NONE)
			{
				return;
			}
			ModeChangeFunc(false);
		}
		
		//最初に一回だけよぶべき処理はここにある
		private void ModeChangeFunc(bool ismove_to_fadein)
		{
			CUR_MODE mode = NextMode;

			
			
			//フェイドアウト今の画面を解放しつつ、次の画面をチェンジする
			switch (mode)
			{
				case CUR_MODE.TITLE:
					CL17G.SLG_Task_Ref.GoOut(CUR_MODE.TITLE);
					CL17G.Interface_Ref.GoOut();

					//今のタイトルがどこからきたかによって
					switch (PrevMode)
					{
						case CUR_MODE.LOAD:
							CL17G.SelectTask_Ref.GoOut();
							CL17G.OP_Task_Ref.Init(false, true);
							break;
						case CUR_MODE.OPTION:
							CL17G.SLG_Task_Ref.GoOut(CUR_MODE.TITLE);
							CL17G.SelectTask_Ref.GoOut();
							CL17G.OP_Task_Ref.Init(false, true);
							break;
						default:
							CL17G.OP_Task_Ref.Init(true, true);
							break;
					}
					break;
				case CUR_MODE.SELECT_SEIRYOKU:
					
					CL17G.SLG_Task_Ref.Enter(CUR_MODE.TITLE,0);
					break;
				case CUR_MODE.SLG:
					if (PrevMode == CUR_MODE.OPTION || PrevMode == CUR_MODE.LOAD)
					{
						CL17G.SelectTask_Ref.GoOut();
					}
					CL17G.SLG_Task_Ref.Enter(CUR_MODE.SLG,1);
					break;
				case CUR_MODE.LOAD:
					CL17G.SelectTask_Ref.Enter(true);
					break;
				case CUR_MODE.OPTION:
					CL17G.SelectTask_Ref.Enter(false);
					CL17G.SLG_Task_Ref.GoOut(CUR_MODE.OPTION);
					break;
				case CUR_MODE.ENDING:
					CL17G.SLG_Task_Ref.GoOut(CUR_MODE.ENDING);
					CL17G.Interface_Ref.GoOut();
					CL17G.OP_Task_Ref.StartEnding();
					break;
				case CUR_MODE.END:
					GV.G_Main.IsEnd = true;
					break;
			}
			
            // When ismove_to_fadein is true, the target stays pending and PrevMode is kept; both
            // calls here pass false.
            if (!ismove_to_fadein)
            {
                
			    CurMode = NextMode;
			    NextMode = CUR_MODE.NONE;
                PrevMode = CUR_MODE.NONE;
            }
		}
			
		public bool IsModeChange()
		{
			if (FadeInOutMode == -1)
			{
				return false;
			}
			return true;
		}

        //モードチェンジ時は実際にはフェードイン、アウトで勿体付けされる。
		public void MoveToNextMode(CUR_MODE nextmode,CUR_MODE prevmode, bool isfadeinout = true)
		{
			PrevMode = prevmode;
			NextMode = nextmode;
			if (isfadeinout)
			{
				FadeInOutMode = 0;
			}
		}
	}
}
