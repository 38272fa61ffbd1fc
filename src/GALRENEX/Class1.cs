/*
 * Holds the cursor selection state plus the per-faction, per-action and per-unit game data, and
 * writes and reads that data through DdSW/DdSR streams. CursolSystem turns a CURMODE into what
 * units and points may be cursored or selected, and clears its selection indices on each UpDate.
 * SeiryokuData is built from CL17D table rows, claims map points in GAMEGLOBAL.MapPo at game
 * start, and creates one HeishiData per claimed point, filled with six UnitData drawn from its
 * unit templates. It also sums per-point income. Its Save and Load use one field order and nest
 * the ActionItemData and UnitData Save/Load calls, so any change to one side must be made on the
 * other.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JaldaFen;

namespace GALRENEX
{
    /// <summary>
    /// Shared cursor state: Set fixes which kinds of object may react to the cursor, and the index
    /// fields record what is under the cursor or selected in the current update.
    /// </summary>
    public class CursolSystem
    {
        public enum CURMODE
        {
            NOTSELECT,      //未選択
            UNIT_CURSOL,    //マウス移動してユニットを選択する時
            UNIT_SELECT,    //ユニットを選択した時
            UNIT_SELECTMODE,//ユニットを選択して、リンセツ拠点を選択している時
            POINT_CURSOL,   //リンセツ拠点を選択する時
            POINT_SELECTMODE,//リンセツ拠点を選択した時
        };

        /// <summary>
        /// Set assigns CAN_SELECT, CANNOT_CURSOL, ONLY_SELECTEDITEM_SELECT and ONLY_RINSETU_POINT;
        /// CAN_CURSOL is not assigned anywhere in this class.
        /// </summary>
        public enum CURSTATUS
        {
            CANNOT_CURSOL,              //選択できない
            CAN_CURSOL,                 //カーソルは当たるがレイヤーでの重なり優先度は下
            CAN_SELECT,                 //選択できる状態
            ONLY_SELECTEDITEM_SELECT,   //選択したアクティブである場合のみ選択できる
            ONLY_RINSETU_POINT          //セカイジュ、リンセツのみ選択できる状態
        };

        /// <summary>
        /// Starts as NOTSELECT, the enum's first member and so its default value, until Set is
        /// called.
        /// </summary>
        public CURMODE CurMode;
        public bool IsNotOnClickItem;   //タッチができないデバイスの場合、アイテムをクリックしたらtrue以外はfalse

        /// <summary>
        /// -1 is the value Init and UpDate reset these indices to; whoever fills them in must do so
        /// after UpDate in the same update, or the reset wipes them.
        /// </summary>
        public int SelectedPointNum = -1;
        public int CursolPointNum = -1;
        public int SelectedHeishiNum = -1;
        public int SelectedHeishiSeiryokuNum = -1;
        public int CursolHeishiNum = -1;
        public int CursolHeishiSeiryokuNum = -1;

        /// <summary>
        /// These starting values match what Set(NOTSELECT) would assign.
        /// </summary>
        public CURSTATUS CurUnit = CURSTATUS.CAN_SELECT;
        public CURSTATUS CurPoint = CURSTATUS.CAN_SELECT;

        /// <summary>
        /// Init clears the indices, and the statuses are set to the NOTSELECT pair; CurMode is left
        /// at its default.
        /// </summary>
        public CursolSystem()
        {
            Init();
            CurUnit = CURSTATUS.CAN_SELECT;
            CurPoint = CURSTATUS.CAN_SELECT;

        }

        /// <summary>
        /// Clears only the six indices; mode, statuses and IsNotOnClickItem are kept.
        /// </summary>
        public void Init()
        {
            CursolPointNum = -1;
            SelectedPointNum = -1;

            CursolHeishiNum = -1;
            CursolHeishiSeiryokuNum = -1;
            SelectedHeishiNum = -1;
            SelectedHeishiSeiryokuNum = -1;
        }



        /// <summary>
        /// Meant to run at the start of each update: it wipes every cursor and selection index,
        /// then recomputes IsNotOnClickItem from the device type.
        /// </summary>
        public void UpDate()
        {
            CursolPointNum = -1;
            SelectedPointNum = -1;

            CursolHeishiNum = -1;
            CursolHeishiSeiryokuNum = -1;
            SelectedHeishiNum = -1;
            SelectedHeishiSeiryokuNum = -1;



            // Starts true and is cleared only for non-touch devices, so on a touch screen it stays
            // true after each UpDate.
            IsNotOnClickItem = true;

            if (GV.IsTouchScreen)
            {
                //タッチスクリーンの場合 => trueのままでいい
            }
            else
            {
                //タッチスクリーンでない場合 => falseに設定 (つまりクリックはOKといこと)
                IsNotOnClickItem = false;
            }
        }

        /// <summary>
        /// Stores the mode and derives the unit and point statuses from it; in every mode handled
        /// here, points can be cursored only in NOTSELECT and UNIT_SELECT.
        /// </summary>
        public void Set(CURMODE mode)
        {
            CurMode = mode;

            switch (mode)
            {
                // A value outside the listed modes still updates CurMode but leaves CurUnit and
                // CurPoint as they were.
                default:
                    break;
                case CURMODE.NOTSELECT://デフォルト
                    CurUnit = CURSTATUS.CAN_SELECT;
                    CurPoint = CURSTATUS.CAN_SELECT;
                    break;
                case CURMODE.UNIT_CURSOL://兵士のカーソル
                    CurUnit = CURSTATUS.CAN_SELECT;
                    CurPoint = CURSTATUS.CANNOT_CURSOL;
                    break;
                case CURMODE.UNIT_SELECT://未使用
                    CurUnit = CURSTATUS.ONLY_SELECTEDITEM_SELECT;
                    CurPoint = CURSTATUS.ONLY_RINSETU_POINT;
                    break;
                case CURMODE.UNIT_SELECTMODE:
                    CurUnit = CURSTATUS.CANNOT_CURSOL;
                    CurPoint = CURSTATUS.CANNOT_CURSOL;
                    break;
                case CURMODE.POINT_CURSOL:
                    CurUnit = CURSTATUS.CAN_SELECT;
                    CurPoint = CURSTATUS.CANNOT_CURSOL;
                    break;
                case CURMODE.POINT_SELECTMODE:
                    CurUnit = CURSTATUS.CANNOT_CURSOL;
                    CurPoint = CURSTATUS.CANNOT_CURSOL;
                    break;
            }
        }


    }

    /// <summary>
    /// One faction: resources, capped technology values, action and unit templates, its soldiers,
    /// and the Save/Load of all of these. Every map-point query goes through GAMEGLOBAL.MapPo and
    /// matches CurSeiryoku against CL17D_Num.
    /// </summary>
    public class SeiryokuData : IDisposable
    {
        public enum SEIRYOKU_TYPE
        {
            PRIME,
            SECOND
        }

        /// <summary>
        /// Row of this faction in the CL17D tables; the same number is written into
        /// MapPoint.CurSeiryoku, so it also serves as the owner id of map points.
        /// </summary>
        public int CL17D_Num = -1;

        public int _SpecialPoint;

        public int _GunjiNaiseiPoint;

        public SEIRYOKU_TYPE Type = SEIRYOKU_TYPE.PRIME;

        public int Shikin;//資金
        public float Bussi;//物資
        public int GunjiGijyutu_Base;//軍事技術
        public int MajyutuGijyutu_Base;//魔術技術
        public int GunjiGijyutu_Up;
        public int MajyutuGijyutu_Up;
        /// <summary>
        /// Base plus bonus, clamped above at 999 with no lower clamp: Base 950 and Up 80 give 1030,
        /// returned as 999.
        /// </summary>
        public int GunjiGijyutu
        {
            get
            {
                int ans = GunjiGijyutu_Base + GunjiGijyutu_Up;
                if (ans > 999)
                {
                    ans = 999;
                }
                return ans;
            }
        }
        public int MajyutuGijyutu
        {
            get
            {
                int ans = MajyutuGijyutu_Base + MajyutuGijyutu_Up;
                if (ans > 999)
                {
                    ans = 999;
                }
                return ans;
            }
        }
        /// <summary>
        /// Uses the private base read from the table in the constructor; that base is never written
        /// by Save, so after a Load it again comes from the table.
        /// </summary>
        public int CurGunjiNaisei
        {
            get
            {
                int ans = GunjiNaisei_Base + GunjiNaisei_Up;
                if (ans > 999)
                {
                    ans = 999;
                }
                return ans;
            }
        }
        public int CurGaikouTyouryaku

        {
            get
            {
                int ans = GaikouTyouryaku_Base + GaikouTyouryaku_Up;
                if (ans > 999)
                {
                    ans = 999;
                }
                return ans;
            }
        }

        /// <summary>
        /// Read from the scenario table in InitForStartGame and carried through Save/Load.
        /// </summary>
        public int GunjiNaiseiPower;//内政力（軍事）(生成系)
        public int GaikouTyouryakuPower;//内政力（外交調略）(生成系)
        /// <summary>
        /// Plain wrapper over _GunjiNaiseiPoint; InitForStartGame starts it at 15.
        /// </summary>
        public int GunjiNaiseiPoint//内政力（軍事）(生成系)
        {
            get
            {
                return _GunjiNaiseiPoint;
            }
            set
            {
                _GunjiNaiseiPoint = value;
            }
        }
        public int SpecialPoint
        {
            get
            {
                return _SpecialPoint;
            }
            set
            {
                _SpecialPoint = value;
            }
        }
        /// <summary>
        /// Set only in the constructor from table row 0, independent of the scenario mode used by
        /// InitForStartGame.
        /// </summary>
        private int GunjiNaisei_Base;//拠点の施設による計算される数値
        private int GaikouTyouryaku_Base;//拠点の施設による計算される数値
        public int GunjiNaisei_Up;//拠点の施設による計算される数値
        public int GaikouTyouryaku_Up;//拠点の施設による計算される数値
        public int GaikouTyouryakuPoint;//外交策略ポイント(生成系)


        /// <summary>
        /// Order follows the dataset's ActionName entries with empty names skipped; Load restores
        /// into these existing entries by index, so the list must already hold the saved count.
        /// </summary>
        public List<ActionItemData> ActionList; //＜数値＞
        public List<UnitData> UnitList_Base; //＜数値＞
        /// <summary>
        /// Filled with CL17C.WAITINGUNIT_MAX empty units (CL17D_Num -1) at construction.
        /// </summary>
        public List<UnitData> WaitingUnitList; //＜数値＞
        public List<List<UnitData>> UnitList_Set; //＜数値＞ (リストの [0] は最初の状態なので、一概に全てのデータにupdateしてはいけない)
        /// <summary>
        /// A soldier's index here is the number stored in map-point stocks, so DeleteHeishi nulls a
        /// slot instead of removing it and later indices keep their meaning.
        /// </summary>
        public List<HeishiData> HeishiList;
        /// <summary>
        /// Parallel to HeishiList by index; DeleteHeishi writes into it at the soldier's index, so
        /// it must already have an entry there.
        /// </summary>
        public List<string> HeishiListLog;

        /// <summary>
        /// The first call records a presence marker for each soldier slot; later calls add markers
        /// only for slots added since, keeping the log at least as long as HeishiList.
        /// </summary>
        public void CheckDebug()
        {
            if (FirstCheck)
            {
                for (int i = 0; i < HeishiList.Count; i++)
                {
                    if (HeishiList[i] != null)
                    {
                        HeishiListLog.Add("ユニット有");
                    }
                    else
                    {
                        HeishiListLog.Add("ユニット無");
                    }
                }

                FirstCheck = false;
            }
            else
            {
                for (int i = 0; i < HeishiList.Count; i++)
                {
                    if (HeishiList[i] == null)
                    {
                        switch (HeishiListLog[i])
                        {
                            case "ユニット無":
                                //問題なし
                                break;
                            case "ユニット無_削除":
                                //削除したので、通常通りに動作
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {

                    }
                }

                // Each pass appends the marker for slot HeishiListLog.Count, so the loop ends when
                // both lists are the same length.
                while (HeishiList.Count > HeishiListLog.Count)
                {
                    if (HeishiList[HeishiListLog.Count] != null)
                    {
                        HeishiListLog.Add("ユニット有");
                    }
                    else
                    {
                        HeishiListLog.Add("ユニット無");
                    }
                }

                // Reads each live soldier's ListNum_Temp into a local; nothing in this class
                // stores the result.
                for (int i = 0; i < HeishiList.Count; i++)
                {
                    if (HeishiList[i] != null)
                    {
                        int curpo = HeishiList[i].ListNum_Temp;
                        curpo = curpo + 0; //Debug用
                    }
                    else
                    {

                    }
                }
            }

        }

        /// <summary>
        /// Switches CheckDebug from the first full pass to its incremental passes.
        /// </summary>
        bool FirstCheck = true;

        /// <summary>
        /// Builds the faction's templates from its CL17D dataset row; InitForStartGame or Load
        /// fills in the game state afterwards.
        /// </summary>
        public SeiryokuData(int cl17d_num)
        {
            HeishiListLog = new List<string>();

            Type = SEIRYOKU_TYPE.PRIME;

            CL17D_Num = cl17d_num;
            ActionList = new List<ActionItemData>();
            UnitList_Base = new List<UnitData>();
            WaitingUnitList = new List<UnitData>();
            // The dataset's parallel arrays (names, levels, ratios) are indexed by the same i, so
            // they must have equal length.
            CL17D.SEIRYOKU_DATASET dataset = CL17D.SDataSet[cl17d_num];
            for (int i=0; i < dataset.ActionName.Length; i++)
            {
                if (dataset.ActionName[i] != "")
                {
                    // A name not found gives -1; the message is shown but the item is still added
                    // with row -1.
                    int num = CL17D.SearchData(FORMAT.ACTION, 0, DACTION.NAME, dataset.ActionName[i]);
                    if (num == -1)
                    {
                        MsgBox.Show("アクション名がありません：" + dataset.ActionName[i]);
                    }

                    this.ActionList.Add(new ActionItemData(num,dataset.ActionLevel[i]));
                }
            }

            for (int i = 0; i < dataset.UnitName.Length; i++)
            {
                if (dataset.UnitName[i] != "")
                {
                    int num = CL17D.SearchData(FORMAT.UNIT, 0, DUNIT.NAME, dataset.UnitName[i]);
                    if (num == -1)
                    {
                        MsgBox.Show("ユニット名がありません：" + dataset.UnitName[i]);
                    }

                    // Same handling as actions: missing names are reported and still added with
                    // row -1.
                    this.UnitList_Base.Add(new UnitData
                        (num, dataset.UnitLevel[i], dataset.UnitRatio[i]));
                }
            }

            // Gives each base unit two copies, made by the copy constructor that turns Ratio into
            // HP_Base and HP_ForSet.
            this.UnitList_Set = new List<List<UnitData>>();
            for (int i = 0; i < UnitList_Base.Count; i++)
            {
                this.UnitList_Set.Add(new List<UnitData>());

                // Two copies per base unit; Load later restores into exactly these existing
                // entries.
                for (int j = 0; j < 2; j++)
                {
                    //データのコピー数分、ループする
                    UnitList_Set[i].Add(new UnitData(UnitList_Base[i]));
                }
            }

            // The fixed slot count keeps indices into WaitingUnitList valid.
            for (int i = 0; i < CL17C.WAITINGUNIT_MAX; i++)
            {
                WaitingUnitList.Add(new UnitData());
            }

            this.HeishiList = new List<HeishiData>();

            // Same column as GunjiNaiseiPower but read from row 0 of the table rather than the
            // scenario mode.
            this.GunjiNaisei_Base = CL17D.GetInt
                (FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAISEI_GUNJI_POWER, cl17d_num);
            this.GaikouTyouryaku_Base = CL17D.GetInt
                (FORMAT.SEIRYOKU, 0, DSEIRYOKU.GAIKOU_TYOURYAKU_POWER, cl17d_num);


            this.GunjiNaisei_Up = 0;
            this.GaikouTyouryaku_Up = 0;

        }

        /// <summary>
        /// Sets up a fresh game: claims this faction's map points, sets resources from the number
        /// of owned points, reads technology and power values for the scenario mode, and stations
        /// one soldier with six units on each owned point.
        /// </summary>
        public void InitForStartGame(ref List<MapPoint> po_list,int mode)
        {
            // Normal factions list their points in the table; the DOKURITU faction instead takes
            // whatever is still unowned, so it must run after the other factions have claimed
            // theirs.
            if (CL17D_Num != CL17C.DOKURITU_SEIRYOKU)
            {
                // Columns 9 through 45 of the faction's row each hold a map-point number or -1 for
                // an empty column.
                for (int i = 9; i < 46; i++)
                {
                    //拠点のチェック
                    int po_num = CL17D.GetInt(FORMAT.SEIRYOKU, mode, i, CL17D_Num);
                    if (po_num != -1)
                    {
                        po_list[po_num].InitSeiryoku = CL17D_Num;
                        po_list[po_num].CurSeiryoku = CL17D_Num;
                    }
                }
            }
            else
            {
                // Claims every point whose CurSeiryoku is still -1.
                for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
                {
                    if (GAMEGLOBAL.MapPo[i].CurSeiryoku == -1)
                    {
                        GAMEGLOBAL.MapPo[i].InitSeiryoku = CL17D_Num;
                        GAMEGLOBAL.MapPo[i].CurSeiryoku = CL17D_Num;
                    }
                }
            }

            // Counts points after claiming, so resources reflect the points owned right now.
            int pocount = GetAllPointNum().Count;

            // Four owned points give Shikin 40 and Bussi 40; no points give 0.
            this.Shikin = pocount * 10;
            this.Bussi = pocount * 10;
            // Technology bases come from the scenario row, replacing nothing but the defaults; the
            // _Up bonuses stay as they were.
            this.GunjiGijyutu_Base = CL17D.GetInt
                (FORMAT.SEIRYOKU, mode, DSEIRYOKU.GUNJI_GIJYUTU, CL17D_Num);
            this.MajyutuGijyutu_Base = CL17D.GetInt
                (FORMAT.SEIRYOKU, mode, DSEIRYOKU.MAJYUTU_GIJYUTU, CL17D_Num);
            this.GunjiNaiseiPower = CL17D.GetInt
                (FORMAT.SEIRYOKU, mode, DSEIRYOKU.NAISEI_GUNJI_POWER, CL17D_Num);
            this.GaikouTyouryakuPower = CL17D.GetInt
                (FORMAT.SEIRYOKU, mode, DSEIRYOKU.GAIKOU_TYOURYAKU_POWER, CL17D_Num);


            this.GunjiNaisei_Up = 0;
            this.GaikouTyouryaku_Up = 0;
            // Both point pools start at 15 regardless of scenario.
            this.GunjiNaiseiPoint = 15;
            this.GaikouTyouryakuPoint = 15;



            // The same two ways of finding owned points as above, now used to place soldiers.
            if (CL17D_Num != CL17C.DOKURITU_SEIRYOKU)
            {
                for (int i = 9; i < 46; i++)
                {
                    //拠点のチェック
                    int po_num = CL17D.GetInt(FORMAT.SEIRYOKU, mode, i, CL17D_Num);
                    if (po_num != -1)
                    {
                        //兵士のセット
                        //Item[0] => 拠点に兵士を設置処理
                        HeishiList.Add(new HeishiData(CL17D_Num, po_num, HeishiList.Count, true));
                        // Registers the soldier just added by its index, HeishiList.Count - 1.
                        GAMEGLOBAL.MapPo[po_num].AddStock(HeishiList.Count - 1, true, "兵士のセット");

                        for (int j = 0; j < 3; j++)
                        {
                            for (int k = 0; k < 2; k++)
                            {
                                //npc用 (ランダムで6体のユニットを生産)

                                int setnum = JaldaFen.DdFunc.GetRandomNum(0, UnitList_Set.Count);
                                // Index 0 of each copy pair serves as the template these units are
                                // drawn from.
                                UnitData unit_forset = UnitList_Set[setnum][0];

                                // The row number given here is replaced when UnitSet calls Init
                                // with the template's row.
                                HeishiList[HeishiList.Count - 1].UnitList[k,j] = new UnitData(0,false);
                                // For a template whose category is not 魔工匠, UnitSet copies
                                // HP_ForSet into MaxHP and CurHP, then resets the template's
                                // HP_ForSet to HP_Base. With Ratio 10, the first unit drawn from
                                // that template gets HP 20 and later ones get 10.
                                HeishiList[HeishiList.Count - 1].UnitList[k,j].UnitSet
                                    (CL17D_Num,
                                    unit_forset,
                                    false);

                                // HP is multiplied by four after UnitSet: 20 becomes 80, 10
                                // becomes 40.
                                HeishiList[HeishiList.Count - 1].UnitList[k, j].MaxHP *= 4;
                                HeishiList[HeishiList.Count - 1].UnitList[k, j].CurHP *= 4;
                            }
                        }
                    }
                }
            }
            else
            {
                // DOKURITU path: places a soldier on each point this faction now owns, matched by
                // CurSeiryoku.
                for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
                {
                    if (GAMEGLOBAL.MapPo[i].CurSeiryoku == CL17D_Num)
                    {
                        HeishiList.Add(new HeishiData(CL17D_Num, i, HeishiList.Count, true));
                        GAMEGLOBAL.MapPo[i].AddStock(HeishiList.Count - 1, true, "兵士のセット");

                        for (int j = 0; j < 3; j++)
                        {
                            for (int k = 0; k < 2; k++)
                            {
                                //npc用 (ランダムで6体のユニットを生産)

                                int setnum = JaldaFen.DdFunc.GetRandomNum(0, UnitList_Set.Count);
                                UnitData unit_forset = UnitList_Set[setnum][0];

                                HeishiList[HeishiList.Count - 1].UnitList[k, j] = new UnitData(0, false);
                                HeishiList[HeishiList.Count - 1].UnitList[k, j].UnitSet
                                    (CL17D_Num,
                                    unit_forset,
                                    false);
                                HeishiList[HeishiList.Count - 1].UnitList[k, j].MaxHP *= 4;
                                HeishiList[HeishiList.Count - 1].UnitList[k, j].CurHP *= 4;
                            }
                        }

                    }
                }
            }


        }

        /// <summary>
        /// With isinit, first rebuilds the fresh-game state from the current scenario mode, then
        /// writes it. The same flag lets each nested item reset itself before writing.
        /// </summary>
        public void Save(DdSW sw,bool isinit)
        {
            if (isinit)
            {
                // Passes the global map by reference, so the claims made here land in
                // GAMEGLOBAL.MapPo.
                InitForStartGame(ref GAMEGLOBAL.MapPo, GAMEGLOBAL.GameSenarioMode);
            }

            // Field order must match Load: Shikin int, Bussi float, then nine int values.
            sw.Write(Shikin); //1
            sw.Write(Bussi);//1

            // Writes the capped totals; Load reads them into the _Base fields, so after a reload
            // the total is kept while GunjiGijyutu_Up and MajyutuGijyutu_Up stay at whatever value
            // the object already holds.
            sw.Write(GunjiGijyutu);//1
            sw.Write(MajyutuGijyutu);//1

            sw.Write(GunjiNaiseiPoint);//1
            sw.Write(GaikouTyouryakuPoint);//1
            sw.Write(SpecialPoint);

            sw.Write(GunjiNaiseiPower);//1
            sw.Write(GaikouTyouryakuPower);//1
            sw.Write(GunjiNaisei_Up);//1
            sw.Write(GaikouTyouryaku_Up);//1


            #region Set_UnitUp
            // Writes the outer count and the size of the first inner list; Load uses that single
            // inner size for every outer entry.
            sw.Write(this.UnitList_Set.Count);
            // Needs at least one unit template; an empty UnitList_Set has no [0].
            sw.Write(this.UnitList_Set[0].Count);
            for (int i = 0; i < UnitList_Set.Count; i++)
            {
                for (int j = 0; j < UnitList_Set[i].Count; j++)
                {
                    this.UnitList_Set[i][j].Save(sw,isinit);
                }
            }
            #endregion

            #region HeishiList
            // A null slot is written as the string "null" so Load can recreate the gap and keep
            // later indices aligned.
            sw.Write(this.HeishiList.Count);
            for (int i = 0; i < HeishiList.Count; i++)
            {
                if (HeishiList[i] != null)
                {
                    HeishiList[i].Save(sw,isinit);
                }
                else
                {
                    // The marker that Load compares against with its first ReadString.
                    sw.Write("null");
                }
            }
            #endregion

            #region WaitingUnitList
            // Each waiting slot writes itself; an empty slot writes only its -1 row number.
            sw.Write(WaitingUnitList.Count);
            for (int i = 0; i < WaitingUnitList.Count; i++)
            {
                WaitingUnitList[i].Save(sw, isinit);
            }
            #endregion

            #region ActionList
            // Each action writes its CurTime and CurCost.
            sw.Write(ActionList.Count);
            for (int i = 0; i < ActionList.Count; i++)
            {
                ActionList[i].Save(sw,isinit);
            }
            #endregion
        }

        /// <summary>
        /// Reads in the same order as Save. Unit templates and actions are restored into entries
        /// that already exist, while soldiers and waiting units are rebuilt from the stream.
        /// </summary>
        public void Load(DdSR sr)
        {
            this.Shikin = sr.ReadInt();
            this.Bussi = sr.ReadFloat();
            // The capped totals saved earlier go into the _Base fields.
            this.GunjiGijyutu_Base = sr.ReadInt();
            this.MajyutuGijyutu_Base = sr.ReadInt();
            this.GunjiNaiseiPoint = sr.ReadInt();
            this.GaikouTyouryakuPoint = sr.ReadInt();
            this.SpecialPoint = sr.ReadInt();
            this.GunjiNaiseiPower = sr.ReadInt();
            this.GaikouTyouryakuPower = sr.ReadInt();
            this.GunjiNaisei_Up = sr.ReadInt();
            this.GaikouTyouryaku_Up = sr.ReadInt();

            // i is the outer template count and j the inner count saved from UnitList_Set[0].
            int i = sr.ReadInt();
            int j = sr.ReadInt();
            for (int k = 0; k < i; k++)
            {
                for (int m = 0; m < j; m++)
                {
                    this.UnitList_Set[k][m].Load(sr);
                }
            }

            // Cleared before rebuilding so that the list index k matches the saved slot index.
            this.HeishiList.Clear();
            {
                int count = sr.ReadInt();
                for (int k = 0; k < count; k++)
                {
                    // "null" restores an empty slot; anything else means soldier data follows.
                    string checkstring = sr.ReadString();
                    if (checkstring == "null")
                    {
                        this.HeishiList.Add(null);
                    }
                    else
                    {
                        sr.ReadString(-1);
                        // Created with point 0 and its slot index; HeishiData.Load then reads the
                        // saved values into it.
                        this.HeishiList.Add(new HeishiData(CL17D_Num, 0, this.HeishiList.Count, true));
                        this.HeishiList[k].Load(sr);
                    }

                }
            }

            // Rebuilt from the stream, so the restored count can differ from WAITINGUNIT_MAX.
            this.WaitingUnitList.Clear();
            {
                int count = sr.ReadInt();
                for (int k = 0; k < count; k++)
                {
                    this.WaitingUnitList.Add(new UnitData());
                    this.WaitingUnitList[k].Load(sr);
                }
            }

           {
                //4 アクションリスト
                int count = sr.ReadInt();
                // Loads into the existing ActionList entries, so the saved count must not exceed
                // the list built by the constructor.
                for (int k = 0; k < count; k++)
                {
                    this.ActionList[k].Load(sr);
                }
            }
        }

        /// <summary>
        /// Indices of the map points whose current owner is this faction, in map order; empty if it
        /// owns none.
        /// </summary>
        public List<int> GetAllPointNum()
        {
            List<int> items = new List<int>();

            for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
            {
                if (GAMEGLOBAL.MapPo[i].CurSeiryoku == CL17D_Num)
                {
                    items.Add(i);
                }
            }

            return items;
        }

        /// <summary>
        /// Sums each owned point's income as a float and truncates once at the end: three points
        /// giving 1.4 each total 4.2 and return 4.
        /// </summary>
        public int CalcShikinSyuunyuu()
        {
            float ans = 0;
            List<int> points = this.GetAllPointNum();
            for (int i = 0; i < points.Count; i++)
            {
                ans += GAMEGLOBAL.MapPo[points[i]].GetShikinSyuunyuu();
            }

            return (int)ans;
        }

        public int CalcBusshiSyuunyuu()
        {
            float ans = 0;

            List<int> points = this.GetAllPointNum();
            for (int i = 0; i < points.Count; i++)
            {
                ans += GAMEGLOBAL.MapPo[points[i]].GetBusshiSyuunyuu();
            }

            return (int)ans;
        }

        public int CalcGunjiNaiseiUp()
        {
            float ans = 0;

            List<int> points = this.GetAllPointNum();
            for (int i = 0; i < points.Count; i++)
            {
                ans += GAMEGLOBAL.MapPo[points[i]].GetGunjiNaiseiUp();
            }

            return (int)ans;
        }

        public int CalcGaikouTyouryakuUp()
        {
            float ans = 0;

            List<int> points = this.GetAllPointNum();
            for (int i = 0; i < points.Count; i++)
            {
                ans += GAMEGLOBAL.MapPo[points[i]].GetGaikouTyouryakuUp();
            }

            return (int)ans;
        }

        /// <summary>
        /// The technology gains are summed as int, with no conversion.
        /// </summary>
        public int CalcGunjiGijyutuUp()
        {
            int ans = 0;

            List<int> points = this.GetAllPointNum();
            for (int i = 0; i < points.Count; i++)
            {
                ans += GAMEGLOBAL.MapPo[points[i]].GetGunjiGijyutuUp();
            }

            return ans;
        }

        public int CalcMajyutuGijyutuUp()
        {
            int ans = 0;

            List<int> points = this.GetAllPointNum();
            for (int i = 0; i < points.Count; i++)
            {
                ans += GAMEGLOBAL.MapPo[points[i]].GetMajyutuGijyutuUp();
            }

            return ans;
        }

        /// <summary>
        /// Removes soldier num or, if it still has HP and ischeck_moveotherpoint is set, moves it
        /// to a random other point this faction owns. num must index a non-null entry.
        /// </summary>
        public void DeleteHeishi(int num, bool ischeck_moveotherpoint)
        {
            bool isdelete = true;

            //現在の所属ポイントを返す処理 ======================================
            MapPoint po = GAMEGLOBAL.MapPo[HeishiList[num].SyozokuPoNum];
            HeishiData hei = HeishiList[num];

            // A soldier with zero HP, or one whose caller does not ask for relocation, goes
            // straight to deletion.
            if (hei.GetHP() != 0 && ischeck_moveotherpoint)
            {
                //兵士を強制的に別拠点へ
                List<int> point = new List<int>();
                // Candidate points are those this faction owns, apart from the soldier's current
                // one.
                for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
                {
                    if (GAMEGLOBAL.MapPo[i].CurSeiryoku == CL17D_Num)
                    {
                        if (i != hei.SyozokuPoNum)
                        {
                            point.Add(i);
                        }
                    }
                }

                // With no other owned point the soldier cannot be moved and is deleted instead.
                if (point.Count != 0)
                {
                    int setnum = point[JaldaFen.DdFunc.GetRandomNum(0, point.Count - 1)];

                    HeishiList[num].SyozokuPoNum = setnum;
                    // A soldier with MoveRate 0 also gets its base point moved and is added to the
                    // new point's stock, keeping the stock number returned.
                    if (HeishiList[num].MoveRate == 0)
                    {
                        HeishiList[num].Base_PoNum = setnum;
                        int stocknum = GAMEGLOBAL.MapPo[setnum].AddStock
                (num, false, "兵士を強制的に移動させる処理");
                        HeishiList[num].HeishiStockNum = stocknum;
                    }
                    // Relocation succeeded, so the deletion below is skipped.
                    isdelete = false;
                }


            }
            //==================================================================


            if (isdelete)
            {
                // The stock is removed from the point currently in SyozokuPoNum.
                GAMEGLOBAL.MapPo[HeishiList[num].SyozokuPoNum].RemoveStock(HeishiList[num], num, "戦闘により兵士削除");
                HeishiList[num].End();   //クラス内のデータ削除処理
                // The slot is nulled, not removed, so the indices that other soldiers use as stock
                // numbers stay valid.
                HeishiList[num] = null; //リスト内の削除データを無し
                // Marks the slot as deleted for CheckDebug; HeishiListLog must have an entry at
                // num.
                HeishiListLog[num] = "ユニット無_削除";

                this.CheckDebug2();
            }
        }



        /// <summary>
        /// Walks every map point's stock and looks each entry up in its owner's HeishiList, so
        /// every stock index must be within that faction's list.
        /// </summary>
        public void CheckDebug2()
        {
            for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
            {
                List<int> stock = GAMEGLOBAL.MapPo[i].GetStockData();
                for (int j = 0; j < stock.Count; j++)
                {
                    // The owner comes from the point's CurSeiryoku, which must index
                    // GAMEGLOBAL.SDataList.
                    HeishiData hei = GAMEGLOBAL.SDataList[GAMEGLOBAL.MapPo[i].CurSeiryoku].HeishiList[stock[j]];
                }
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Ends every held template and soldier and clears the lists; null soldier slots are
        /// skipped.
        /// </summary>
        public void End()
        {
            ActionList.Clear();

            for (int i = 0; i < UnitList_Base.Count; i++)
            {
                UnitList_Base[i].End();
            }

            for (int i = 0; i < UnitList_Set.Count; i++)
            {
                for (int j = 0; j < UnitList_Set[i].Count; j++)
                {
                    UnitList_Set[i][j].End();
                }
            }
            UnitList_Base.Clear();

            // Null slots left by DeleteHeishi are skipped.
            for (int i = 0; i < HeishiList.Count; i++)
            {
                if (HeishiList[i] != null)
                {
                    HeishiList[i].End();
                }
            }
            HeishiList.Clear();

            this.Dispose();
        }
    }

    /// <summary>
    /// Per-action cost and timer. The cost starts at 10 minus the action's level and falls by one
    /// for each 100 units of accumulated time, never below 1.
    /// </summary>
    public class ActionItemData
    {
        public int CL17D_Num = -1;

        //アクション系
        public int Level_Base = -1;
        public int Cost_Base = 1;
        public int CurCost = -1;
        public int NeedSpecialPointCost;
        public float CurTime;

        public ActionItemData(int cl17dnum,int level_base)
        {
            this.CL17D_Num = cl17dnum;
            this.Level_Base = level_base;
            // Level 3 gives Cost_Base 7; level 10 or more gives 0 or less, which CalcTime lifts to
            // 1 on the next full tick.
            this.Cost_Base = 10 - level_base;

            Init();



            // Read from the action table for this row; it is not saved, so it is re-read on
            // construction.
            this.NeedSpecialPointCost = CL17D.GetInt(FORMAT.ACTION,0,DACTION.TOKUSYU,cl17dnum);
        }

        private void Init()
        {
            this.CurCost = Cost_Base;
            this.CurTime = 0;
        }

        /// <summary>
        /// Time runs at twice delta_time. CurCost 7 with CurTime 90 and delta 60 gives 210: two
        /// loops bring CurTime to 10 and CurCost to 5.
        /// </summary>
        public void CalcTime(float delta_time)
        {
            this.CurTime += delta_time * 2;

            while (CurTime >= 100)
            {
                CurTime -= 100;
                CurCost -= 1;
                if (CurCost < 1)
                {
                    CurCost = 1;
                }
            }
        }

        /// <summary>
        /// Resets the cost and timer after the action is used, the same as Init.
        /// </summary>
        public void AfterSetFunc()
        {
            this.CurCost = Cost_Base;
            this.CurTime = 0;
        }


        /// <summary>
        /// Order CurTime (float) then CurCost (int) must match Load; isinit resets both to their
        /// starting values first.
        /// </summary>
        public void Save(DdSW sw, bool isinit)
        {
            if (isinit)
            {
                Init();
            }

            sw.Write(CurTime);
            sw.Write(CurCost);
        }

        public void Load(DdSR sr)
        {
            this.CurTime = sr.ReadFloat();
            this.CurCost = sr.ReadInt();
        }
    }

    /// <summary>
    /// One unit: table row, category, levels and HP. A row number of -1 marks an empty slot that
    /// Save and Load shorten to a single int.
    /// </summary>
    public class UnitData : IDisposable
    {
        public UNIT_STATUS Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                this._Status = value;
            }
        }
        public UNIT_STATUS _Status = UNIT_STATUS.NORMAL;


        //UnitData(ユニットを作成データ) => CL17D.dat (ユニットWIKI)
        public int CL17D_Num = -1;
        public string UnitName = "";//← * Bossの場合は、固有名をつける

        //育成 (このデータは兵士毎に変化)
        public int Level_Base = -1;
        //[クライアントのみ扱うデータ] ユニットWIKIの★に該当する数値でクライアントサイドでは基準データとして扱う。
        public int Ratio = -1;

        public int HP_Base;//

        /// <summary>
        /// Filled with Ratio * 2 by the copy constructor. UnitSet copies it into MaxHP and CurHP
        /// and then lowers it to HP_Base on the template.
        /// </summary>
        public float HP_ForSet;//ベース UpdateでセットするHP
        public int MaxHP;//Unitのセットやユニットの成長で変化
        public int _CurHP;
        public int CurHP //Setでセットする攻撃前HP
        {
            get
            {
                return this._CurHP;
            }
            set
            {
                this._CurHP = value;
            }
        }
        public CATEGOLY Categoly;


        public int Level_ForIkusei;//育成ユニットのレベル
        public int Level_ForSet;//Setユニットのレベル (テーブルのMaxLevelの数値、敵は育成ユニットと共通)
        public int Exp_ForIkusei;

        //「★」と「 Cost_Base」の計算式は下記のようになる
        // Cost_Base　= 30 / （【値段】/ ★Rate【クライアントのみ扱う数値】）

        public int Cost_Base = -1;
        public int Seni = 100; //戦意

        public int UnitLank; //戦闘システムの処理にて扱う
        public int SupportHP; //戦闘システムの処理にて扱う
        public int PrevCurHP;

        public int PrevMaxHP;

        /// <summary>
        /// Reads category and name from the unit table and resets experience, training level,
        /// morale and status; HP and set level are not touched.
        /// </summary>
        public void Init(int cl17d_num)
        {
            CL17D_Num = cl17d_num;
            switch (CL17D.GetString(FORMAT.UNIT, 0, DUNIT.CATEGOLY, cl17d_num))
            {
                case "基本":
                    this.Categoly = CATEGOLY.STANDARD;
                    break;
                case "発展":
                    this.Categoly = CATEGOLY.ADVANCE;
                    break;
                case "魔工匠":
                    this.Categoly = CATEGOLY.MAKOUSYOU;
                    break;
                case "黒い霧":
                    this.Categoly = CATEGOLY.KUROIKIRI;
                    break;
                // An unknown category string leaves Categoly as it was, and Cost_Base then follows
                // that old value.
                default:
                    MsgBox.Show("登録されていないカテゴリーです");
                    break;
            }


            UnitName = CL17D.GetString(FORMAT.UNIT, 0, DUNIT.NAME, cl17d_num);
            // STANDARD and ADVANCE cost 30; the remaining categories cost 0.
            if (Categoly == CATEGOLY.STANDARD)
            {
                this.Cost_Base = 30;
            }
            else if (Categoly == CATEGOLY.ADVANCE)
            {
                this.Cost_Base = 30;
            }
            else
            {
                this.Cost_Base = 0;
            }

            this.Exp_ForIkusei = 0;
            this.Level_ForIkusei = 0;
            Seni = 100;
            this.Status = UNIT_STATUS.NORMAL;
        }

        /// <summary>
        /// Template built from dataset values; Cost_Base keeps what Init chose from the table
        /// category, even though Categoly is then narrowed to STANDARD or ADVANCE.
        /// </summary>
        public UnitData(int cl17d_num, int level_base, int ratio)
        {
            Init(cl17d_num);

            Level_Base = level_base;
            Ratio = ratio;

            // Any category other than 基本, including 魔工匠 and 黒い霧, becomes ADVANCE here.
            if (CL17D.GetString(FORMAT.UNIT, 0, DUNIT.CATEGOLY, cl17d_num) == "基本")
            {
                this.Categoly = CATEGOLY.STANDARD;
            }
            else
            {
                this.Categoly = CATEGOLY.ADVANCE;
            }
        }

        /// <summary>
        /// Level_Base and Ratio start at 0; MaxHP and CurHP keep their default 0 until UnitSet
        /// fills them.
        /// </summary>
        public UnitData(int cl17d_num, bool isikusei)
        {
            Init(cl17d_num);
            Level_Base = 0;
            Ratio = 0;
        }

        /// <summary>
        /// Copies only the row number and level; HP comes from the source's Ratio (Ratio 10 gives
        /// HP_Base 10 and HP_ForSet 20), and MaxHP and CurHP stay 0.
        /// </summary>
        public UnitData(UnitData unit_ref)
        {
            Init(unit_ref.CL17D_Num);

            Level_Base = unit_ref.Level_Base;
            Level_ForSet = unit_ref.Level_Base;
            //HP_Base は * 2 にしなくては + Max値と同じになってしまう
            this.HP_Base = unit_ref.Ratio;
            HP_ForSet = unit_ref.Ratio * 2;
        }

        /// <summary>
        /// Empty slot: CL17D_Num -1 makes Save write only that value.
        /// </summary>
        public UnitData()
        {
            this.CL17D_Num = -1;
        }



        /// <summary>
        /// Turns this unit into a copy of the template in one of three ways, chosen by the
        /// waiting-unit flag and then by the template's category. Each path re-runs Init with the
        /// template's row, so morale and status are reset. Always returns true.
        /// </summary>
        public bool UnitSet(int snum, UnitData unit_forset, bool iswaiting_unit)
        {
            // Waiting units are copied field for field, current HP included.
            if (iswaiting_unit)
            {
                this.CL17D_Num = unit_forset.CL17D_Num;
                this.Init(CL17D_Num);

                MaxHP = unit_forset.MaxHP;
                CurHP = unit_forset.CurHP;
                this.HP_Base = unit_forset.HP_Base;
                Level_Base = unit_forset.Level_Base;
                Level_ForSet = unit_forset.Level_ForSet;
                HP_ForSet = unit_forset.HP_ForSet;
                Seni = 100;
                this.Status = UNIT_STATUS.NORMAL;
            }
            else if (unit_forset.Categoly == CATEGOLY.MAKOUSYOU)
            {
                // 魔工匠 units take the template's MaxHP and CurHP, and the template is not changed.
                this.CL17D_Num = unit_forset.CL17D_Num;
                this.Init(CL17D_Num);
                MaxHP = (int)unit_forset.MaxHP;
                CurHP = (int)unit_forset.CurHP;

                Seni = 100;
                this.Status = UNIT_STATUS.NORMAL;
            }
            else
            {
                // Other units take HP_ForSet as full HP, and the template's HP_ForSet is then
                // lowered to HP_Base, so a second draw from the same template yields less HP.
                this.CL17D_Num = unit_forset.CL17D_Num;
                this.Init(CL17D_Num);

                MaxHP = (int)unit_forset.HP_ForSet;
                CurHP = (int)unit_forset.HP_ForSet;
                this.HP_Base = unit_forset.HP_Base;
                Level_Base = unit_forset.Level_Base;
                Level_ForSet = unit_forset.Level_ForSet;
                unit_forset.HP_ForSet = unit_forset.HP_Base;

                Seni = 100;
                this.Status = UNIT_STATUS.NORMAL;
            }
            return true;
        }

        /// <summary>
        /// HPの増加量を取得 (兵士のレベル * 10 ％)
        /// </summary>
        public float CalcUpHP_Plus(int snum)
        {
            // Technology adds 1% per 2 points of the combined values, and each level above 1 adds
            // 10%. HP_Base 10, Level_ForSet 3 and technologies 100 + 100 give 10 × 1.2 × 2.0 = 24.
            // snum must index GAMEGLOBAL.SDataList.
            float gijyutu_increase_rate =
                1.0f + (GAMEGLOBAL.SDataList[snum].GunjiGijyutu + GAMEGLOBAL.SDataList[snum].MajyutuGijyutu) / 200.0f;
            return this.HP_Base * (1.0f + ((this.Level_ForSet - 1) * 0.1f)) * gijyutu_increase_rate;
        }

        /// <summary>
        /// An empty slot writes only -1. Otherwise the row number is written first, followed by
        /// eight fields in the order Load reads them.
        /// </summary>
        public void Save(DdSW sw, bool isinit)
        {
            if (this.CL17D_Num == -1)
            {
                sw.Write(this.CL17D_Num);
                return;
            }

            sw.Write(this.CL17D_Num);
            // isinit resets training level, experience and morale before they are written; the HP
            // fields are written unchanged.
            if (isinit)
            {
                Init(CL17D_Num);
            }
            sw.Write(Level_ForIkusei);
            sw.Write(Exp_ForIkusei);
            sw.Write(HP_Base);
            sw.Write(HP_ForSet);
            sw.Write(MaxHP);
            sw.Write(CurHP);
            sw.Write(Level_ForSet);
            sw.Write(Seni);
        }

        /// <summary>
        /// Reads the row number first and stops at -1, matching Save's empty-slot form; Init resets
        /// name, category and status before the saved fields are applied.
        /// </summary>
        public void Load(DdSR sr)
        {
            this.CL17D_Num = sr.ReadInt();
            if (this.CL17D_Num == -1)
            {
                return;
            }

            Init(CL17D_Num);
            Level_ForIkusei = sr.ReadInt();
            Exp_ForIkusei = sr.ReadInt();
            HP_Base = sr.ReadInt();
            HP_ForSet = sr.ReadFloat();
            MaxHP = sr.ReadInt();
            CurHP = sr.ReadInt();
            Level_ForSet = sr.ReadInt();
            Seni = sr.ReadInt();
        }

        public void Dispose()
        {
        }

        public void End()
        {
            Dispose();
        }

    }

    /// <summary>
    /// Links a 魔工匠 index to its unit row; End and Dispose hold no state to release.
    /// </summary>
    public class MakousyouData : IDisposable
    {
        public int MakousyouNum = -1;//魔工匠の番号 0 - 49
        public int UnitNum = -1; // 300 - 349

        public MakousyouData(int makousyou_num)
        {
            MakousyouNum = makousyou_num;
            // The unit row is a fixed offset from CL17C.MAKOUSYOU_START_UNIT_NUM.
            UnitNum = CL17C.MAKOUSYOU_START_UNIT_NUM + makousyou_num;
        }

        public void End()
        {
            Dispose();
        }

        public void Dispose()
        {

        }
    }

    /// <summary>
    /// Holds only an item's table row; End calls the empty Dispose.
    /// </summary>
    public class ItemData : IDisposable
    {
        public int CL17Num = -1;

        public ItemData(int cl17num)
        {
            CL17Num = cl17num;
        }

        public void End()
        {
            Dispose();
        }

        public void Dispose()
        {

        }
    }

}
