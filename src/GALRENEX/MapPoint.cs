/*
 * Holds the state of one map point, read from KYOTEN data row CL17Num: position, Type, neighbours
 * in NextPoNum, CurSeiryoku, current action, Taikyuu, and a list of stocked unit indices. Init
 * reloads the data-table values. Save and Load write and read the changing state in a fixed order,
 * and TimerFunc advances action 7 over time. The income and bonus getters combine Type, ActionNum
 * and the Yuukoudo toward neighbours held by other CurSeiryoku values, reading other points
 * through GAMEGLOBAL.MapPo and units through GAMEGLOBAL.SDataList. The display helpers turn map
 * coordinates into screen coordinates by adding GAMEGLOBAL.MapMove_X and MapMove_Y.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldaFen;
using Microsoft.Xna.Framework;

namespace GALRENEX
{
    public class MapPoint:IDisposable
    {
        public int _ActionNum = -1;//拠点が行っている行動　nullだったら-1
        /// <summary>
        /// ActionTimer counts seconds within the current action step and ActionMaxTime is the step
        /// length. Only TimerFunc advances them, and only for action 7.
        /// </summary>
        public float ActionTimer;
        public float ActionMaxTime;
        public int ActionNum
        {
            get { return this._ActionNum; }
            set
            {
                this._ActionNum = value;
            }
        }

        public int CL17Num = -1;//この拠点のインデックス番号を記録
        //位置など
        public int X = -1;
        public int Y = -1;
        /// <summary>
        /// Type 1 starts with 250 Taikyuu instead of 100. Type -1 uses the small point size in the
        /// display helpers; every other value uses the large size.
        /// </summary>
        public int Type = -1;
        public int AreaNo = -1;
        public int Tikei = -1;//地形修正
        public int CurSeiryoku = -1;//現在の勢力
        public int InitSeiryoku = -1;
        /// <summary>
        /// Indices into GAMEGLOBAL.MapPo of the neighbouring points, filled by Init from up to five
        /// data columns with -1 entries skipped.
        /// </summary>
        public List<int> NextPoNum;
        public int Taikyuu = 100;//拠点の耐久

        /// <summary>
        /// StockUnitNum is created before Init runs because Init clears it.
        /// </summary>
        public MapPoint(int arraynum, int cl17num, int largenum)
        {
            this.CL17Num = cl17num;
            this.StockUnitNum = new List<int>();
            Init();
            testremove = new List<int>();
        }


        /// <summary>
        /// Reloads the data-table values and resets the timers and Taikyuu, then empties
        /// StockUnitNum. CurSeiryoku, InitSeiryoku and ActionNum are left unchanged.
        /// </summary>
        public void Init()
        {
            X = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.X, CL17Num);
            Y = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.Y, CL17Num);
            Type = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.TYPE, CL17Num);
            AreaNo = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.AREA_NO, CL17Num);
            Tikei = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.TIKEI, CL17Num);

            ActionTimer = 0;
            ActionMaxTime = 0;

            if (Type == 1)
            {
                Taikyuu = 250;
            }
            else
            {
                Taikyuu = 100;
            }

            NextPoNum = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                // The five neighbour columns are DKYOTEN values 3 to 7, reached by casting 3+i. A
                // -1 in a column means that slot holds no neighbour.
                int num = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, (DKYOTEN)(3 + i), CL17Num);
                if (num == -1)
                {
                    continue;
                }

                NextPoNum.Add(num);
            }


            StockUnitNum.Clear();
        }

        /// <summary>
        /// Indices into the HeishiList of SDataList[CurSeiryoku]. GetPointHP reads units through
        /// them, so each index must be valid in that list.
        /// </summary>
        List<int> StockUnitNum;
        public List<int> testremove;
        public void ClearStock(bool isclear)
        {
            StockUnitNum.Clear();
        }


        /// <summary>
        /// Appends the unit index and returns its position in the list. Unless isinit is set, the
        /// change is logged through GAMEGLOBAL.SetRireki with the new index and count; adding to a
        /// list of two logs index 2 and count 3.
        /// </summary>
        public int AddStock(int heishinum, bool isinit, string comment)
        {
            StockUnitNum.Add(heishinum);
            Debug();
            if (isinit == false)
            {
                GAMEGLOBAL.SetRireki(false, CurSeiryoku, CL17Num, heishinum, StockUnitNum.Count - 1, StockUnitNum.Count, comment);
            }


            return StockUnitNum.Count - 1;
        }

        /// <summary>
        /// Reads every pair of distinct stock entries without acting on them; AddStock calls it
        /// after each append.
        /// </summary>
        public void Debug()
        {
            for (int i = 0; i < StockUnitNum.Count; i++)
            {
                for (int ii = 0; ii < StockUnitNum.Count; ii++)
                {
                    if (i != ii)
                    {
                        int a0 = this.StockUnitNum[i];
                        int a1 = this.StockUnitNum[ii];
                    }
                }
            }
        }

        /// <summary>
        /// Swaps two stock entries in place; both indices must be within StockUnitNum.
        /// </summary>
        public void ChangeStock(int listnum0, int listnum1)
        {
            int b0 = StockUnitNum[listnum0];
            StockUnitNum[listnum0] = StockUnitNum[listnum1];
            StockUnitNum[listnum1] = b0;
        }


        /// <summary>
        /// Removes only the first matching entry. SetRireki runs even when nothing matched, and
        /// then logs index -1. The logged count is the count after the removal.
        /// </summary>
        public void RemoveStock(HeishiData heishi, int heishinum, string comment)
        {
            int index = -1;
            for (int i = 0; i < StockUnitNum.Count; i++)
            {
                if (StockUnitNum[i] == heishinum)
                {
                    index = i;
                    break;
                }
            }

            if (index != -1)
            {
                StockUnitNum.RemoveAt(index);
            }

            GAMEGLOBAL.SetRireki(true, CurSeiryoku, CL17Num, heishinum, index, StockUnitNum.Count, comment);
        }

        /// <summary>
        /// Returns the list itself, so changes made by the caller alter this point's stock
        /// directly.
        /// </summary>
        public List<int> GetStockData()
        {
            return StockUnitNum;
        }

        /// <summary>
        /// With isinit set, the point is first reset from data and CurSeiryoku is set back to
        /// InitSeiryoku, so the state written is the starting one and the live object changes too.
        /// The write order must match Load: CurSeiryoku, ActionNum, ActionTimer, ActionMaxTime,
        /// Taikyuu, the stock count, then each stock index.
        /// </summary>
        public void Save(JaldaFen.DdSW sw, bool isinit)
        {
            if (isinit == true)
            {
                Init();
                CurSeiryoku = InitSeiryoku;
                //オール固有データロードが必須
            }

            sw.Write(this.CurSeiryoku);
            sw.Write(this.ActionNum);
            sw.Write(this.ActionTimer);
            sw.Write(this.ActionMaxTime);
            sw.Write(Taikyuu);

            sw.Write(StockUnitNum.Count);
            for (int i = 0; i < this.StockUnitNum.Count; i++)
            {
                sw.Write(StockUnitNum[i]);
            }

        }

        /// <summary>
        /// Reads in the same order Save writes. X, Y, Type and NextPoNum are not stored and come
        /// from Init.
        /// </summary>
        public void Load(JaldaFen.DdSR sr)
        {
            this.CurSeiryoku = sr.ReadInt(1);
            this.ActionNum = sr.ReadInt(1);
            this.ActionTimer = sr.ReadFloat(1);
            this.ActionMaxTime = sr.ReadFloat(1);

            Taikyuu = sr.ReadInt(1);

            int a = sr.ReadInt(1);
            this.StockUnitNum.Clear();
            for (int i = 0; i < a; i++)
            {
                this.StockUnitNum.Add(sr.ReadInt(1));
            }
        }


        //拠点のタイマーを管理	
        public void TimerFunc(float deltatime)
        {

            //拠点が修復中だったら
            if(this.ActionNum==7)
            {
                // Every 5 seconds of action 7 adds 2 Taikyuu, and leftover time carries into the
                // next step. At the cap (250 for Type 1, 100 otherwise) the value is clamped and
                // the action is cleared. Example: a Type 0 point at 90 needs 5 steps, 25 seconds,
                // to reach 100.
                this.ActionMaxTime = 5.0f;
                this.ActionTimer += deltatime;
                // At most one step is applied per call, even if deltatime is longer than 5
                // seconds.
                if (this.ActionTimer >= this.ActionMaxTime)
                {
                    this.Taikyuu += 2;
                    this.ActionTimer -= this.ActionMaxTime;
                    if (this.Type != 1)
                    {//本拠地以外の場合
                        if (this.Taikyuu >= 100)
                        {

                            this.Taikyuu = 100;
                            this.ActionNum = -1;
                        }
                    }
                    else if (this.Taikyuu >= 250)
                    {
                        this.Taikyuu = 250;
                        this.ActionNum = -1;
                    }


                }

            }
            else
            {
                // Any other action resets the timer, so leaving action 7 discards partial progress
                // toward the next step.
                this.ActionTimer = 0;
            }
        }


        //拠点の原点にいる兵
        public HeishiData GetOnHeishi()
        {
            // Returns the first unit of CurSeiryoku whose Base_PoNum is this point and that
            // IsONPoint reports on it, storing its list index in ListNum_Temp; returns null if
            // there is none.
            for (int i = 0; i < GAMEGLOBAL.SDataList[CurSeiryoku].HeishiList.Count; i++)
            {
                if (GAMEGLOBAL.SDataList[CurSeiryoku].HeishiList[i].Base_PoNum == CL17Num && GAMEGLOBAL.SDataList[CurSeiryoku].HeishiList[i].IsONPoint())
                {
                    GAMEGLOBAL.SDataList[CurSeiryoku].HeishiList[i].ListNum_Temp = i;
                    return GAMEGLOBAL.SDataList[CurSeiryoku].HeishiList[i];
                }
            }
            return null;
        }


        //各種行動による効果
        public float GetShikinSyuunyuu()
        {
            // The base depends on Type (0 gives 10, 1 gives 6, any other gives 3). It is
            // multiplied for action 0 (x3), action 1 (x1.3, truncated) or action 28 (x4), then by
            // GetYuukoudoEffect(true), which is at least 1. Example: Type 2 with action 1 gives
            // (int)(3*1.3) = 3.
            float ans = 0;
            switch (Type)
            {
                case 0://屋敷
                    ans += 10;
                    break;
                case 1://本拠地	
                    ans += 6;
                    break;
                default://拠点
                    ans += 3;
                    break;
            }

            if (this.ActionNum == 0)
            {
                ans *= 3;
            }
            else if (this.ActionNum == 1)
            {
                ans = (int)(ans * 1.3f);
            }
            else if (this.ActionNum == 28)
            {
                ans *= 4;
            }

            ans *= GetYuukoudoEffect(true);


            return ans;
        }


        public int GetPointHP()
        {
            // Sums GetHP over every stocked unit in SDataList[CurSeiryoku]; an empty stock gives
            // 0.
            int ans = 0;
            for (int i = 0; i < StockUnitNum.Count; i++)
            {
                ans += GAMEGLOBAL.SDataList[CurSeiryoku].HeishiList[StockUnitNum[i]].GetHP();
            }

            return ans;
        }



        public float GetBusshiSyuunyuu()
        {
            // Same shape as GetShikinSyuunyuu, but the bases are 6, 6 and 4 and actions 0 and 1
            // swap roles: action 1 triples and action 0 gives x1.3, truncated. Example: Type 0
            // with action 0 gives (int)(6*1.3) = 7.
            float ans = 0;
            switch (Type)
            {
                case 0://屋敷
                    ans = 6;
                    break;
                case 1://本拠地	
                    ans = 6;
                    break;
                default://拠点
                    ans = 4;
                    break;
            }

            if (this.ActionNum == 1)
            {
                ans *= 3;
            }
            else if (this.ActionNum == 0)
            {
                ans = (int)(ans * 1.3f);
            }
            else if (this.ActionNum == 28)
            {
                ans *= 4;
            }
            ans *= GetYuukoudoEffect(true);


            return ans;


        }

        /// <summary>
        /// Returns GetYuukoudoEffect(false), which starts at 0 and only grows under actions 15 and
        /// 26.
        /// </summary>
        public float GetGunjiNaiseiUp()
        {
            return GetYuukoudoEffect(false);
        }

        public float GetGaikouTyouryakuUp()
        {
            return GetYuukoudoEffect(false);
        }

        /// <summary>
        /// Action 3 gives 1 and action 15 gives 2; every other action gives 0.
        /// </summary>
        public int GetGunjiGijyutuUp()
        {
            int ans = 0;

            if (ActionNum == 3)
            {
                ans = 1;
            }
            if (ActionNum == 15)
            {
                ans = 2;
            }
            return ans;
        }

        /// <summary>
        /// Action 2 gives 1 and action 15 gives 2; every other action gives 0.
        /// </summary>
        public int GetMajyutuGijyutuUp()
        {
            int ans = 0;

            if (ActionNum == 2)
            {
                ans = 1;
            }
            if (ActionNum == 15)
            {
                ans = 2;
            }
            return ans;
        }

        /// <summary>
        /// Adds bonuses from neighbours that have another CurSeiryoku (DOKURITU_SEIRYOKU excluded)
        /// and a Yuukoudo above 50 from this point's side. The income mode starts at 1 and adds
        /// (Yuukoudo-50)/200 for each such neighbour, scaled x1.5 by action 14, or, above 60, x3 by
        /// action 15 or x4 by action 16. The other mode starts at 0 and adds 1.5 for action 15 or 4
        /// for action 26 for each neighbour above 60. Example: one neighbour at 90 under action 14
        /// gives 1 + 0.2*1.5 = 1.3.
        /// </summary>
        public float GetYuukoudoEffect(bool isnaisei_up)
        {
            float plus = 0.0f;
            if (isnaisei_up == true)
            {
                plus = 1.0f;
            }

            for (int i = 0; i < NextPoNum.Count; i++)
            {
                // Neighbours are read through GAMEGLOBAL.MapPo, so every NextPoNum value must be a
                // valid index there.
                int seiryoku0 = GAMEGLOBAL.MapPo[NextPoNum[i]].CurSeiryoku;
                if (seiryoku0 != this.CurSeiryoku)
                {
                    if (seiryoku0 == CL17C.DOKURITU_SEIRYOKU)
                    {
                        continue;
                    }
                    if (GAMEGLOBAL.Yuukoudo[this.CurSeiryoku, seiryoku0] > 50)
                    {//友好度が50より大きかったら


                        if (isnaisei_up == true)
                        {
                            float r = ((float)GAMEGLOBAL.Yuukoudo[this.CurSeiryoku, seiryoku0] - 50.0f) / 200.0f;
                            switch (this.ActionNum)
                            {
                                case 14://外交
                                    r *= 1.5f;
                                    break;
                                case 15://文化
                                    if (GAMEGLOBAL.Yuukoudo[this.CurSeiryoku, seiryoku0] > 60)
                                    {
                                        r *= 3.0f;
                                    }
                                    break;
                                case 16://防諜
                                    if (GAMEGLOBAL.Yuukoudo[this.CurSeiryoku, seiryoku0] > 60)
                                    {
                                        r *= 4.0f;
                                    }
                                    break;
                            }
                            plus += r;
                        }
                        else
                        {
                            switch (this.ActionNum)
                            {
                                case 15://文化
                                    if (GAMEGLOBAL.Yuukoudo[this.CurSeiryoku, seiryoku0] > 60)
                                    {
                                        plus += 1.5f;
                                    }
                                    break;
                                case 26://謀略
                                    if (GAMEGLOBAL.Yuukoudo[this.CurSeiryoku, seiryoku0] > 60)
                                    {
                                        plus += 4.0f;
                                    }
                                    break;


                            }
                        }

                    }
                }
            }

            return plus;
        }

        /// <summary>
        /// Actions 22 and 23 end on a GetRandomTrue(50) roll and action 28 on a GetRandomTrue(10)
        /// roll, but only when isquatertime is set. Actions 14, 15, 16, 22, 23, 26 and 29 also end
        /// once every neighbour shares this point's CurSeiryoku. Actions 24, 25 and 27 are never
        /// cleared here.
        /// </summary>
        public void DeleteActionCheck(bool isquatertime)
        {
            bool check = false;
            switch (this.ActionNum)
            {
                case 14://外交
                    check = true;
                    break;
                case 15://文化
                    check = true;
                    break;
                case 16://防諜
                    check = true;
                    break;
                case 22://由師衰退
                    check = true;
                    if (isquatertime == true)
                    {
                        if (DdFunc.GetRandomTrue(50))
                        {
                            this.ActionNum = -1;
                        }
                    }
                    break;
                case 23://村井撲滅
                    check = true;
                    if (isquatertime == true)
                    {
                        if (DdFunc.GetRandomTrue(50))
                        {
                            this.ActionNum = -1;
                        }
                    }
                    break;
                case 28://徳政令
                    //一回あたり10パーセント程度の確率でなくなる
                    if (isquatertime == true)
                    {
                        if (DdFunc.GetRandomTrue(10))
                        {
                            this.ActionNum = -1;
                        }
                    }
                    break;
                case 26://謀略
                    check = true;
                    break;
                case 29://友好
                    check = true;
                    break;
                case 24://城館強化
                    break;
                case 25://陣所
                    break;
                case 27://民心安定
                    break;
            }

            if (check == true)
            {
                //周囲のポイントがすべて自勢力なら解除
                bool check2 = true;
                // A point with no neighbours passes this test, so any action that sets check is
                // cleared at once.
                for (int i = 0; i < NextPoNum.Count; i++)
                {
                    if (GAMEGLOBAL.MapPo[NextPoNum[i]].CurSeiryoku != this.CurSeiryoku)
                    {
                        check2 = false;
                        break;
                    }
                }

                if (check2 == true)
                {
                    this.ActionNum = -1;
                }
            }
        }


        public int GetHeiryoku()
        {
            // Returns the HP of the first unit of CurSeiryoku whose SyozokuPoNum is this point, or
            // 0 if there is none.
            for (int i = 0; i < GAMEGLOBAL.SDataList[CurSeiryoku].HeishiList.Count; i++)
            {
                if (GAMEGLOBAL.SDataList[CurSeiryoku].HeishiList[i].SyozokuPoNum == CL17Num)
                {
                    return GAMEGLOBAL.SDataList[CurSeiryoku].HeishiList[i].GetHP();
                }
            }

            return 0;
        }


        //徴兵できるのは拠点だけ
        public bool CanSetHeishi()
        {
            // Returns false as soon as any non-null unit of CurSeiryoku already has this point as
            // its SyozokuPoNum, so a second such unit is refused while one exists.
            for (int i = 0; i < GAMEGLOBAL.SDataList[CurSeiryoku].HeishiList.Count; i++)
            {
                if (GAMEGLOBAL.SDataList[CurSeiryoku].HeishiList[i] == null)
                {
                    continue;
                }

                if (GAMEGLOBAL.SDataList[CurSeiryoku].HeishiList[i].SyozokuPoNum == CL17Num)
                {
                    return false;
                }
            }
            return true;
        }


        //軍事侵攻したい拠点があるか　ある場合は軍事侵攻を決定
        public bool CanEngun()
        {
            // Returns true when any neighbour has a valid CurSeiryoku different from this one with
            // a Yuukoudo from this side of at least 60. Neighbours of -1 and a CurSeiryoku of -1
            // are skipped.
            for (int i = 0; i < NextPoNum.Count; i++)
            {
                if (NextPoNum[i] == -1)
                {
                    continue;
                }
                int t = GAMEGLOBAL.MapPo[NextPoNum[i]].CurSeiryoku;

                if (t == -1)
                {
                    continue;
                }
                if (this.CurSeiryoku != t)
                {
                    if (GAMEGLOBAL.Yuukoudo[this.CurSeiryoku, t] >= 60)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// For each neighbour N held by snum, adds N, and when isloop is set, adds the snum-held
        /// neighbours of every neighbour of N, whatever that neighbour's CurSeiryoku. The inner
        /// call passes false, so only one level is added. Example: on a chain A-B-C-D all held by
        /// snum, calling on A gives B, then B again and D through B's neighbours A and C; after
        /// removing duplicates the result is B, D.
        /// </summary>
        public List<int> GetNextNextPointNum(int snum, bool isloop)
        {
            List<int> poset_1 = new List<int>();

            for (int i = 0; i < this.NextPoNum.Count; i++)
            {
                if (this.NextPoNum[i] == -1)
                {
                    continue;
                }

                if (GAMEGLOBAL.MapPo[NextPoNum[i]].CurSeiryoku == snum)
                {
                    poset_1.Add(NextPoNum[i]);
                    if (isloop == true)
                    {
                        for (int ii = 0; ii < GAMEGLOBAL.MapPo[NextPoNum[i]].NextPoNum.Count; ii++)
                        {
                            int nn = GAMEGLOBAL.MapPo[NextPoNum[i]].NextPoNum[ii];
                            List<int> poset_2 = GAMEGLOBAL.MapPo[nn].GetNextNextPointNum(snum, false);
                            for (int iii = 0; iii < poset_2.Count; iii++)
                            {
                                poset_1.Add(poset_2[iii]);
                            }
                        }

                    }

                }
            }

            //ダブリ発見
            List<int> poset_3 = new List<int>();
            // The nested search keeps the first occurrence of each index in its original order.
            for (int i = 0; i < poset_1.Count; i++)
            {
                //既に登録済みの物があるかサーチ
                bool isfound = false;
                for (int ii = 0; ii < poset_3.Count; ii++)
                {
                    if (poset_1[i] == poset_3[ii])
                    {
                        isfound = true;
                        break;
                    }
                }
                if (isfound == false)
                {
                    poset_3.Add(poset_1[i]);
                }

            }


            poset_1.Clear();

            return poset_3;
        }


        /// <summary>
        /// Returns tarpo_num when it is a direct neighbour or a neighbour of a neighbour, otherwise
        /// -1; points further away are not searched. The result is the target itself, not the
        /// neighbour leading toward it.
        /// </summary>
        public int SerchRoot(int tarpo_num)
        {
            int msg = -1;
            for (int i = 0; i < NextPoNum.Count; i++)
            {
                if (NextPoNum[i] == tarpo_num)
                {
                    return tarpo_num;
                }
            }
            for (int i = 0; i < NextPoNum.Count; i++)
            {
                msg = GAMEGLOBAL.MapPo[NextPoNum[i]].SerchRoot_Internal(tarpo_num);
                if (msg != -1)
                {
                    return msg;
                }

            }

            return -1;
        }
        private int SerchRoot_Internal(int tarpo_num)
        {
            for (int i = 0; i < NextPoNum.Count; i++)
            {
                if (NextPoNum[i] == tarpo_num)
                {
                    return tarpo_num;
                }
            }

            return -1;
        }

        /// <summary>
        /// Map-space centre: the top-left corner (X minus half the size) plus a fixed offset, 23
        /// for Type -1 and 44 otherwise. GetY_Center uses 8 and 15 in the same way.
        /// </summary>
        public int GetX_Center()//ピンポイントでその拠点の中心
        {
            if (Type == -1)
            {//重要拠点の場合
                return X - CL17C.MAPPOINT_SIZE_SMALL_WIDTH / 2 + 23;
            }
            else
            {//本拠地とかの場合
                return X - CL17C.MAPPOINT_SIZE_LARGE_WIDTH / 2 + 44;
            }
        }

        public int GetY_Center()//ピンポイントでその拠点の中心
        {
            if (Type == -1)
            {//重要拠点の場合
                return Y - CL17C.MAPPOINT_SIZE_SMALL_HIGHT / 2 + 8;
            }
            else
            {//本拠地とかの場合
                return Y - CL17C.MAPPOINT_SIZE_LARGE_HIGHT / 2 + 15;
            }
        }


        /// <summary>
        /// Subtracting half the size turns X into the drawing corner, and MapMove_X shifts it to
        /// screen space. The _Center variants add the same offsets as GetX_Center and GetY_Center.
        /// </summary>
        public int GetXOnDisplay()//ディスプレイ上に表示したい場合に使う
        {
            if (Type == -1)
            {//重要拠点の場合
                return X + GAMEGLOBAL.MapMove_X - CL17C.MAPPOINT_SIZE_SMALL_WIDTH / 2;
            }
            else
            {//本拠地とかの場合
                return X + GAMEGLOBAL.MapMove_X - CL17C.MAPPOINT_SIZE_LARGE_WIDTH / 2;
            }
        }

        public int GetYOnDisplay()//ディスプレイ上に表示したい場合に使う
        {
            if (Type == -1)
            {//重要拠点の場合
                return Y + GAMEGLOBAL.MapMove_Y - CL17C.MAPPOINT_SIZE_SMALL_HIGHT / 2;
            }
            else
            {//本拠地とかの場合
                return Y + GAMEGLOBAL.MapMove_Y - CL17C.MAPPOINT_SIZE_LARGE_HIGHT / 2;
            }
        }

        public int GetXOnDisplay_Center()//ディスプレイ上に表示したい場合に使う
        {
            if (Type == -1)
            {//重要拠点の場合
                return X + GAMEGLOBAL.MapMove_X - CL17C.MAPPOINT_SIZE_SMALL_WIDTH / 2 + 23;
            }
            else
            {//本拠地とかの場合
                return X + GAMEGLOBAL.MapMove_X - CL17C.MAPPOINT_SIZE_LARGE_WIDTH / 2 + 44;
            }
        }

        public int GetYOnDisplay_Center()//ディスプレイ上に表示したい場合に使う
        {
            if (Type == -1)
            {//重要拠点の場合
                return Y + GAMEGLOBAL.MapMove_Y - CL17C.MAPPOINT_SIZE_SMALL_HIGHT / 2 + 8;
            }
            else
            {//本拠地とかの場合
                return Y + GAMEGLOBAL.MapMove_Y - CL17C.MAPPOINT_SIZE_LARGE_HIGHT / 2 + 15;
            }
        }

        /// <summary>
        /// The hit test is a circle of radius 20 around the display corner plus half the size. The
        /// half sizes cancel, so the circle is centred on X + MapMove_X, Y + MapMove_Y for every
        /// Type. Example: a cursor 12 and 16 away is exactly 20 away, so it does not count.
        /// </summary>
        public bool IsOnCursol(Point cur_po)//カーソルがその上にあるかどうか判定
        {
            int width = CL17C.MAPPOINT_SIZE_SMALL_WIDTH / 2;
            int height = CL17C.MAPPOINT_SIZE_SMALL_HIGHT / 2;

            if (Type != -1)
            {//本拠地とかの場合
                width = CL17C.MAPPOINT_SIZE_LARGE_WIDTH / 2;
                height = CL17C.MAPPOINT_SIZE_LARGE_HIGHT / 2;
            }


            int x = GetXOnDisplay() + width - cur_po.X;
            int y = GetYOnDisplay() + height - cur_po.Y;

            if (Math.Sqrt(x * x + y * y) < 20)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// After End, NextPoNum is empty, so GetYuukoudoEffect, DeleteActionCheck and the search
        /// methods see no neighbours.
        /// </summary>
        public void End()
        {
            NextPoNum.Clear();
            Dispose();
        }

        public void Dispose()
        {

        }
    }

}
