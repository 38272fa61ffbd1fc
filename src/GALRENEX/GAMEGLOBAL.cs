/*
 * Keeps the campaign's tunable constants in CL17C and the live game state in GAMEGLOBAL as static
 * fields. Init(false) resets everything for a new game from the title, while Init(true) first ends
 * and clears the existing map points, factions and unit lists. Both then rebuild those lists from
 * CL17D data and reset the cursors, speed, turn and friendship matrix. Save writes the state in a
 * fixed order, and Load reads it back in that same order into objects Init has already created, so
 * Init must precede Load. End releases the list entries without clearing the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JaldaFen;


namespace GALRENEX
{
	public static class CL17C
	{
		public static void Init()
		{
		}

		//カメラ移動
		public static int MAPMOVE_X_MAX = 0;
		public static int MAPMOVE_Y_MAX = 0;
		public static int MAPMOVE_X_MIN = -3500;
		public static int MAPMOVE_Y_MIN = -4700;
		//拠点データ
		public static int MAPPOINT_SIZE_SMALL_WIDTH = 46;
		public static int MAPPOINT_SIZE_LARGE_WIDTH = 88;
		public static int MAPPOINT_SIZE_SMALL_HIGHT = 22;
		public static int MAPPOINT_SIZE_LARGE_HIGHT = 40;
		//武将
		public static int NUMMAKOUSYOU = 11;
		public static int MAKOUSYOU_START_UNIT_NUM = 15;
		public static int NUM_SAVEDATA = 14;
		//アイテム
		public static int NUM_ITEM = 32;
		public static int BUTAI_TATE = 3;
		public static int BUTAI_YOKO = 5;
        public static int DOKURITU_SEIRYOKU = 47;

		//兵隊の合流できる最大数
		public static int WAITINGUNIT_MAX = 110;

	}

	//グローバルなデータ
	//seveするものはsaveで保存。スタート時に必要な初期化をinitに書く
	public static class GAMEGLOBAL
	{

		public static CUR_MODE CurMode = CUR_MODE.TITLE;
		//モード
		public static int GameSenarioMode = 0;
		public static int GameLevel = 0;
		public static CLEAR_CONDITION ClearCondition = CLEAR_CONDITION.TURN25;
		//ゲーム部のマップ
		public static int MapMove_X = 0;
		public static int MapMove_Y = 0;
		public static List<MapPoint> MapPo = null;
		//カーソル
		public static int CurCursoledPoint = -1;
		public static int CurSelectedPoint = -1;
		public static int PrevSelectedPoint = -1;
		public static int CurCursoledUnit = -1;
		public static int CurCursoledUnit_Seiryoku = -1;
		public static int CurSelectedUnit = -1;
		public static int PrevSelectedUnit = -1;
		public static int CurSelectedUnit_Seiryoku = -1;
		public static int PrevSelectedUnit_Seiryoku = -1;
		//ゲームデータ
		public static int PlayerSeiryoku = -1;
		public static int Osendo = 0;
		public static int GameSpeed = 2;
		public static int GameSpeedWithOutStop = 2;
		public static float DeltaTime = 0;
		public static int CurTurn = 1;
		public static float CurTime = 0f;
		public static float CurTimerForHPHeal = 0f;

		public static List<SeiryokuData> SDataList = null;
		public static List<UnitData> UnitIkuseiList = null;
		public static int[,] Yuukoudo = null;


		//テスト用
		public static List<string> TestRireki = null;
		public static int Frame = 0;
		/// <summary>
		/// Builds one log line that starts with the remove or add label chosen by isremove,
		/// followed by the current Frame and the given numbers; TestRireki is created only by
		/// Init(false), so that call must come first.
		/// </summary>
		public static void SetRireki(bool isremove,int snum,int ponum,int heishinum,int heishilistnum,int numstock,string addcomment)
		{
			string comment = "削除, ";
			if( !isremove)
			{
				comment = "追加, ";
			}
			comment += "フレーム:" + Frame.ToString() + ", 拠点番号:" + ponum.ToString() + ",勢力:" + snum.ToString() + ",対象兵士:" + heishinum.ToString() + ",兵士のリスト番号:" + 
						heishilistnum.ToString() + ",ストック数" + numstock.ToString() + ", " + addcomment;
			TestRireki.Add(comment);
		}


		public static void Init(bool ischange_mode)
		{
			//ゲーム開始する時

			//見る画面
			if( ischange_mode) 
			{
				// A mode change keeps GameLevel, PlayerSeiryoku, ClearCondition, CurMode and the
				// log; only the lists are ended here, and they must already exist from an earlier
				// Init.
				for (int i = 0; i < MapPo.Count; i++)
				{
					MapPo[i].End();
				}
				MapPo.Clear();
				for (int i = 0; i < SDataList.Count; i++)
				{
					SDataList[i].End();
				}
				SDataList.Clear();
				for (int i = 0; i < UnitIkuseiList.Count; i++)
				{
					UnitIkuseiList[i].End();
				}
				UnitIkuseiList.Clear();
				MapMove_X = 0;
				MapMove_Y = 0;
			}
			else 
			{
				ClearCondition = CLEAR_CONDITION.TURN25;
				CurMode = CUR_MODE.TITLE;
				//マップ
				MapMove_X = 0;
				MapMove_Y = 0;
				PlayerSeiryoku = -1;
				//モード
				GameLevel = 0;
				//リセット
				TestRireki = new List<string>();
			}
			GameSpeed = 2;
			GameSpeedWithOutStop = 2;

			//拠点を初期化する
			MapPo = new List<MapPoint>();
			for (int i = 0; i < CL17D.GetDataNumExtend(FORMAT.KYOTEN,0,2); i++)
			{
                MapPo.Add(new MapPoint(i,i, 0));
            }
			//勢力を初期化する
			SDataList = new List<SeiryokuData>();
			// Factions are set up after MapPo is filled because each InitForStartGame receives the
			// map point list for the current scenario.
			for ( int i = 0; i < CL17D.GetDataNum(FORMAT.SEIRYOKU,0); i++)
			{
				SDataList.Add(new SeiryokuData(i));
				SDataList[i].InitForStartGame(ref MapPo,GameSenarioMode);
			}
			
			//もろもろ
			CurTurn = 1;
			CurTime = 0f;
			
			//生成できる武将を作る
			UnitIkuseiList = new List<UnitData>();
			for (int i = 0; i < CL17D.GetDataNum(FORMAT.UNIT, 0); i++)
			{
				// Units are taken in data order until the first row with this category; that row
				// and all later ones are left out, so a list index equals its unit row number.
				if (CL17D.GetString(FORMAT.UNIT, 0, DUNIT.CATEGOLY, i) == "黒い霧")
				{
					break;
				}
				UnitIkuseiList.Add(new UnitData(i,false));
			}

			//勢力間の有好度も初期化 最初は50でしょ
			Yuukoudo = new int[CL17D.GetDataNum(FORMAT.SEIRYOKU,0), CL17D.GetDataNum(FORMAT.SEIRYOKU, 0)];
			for (int i = 0; i < Yuukoudo.GetLength(0); i++)
			{
				for (int j = 0; j < Yuukoudo.GetLength(0); j++)
				{
					Yuukoudo[i, j] = 50;
				}
			}

			

			//カーソルなど
			CurCursoledPoint = -1;
			CurSelectedPoint = -1;
			PrevSelectedPoint = -1;
			CurCursoledUnit = -1;
			CurCursoledUnit_Seiryoku = -1;
			CurSelectedUnit = -1;
			CurSelectedUnit_Seiryoku = -1;
		}

		//友好度を変える
		public static void ChangeYuukoudo(int snum0, int snum1, int yuukodo_delta)
		{
			// The sum is clamped to 0..100 and written to both cells so the matrix stays
			// symmetric; 95 plus 10 stores 100 at [a,b] and at [b,a]. Only [snum0, snum1] is read.
			int yuu = Yuukoudo[snum0, snum1] + yuukodo_delta;
			if (yuu > 100)
			{
				yuu = 100;

			}
			if (yuu < 0)
			{
				yuu = 0;
			}
			Yuukoudo[snum0, snum1] = yuu;
			Yuukoudo[snum1, snum0] = yuu;
		}
		//セーブロード
		public static void Save(DdSW sw, bool isinit)
		{
			//ゲーム開始時関係の情報
			sw.Write(GameSenarioMode);
			// Every write here has a matching read in Load at the same position, so adding or
			// moving a field needs the same change in both methods.
			sw.Write(GameLevel);
			sw.Write((int)ClearCondition);
			sw.Write(PlayerSeiryoku);
			sw.Write(Osendo);

			//全体関係の情報
			sw.Write(CurTurn);
			sw.Write(CurTime);
			sw.Write(MapMove_X);
			sw.Write(MapMove_Y);

			//拠点データ
			sw.Write("MapPo");
			sw.Write(MapPo.Count.ToString());
			for (int i = 0; i < MapPo.Count; i++)
			{
				MapPo[i].Save(sw,isinit);
			}
			//勢力データ
			sw.Write("Seiryoku");
			sw.Write(SDataList.Count.ToString());
			for (int i = 0; i < SDataList.Count; i++)
			{
				SDataList[i].Save(sw,isinit);
			}

			
			//生成できる武将データ
			sw.Write("UnitForIkusei");
			sw.Write(UnitIkuseiList.Count);
			for (int i = 0; i < UnitIkuseiList.Count; i++)
			{
				UnitIkuseiList[i].Save(sw,isinit);
			}

			//勢力間の有効度データ
			sw.Write(GAMEGLOBAL.Yuukoudo.GetLength(1));
			for (int i = 0; i < GAMEGLOBAL.Yuukoudo.GetLength(1); i++)
			{
				for (int j = 0; j < GAMEGLOBAL.Yuukoudo.GetLength(1); j++)
				{
					sw.Write(GAMEGLOBAL.Yuukoudo[i, j]);
				}
			}
			// The enemy controller's data comes last, so Load hands the rest of the stream to
			// EnemyCtrl.Load.
			CL17G.EnemyCtrl.Save(sw);
		}
		public static void Load(DdSR sr)
		{
			//ゲーム開始時関係の情報
			GameSenarioMode = sr.ReadInt(1);
			GameLevel = sr.ReadInt(1);
			ClearCondition = (CLEAR_CONDITION)sr.ReadInt(1);
			PlayerSeiryoku = sr.ReadInt(1);
			Osendo = sr.ReadInt(1);

			//全体関係の情報
			CurTurn = sr.ReadInt(1);
			CurTime = sr.ReadFloat(1);
			MapMove_X = sr.ReadInt(1);
			MapMove_Y = sr.ReadInt(1);

			//拠点データ
			if (sr.ReadString(1) != "MapPo")
			{
				// A missing marker only shows a message; reading then continues from the current
				// position.
				MsgBox.Show("MapPoが来ません：" + sr.ReadString(0));
			}
			// Entries are loaded by index into objects already in MapPo, so the list must hold at
			// least the saved count; the same holds for SDataList, UnitIkuseiList and the Yuukoudo
			// array below.
			int count = sr.ReadInt(1);
			for (int i = 0; i < count; i++)
			{
				MapPo[i].Load(sr);
			}
			//勢力データ
			if (sr.ReadString(1) != "Seiryoku")
			{
				MsgBox.Show("Seiryokuが来ません：" + sr.ReadString(0));
			}
			int count2 = sr.ReadInt(1);
			for (int i = 0; i < count2; i++)
			{
				SDataList[i].Load(sr);
			}
			//勢力武将生成データ
			if (sr.ReadString(1) != "UnitForIkusei")
			{
				MsgBox.Show("UnitForIkuseiが来ません：" + sr.ReadString(0));
			}
			int count3 = sr.ReadInt(1);
			for (int i = 0; i < count3; i++)
			{
				UnitIkuseiList[i].Load(sr);
			}
			//勢力間の有効度
			int num = sr.ReadInt(1);
			for (int i = 0; i < num; i++)
			{
				for (int j = 0; j < num; j++)
				{
					GAMEGLOBAL.Yuukoudo[i, j] = sr.ReadInt(1);
				}
			}

			CL17G.EnemyCtrl.Load(sr);
		}


		/// <summary>
		/// グローバルデータなのでおかないといけない
		/// </summary>
		public static void End()
		{
			// Each list is skipped while still null, as it is before the first Init; the entries
			// are ended but stay in their lists.
			if (MapPo != null)
			{
				for (int i = 0; i < MapPo.Count; i++)
				{
					if (MapPo[i] != null)
					{
						MapPo[i].End();
					}
				}
			}

			if (SDataList != null)
			{
				for (int i = 0; i < SDataList.Count; i++)
				{
					if (SDataList[i] != null)
					{
						SDataList[i].End();
					}
				}
			}

			if (UnitIkuseiList != null)
			{
				for (int i = 0; i < UnitIkuseiList.Count; i++)
				{
					UnitIkuseiList[i].End();
				}
			}
			
		}
	}
	
}
