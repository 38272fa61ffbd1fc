/*
 * Models one troop: the faction it serves, the map points it belongs to, leaves from and heads
 * toward, its morale, and a grid of unit slots whose HP sums are its strength. Movement is a
 * fraction MoveRate of Distance between Base_PoNum and Tar_PoNum; SetMoveData starts a leg and
 * ArriveOrReturn ends it by capturing the target, joining it, or returning to base into a
 * preparation wait that MainFunc_CalcWaitTimer counts down. Combat reaches the troop through
 * DamageFunc, which either rolls hits unit by unit or passes a total to SetDamage to spread
 * evenly, and a troop driven to zero HP is sent home through ArriveOrReturn. SetSupportHP and
 * RemoveSupportHP bracket a temporary HP boost using saved Prev values, and Save and Load share
 * one fixed field order. Factions in GAMEGLOBAL.SDataList and points in GAMEGLOBAL.MapPo are read
 * and changed throughout, with the troop named there by ListNum_Temp.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JaldaFen;

namespace GALRENEX {

    public class HeishiData : IDisposable {
        private HeishiStatus _Status;
        /// <summary>
        /// Seconds left before a returned troop leaves PREPARATION; ArriveOrReturn sets it to 10
        /// and MainFunc_CalcWaitTimer counts it down, with zero meaning no wait is pending.
        /// </summary>
        public float PreparationWaitTimer;
        /// <summary>
        /// Straight-line distance between the Base_PoNum and Tar_PoNum coordinates, set by
        /// SetMoveData and zeroed by ArriveOrReturn.
        /// </summary>
        public float Distance;
        /// <summary>
        /// Share of Distance already covered from Base_PoNum; 0 means the troop stands at its base
        /// point.
        /// </summary>
        public float MoveRate;
        /// <summary>
        /// Position of this troop in its point's stock list; SetMoveData renumbers the troops left
        /// behind when one departs.
        /// </summary>
        private int _HeishiStockNum;
        /// <summary>
        /// Elapsed and total length of a timed state such as ASHIDOME from DamageFunc case 19;
        /// SetMoveData and ArriveOrReturn zero both.
        /// </summary>
        public float UnitActionTimer;
        public float UnitActionMaxTime;
        /// <summary>
        /// Direction quadrant 0 to 3 of the current leg, chosen by the signs of the coordinate
        /// differences in SetMoveData.
        /// </summary>
        public int VertNum;
        /// <summary>
        /// Grid of BUTAI_YOKO columns by BUTAI_TATE rows, indexed [x, y]; null is an empty slot,
        /// and a unit with CurHP 0 is dead but stays in place until RemoveUnitAfterBattle clears
        /// it.
        /// </summary>
        public UnitData[,] UnitList;
        /// <summary>
        /// Log of departures as (GAMEGLOBAL.Frame, 1) in SetMoveData and returns as (Frame, -1) in
        /// ArriveOrReturn.
        /// </summary>
        public List<Point> IsMovingStatus_Test;

        public int HeishiStockNum {
            get {
                return _HeishiStockNum;
            }
            set {
                _HeishiStockNum = value;
            }
        }

        /// <summary>
        /// Remaining distance of the leg; with Distance 200 and MoveRate 0.25 this gives 0.75 * 200
        /// = 150.
        /// </summary>
        public float DistanceToTarget {
            get {
                return (1f - MoveRate) * Distance;
            }
        }

        /// <summary>
        /// Reports 0 whenever the troop is not moving (Tar_PoNum is -1), whatever MoveRate holds;
        /// IsONPoint relies on this.
        /// </summary>
        public float DistanceFromBase {
            get {
                if (Tar_PoNum == -1) {
                    return 0f;
                }
                return MoveRate * Distance;
            }
        }

        public HeishiStatus Status {
            get {
                return _Status;
            }
            set {
                _Status = value;
            }
        }

        public int ListNum_Temp {
            get {
                return _ListNum_Temp;
            }
            set {
                _ListNum_Temp = value;
            }
        }

        /// <summary>
        /// Index into GAMEGLOBAL.SDataList for the owning faction; every faction lookup in this
        /// class goes through it.
        /// </summary>
        public int    Seiryoku                  = -1;
        /// <summary>
        /// SyozokuPoNum is the point the troop belongs to and returns to, Base_PoNum the start of
        /// the current leg, and Tar_PoNum the destination, where -1 means not moving.
        /// </summary>
        public int    SyozokuPoNum              = -1;
        public int    Base_PoNum                = -1;
        public int    Tar_PoNum                 = -1;
        public int    Alpha_Transparent         = 255;
        public int    ActionNum                 = -1;
        /// <summary>
        /// Morale, kept at most 100 by TimerFunc and lowered by DamageFunc case 18; full morale
        /// raises the heal rate in TimerFunc_HPHeal.
        /// </summary>
        public int    Seni                      = 100;
        /// <summary>
        /// Both targets are reset to -1 by Init and carried through Save and Load.
        /// </summary>
        public int    AttackTargetPoNum         = -1;
        public int    AttackTargetPoNum_Rinsetu = -1;
        /// <summary>
        /// Index of this troop in its faction's HeishiList; point stock lists and DeleteHeishi
        /// refer to the troop by this number.
        /// </summary>
        private int   _ListNum_Temp             = -1;
        public bool   IsCanDraw                 = true;
        public string CommentTest               = "初期状態";

        /// <summary>
        /// Starts the troop at rest on base_ponum, which becomes both its home and leg start, with
        /// an empty unit grid; isinit only changes the CommentTest text.
        /// </summary>
        public HeishiData(int seiryoku, int base_ponum, int listnum, bool isinit) {
            Init(seiryoku, base_ponum, -1, 0f, HeishiStatus.NORMAL);
            ListNum_Temp = listnum;
            IsMovingStatus_Test = new List<Point>();
            if (!isinit) {
                CommentTest = "後で追加。追加ポイント:" + base_ponum.ToString();
            }
        }

        /// <summary>
        /// Puts the troop back at rest on base_ponum with full morale, no timed state and no attack
        /// targets; Status always ends NORMAL.
        /// </summary>
        public void Init(int seiryoku, int base_ponum, int tar_ponum, float moverate, HeishiStatus status) {
            Seiryoku = seiryoku;
            SyozokuPoNum = base_ponum;
            Base_PoNum = base_ponum;
            Tar_PoNum = tar_ponum;
            MoveRate = moverate;
            Status = HeishiStatus.NORMAL;
            // A new array replaces the grid, so any units held before are dropped; Save keeps a
            // reference to the old grid so it can put it back.
            UnitList = new UnitData[CL17C.BUTAI_YOKO, CL17C.BUTAI_TATE];
            for (int x = 0; x < CL17C.BUTAI_YOKO; x++) {
                for (int y = 0; y < CL17C.BUTAI_TATE; y++) {
                    UnitList[x, y] = null;
                }
            }
            UnitActionMaxTime = 0f;
            UnitActionTimer = 0f;
            AttackTargetPoNum = -1;
            AttackTargetPoNum_Rinsetu = -1;
            Seni = 100;
        }

        /// <summary>
        /// Sums CurHP over occupied slots, giving 0 for an empty grid; SetDamage uses a 0 result to
        /// detect a wiped troop.
        /// </summary>
        public int GetHP() {
            int total = 0;
            for (int x = 0; x < CL17C.BUTAI_YOKO; x++) {
                for (int y = 0; y < CL17C.BUTAI_TATE; y++) {
                    if (UnitList[x, y] != null) {
                        total += UnitList[x, y].CurHP;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Sums MaxHP over occupied slots, so any SupportHP added by SetSupportHP is included while
        /// the boost is active.
        /// </summary>
        public int GetMaxHP() {
            int total = 0;
            for (int x = 0; x < CL17C.BUTAI_YOKO; x++) {
                for (int y = 0; y < CL17C.BUTAI_TATE; y++) {
                    if (UnitList[x, y] != null) {
                        total += UnitList[x, y].MaxHP;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Adds only units whose TYPE string in the unit table equals type exactly; dead units
        /// match but add 0.
        /// </summary>
        public int GetHP(string type) {
            int total = 0;
            for (int x = 0; x < CL17C.BUTAI_YOKO; x++) {
                for (int y = 0; y < CL17C.BUTAI_TATE; y++) {
                    if (UnitList[x, y] != null && CL17D.GetString(FORMAT.UNIT, 0, DUNIT.TYPE, UnitList[x, y].CL17D_Num) == type) {
                        total += UnitList[x, y].CurHP;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Chooses one of three paths: isdiffence rolls hits on this troop from the point it
        /// attacks, a non-null enemy_heishi applies an action by faction snum_action to this troop,
        /// and otherwise a non-null enemy_point applies that point's action. With none of these the
        /// result is 0.
        /// </summary>
        public int DamageFunc(bool isdiffence, int snum_action, int actionnum, HeishiData enemy_heishi, MapPoint enemy_point, int myheishi_listnum, int enemyheishi_listnum) {
            int damage = 0;
            // Taken before any hit lands, so the per-unit cap below stays the same for every unit
            // in the loop.
            int curHP = GetHP();
            if (isdiffence) {
                // Own MajyutuGijyutu minus that of the point's owner, held between 5 and 100: 40 -
                // 10 gives 30, -20 rises to 5, and 150 drops to 100.
                int gijyutuDiff = GAMEGLOBAL.SDataList[Seiryoku].MajyutuGijyutu - GAMEGLOBAL.SDataList[enemy_point.CurSeiryoku].MajyutuGijyutu;
                if (gijyutuDiff < 5) {
                    gijyutuDiff = 5;
                }
                if (gijyutuDiff > 100) {
                    gijyutuDiff = 100;
                }
                for (int x = 0; x < UnitList.GetLength(0); x++) {
                    for (int y = 0; y < UnitList.GetLength(1); y++) {
                        // A unit is hit only when both GetRandomTrue calls return false, so
                        // gijyutuDiff feeds a second roll that can spare it.
                        if (UnitList[x, y] != null && UnitList[x, y].CurHP != 0 && !DdFunc.GetRandomTrue(95) && !DdFunc.GetRandomTrue(gijyutuDiff)) {
                            // Cap per unit is 4% of the troop's HP held between 2 and 8: 150 HP
                            // gives 6, 30 HP gives 1 raised to 2, and 500 HP gives 20 cut to 8.
                            int maxDamage = (int)(curHP * 0.04f);
                            if (maxDamage <= 2) {
                                maxDamage = 2;
                            }
                            if (maxDamage > 8) {
                                maxDamage = 8;
                            }
                            int unitDamage = DdFunc.GetRandomNum(1, maxDamage);
                            // Clamped so CurHP never goes below 0 and damage counts only the HP
                            // actually removed.
                            if (unitDamage > UnitList[x, y].CurHP) {
                                unitDamage = UnitList[x, y].CurHP;
                            }
                            damage += unitDamage;
                            UnitList[x, y].CurHP -= unitDamage;
                        }
                    }
                }
            } else if (enemy_heishi != null) {
                // In the branches below "this" is the troop being acted on, so the caster's
                // technology is that of snum_action, not of Seiryoku.
                bool isTyouhou = CL17G.SLG_Task_Ref.CheckTyouhouEffect(snum_action, this, null);
                switch (actionnum) {
                case 17: {
                        // Chance base is the caster's MajyutuGijyutu / 5, raised by 1.4 under
                        // tyouhou and capped at 20: 60 gives 12 then 16, and 100 gives 20 then 28,
                        // cut back to 20.
                        int konranRate = GAMEGLOBAL.SDataList[snum_action].MajyutuGijyutu / 5;
                        if (isTyouhou) {
                            konranRate = (int)(konranRate * 1.4f);
                        }
                        if (konranRate > 20) {
                            konranRate = 20;
                        }
                        bool isKonran = false;
                        for (int x = 0; x < UnitList.GetLength(0); x++) {
                            for (int y = 0; y < UnitList.GetLength(1); y++) {
                                if (UnitList[x, y] != null && UnitList[x, y].CurHP != 0 && DdFunc.GetRandomTrue(konranRate)) {
                                    // Each living unit rolls on its own; TimerFunc later gives
                                    // every KONRAN unit a chance to return to NORMAL.
                                    UnitList[x, y].Status = UNIT_STATUS.KONRAN;
                                    isKonran = true;
                                }
                            }
                        }
                        // The message only reports success when at least one unit was changed.
                        if (isKonran) {
                            CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("敵部隊の撹乱に成功しました");
                        } else {
                            CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("敵部隊の撹乱に失敗しました");
                        }
                        break;
                    }
                case 18: {
                        // Random drop from 2 to MajyutuGijyutu / 3.5, capped at 16 before the
                        // tyouhou multiplier, so the largest drop is 16 * 1.4 = 22.
                        int seniDown = DdFunc.GetRandomNum(2, (int)(GAMEGLOBAL.SDataList[snum_action].MajyutuGijyutu / 3.5f));
                        if (seniDown > 16) {
                            seniDown = 16;
                        }
                        if (isTyouhou) {
                            seniDown = (int)(seniDown * 1.4f);
                        }
                        // The old value is kept so the message shows the drop actually applied
                        // after the floor below.
                        int prevSeni = Seni;
                        Seni -= seniDown;
                        // A result below 0 becomes 1: Seni 10 with a drop of 22 gives -12, set to
                        // 1, and the message reports 9.
                        if (Seni < 0) {
                            Seni = 1;
                        }
                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("敵部隊の戦意を" + (prevSeni - Seni).ToString() + "下げました。");
                        break;
                    }
                case 19: {
                        // Length ceiling is MajyutuGijyutu / 4 capped at 30, then raised by 1.8
                        // under tyouhou and kept at least 1: 80 gives 20, then 36, with minTime 36
                        // / 6 = 6.
                        int maxTime = GAMEGLOBAL.SDataList[snum_action].MajyutuGijyutu / 4;
                        if (maxTime > 30) {
                            maxTime = 30;
                        }
                        if (isTyouhou) {
                            maxTime = (int)(maxTime * 1.8f);
                        }
                        if (maxTime < 1) {
                            maxTime = 1;
                        }
                        int minTime = maxTime / 6;
                        // The troop enters ASHIDOME with a fresh timer and a random length between
                        // minTime and maxTime.
                        Status = HeishiStatus.ASHIDOME;
                        UnitActionTimer = 0f;
                        UnitActionMaxTime = DdFunc.GetRandomNum(minTime, maxTime);
                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("敵部隊を足止めします");
                        break;
                    }
                case 20: {
                        // Based on a fifth of enemy_heishi's HP in units of TYPE 魔術: 300 gives 60,
                        // 90 under tyouhou, then a random value from 45 to 90.
                        int magicDamage = enemy_heishi.GetHP("魔術") / 5;
                        if (isTyouhou) {
                            magicDamage = (int)(magicDamage * 1.5f);
                        }
                        magicDamage = DdFunc.GetRandomNum((int)(magicDamage * 0.5f), magicDamage);
                        if (GetHP() > magicDamage) {
                            damage = magicDamage;
                            // damage becomes SetDamage's return, the HP actually removed after the
                            // even split, so the message can report less than the roll.
                            damage = SetDamage(damage, myheishi_listnum);
                        } else {
                            damage = enemy_heishi.GetHP();
                            damage = SetDamage(damage, myheishi_listnum);
                        }
                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("遠隔魔法により敵部隊に" + damage.ToString() + "のダメージを与えました。");
                        break;
                    }
                case 25: {
                        // The reinforcement figure comes from CalcEngunDamage for snum_action
                        // against this troop, then is rolled between half and full.
                        int engunDamage = CL17G.SLG_Task_Ref.CalcEngunDamage(snum_action, this);
                        int randDamage = DdFunc.GetRandomNum((int)(engunDamage * 0.5f), engunDamage);
                        // When this troop cannot survive the hit, its own HP is the damage.
                        if (GetHP() > randDamage) {
                            damage = randDamage;
                            damage = SetDamage(damage, myheishi_listnum);
                        } else {
                            damage = GetHP();
                            damage = SetDamage(damage, myheishi_listnum);
                        }
                        CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing("援軍からの攻撃により敵部隊に" + damage.ToString() + "のダメージを与えました。");
                        break;
                    }
                }
            } else if (enemy_point != null) {
                // myDamage falls on this troop and pointHeishiDamage on the troop standing on the
                // point; isActionEnd clears the point's action after a single use.
                int myDamage = 0;
                int pointHeishiDamage = 0;
                bool isActionEnd = false;
                HeishiData pointHeishi = enemy_point.GetOnHeishi();
                switch (enemy_point.ActionNum) {
                case 10:
                    // GunjiGijyutu 40 gives 10, plus 20 from a 400 HP defender, so 30 to this
                    // troop; an 800 HP attacker returns 800 / 40 = 20 to the defender.
                    myDamage = GAMEGLOBAL.SDataList[enemy_point.CurSeiryoku].GunjiGijyutu / 4;
                    if (pointHeishi != null) {
                        myDamage += pointHeishi.GetHP() / 20;
                    }
                    pointHeishiDamage = GetHP() / 40;
                    isActionEnd = true;
                    break;
                case 11:
                    // Depends only on the point owner's GunjiGijyutu and returns no damage to the
                    // defender.
                    myDamage = GAMEGLOBAL.SDataList[enemy_point.CurSeiryoku].GunjiGijyutu / 3;
                    isActionEnd = true;
                    break;
                case 13:
                    // Needs a troop on the point: 400 HP there gives 400 / 15 = 26 to this troop,
                    // and 800 HP here gives 800 / 20 = 40 back.
                    if (pointHeishi != null) {
                        myDamage = pointHeishi.GetHP() / 15;
                        pointHeishiDamage = GetHP() / 20;
                    }
                    isActionEnd = true;
                    break;
                case 22:
                    // Rolls per unit as in the defence branch, with a cap from snum_action's
                    // GunjiGijyutu / 20 held between 2 and 15: 100 gives 5 and 400 gives 20, cut
                    // to 15.
                    for (int x = 0; x < UnitList.GetLength(0); x++) {
                        for (int y = 0; y < UnitList.GetLength(1); y++) {
                            if (UnitList[x, y] != null && UnitList[x, y].CurHP != 0 && !DdFunc.GetRandomTrue(95)) {
                                int maxDamage = GAMEGLOBAL.SDataList[snum_action].GunjiGijyutu / 20;
                                if (maxDamage <= 2) {
                                    maxDamage = 2;
                                }
                                if (maxDamage > 15) {
                                    maxDamage = 15;
                                }
                                int unitDamage = DdFunc.GetRandomNum(1, maxDamage);
                                if (unitDamage > UnitList[x, y].CurHP) {
                                    unitDamage = UnitList[x, y].CurHP;
                                }
                                damage += unitDamage;
                                UnitList[x, y].CurHP -= unitDamage;
                            }
                        }
                    }
                    // The action stays on the point and repeats on the next call unless this roll
                    // ends it.
                    if (DdFunc.GetRandomTrue(20)) {
                        enemy_point.ActionNum = -1;
                    }
                    break;
                case 23:
                    // Hits land only when GetRandomTrue(85) returns false, each for 1 to a fixed
                    // cap of 20.
                    for (int x = 0; x < UnitList.GetLength(0); x++) {
                        for (int y = 0; y < UnitList.GetLength(1); y++) {
                            if (UnitList[x, y] != null && UnitList[x, y].CurHP != 0 && !DdFunc.GetRandomTrue(85)) {
                                int maxDamage = 20;
                                int unitDamage = DdFunc.GetRandomNum(1, maxDamage);
                                if (unitDamage > UnitList[x, y].CurHP) {
                                    unitDamage = UnitList[x, y].CurHP;
                                }
                                damage += unitDamage;
                                UnitList[x, y].CurHP -= unitDamage;
                            }
                        }
                    }
                    if (DdFunc.GetRandomTrue(50)) {
                        enemy_point.ActionNum = -1;
                    }
                    break;
                case 24:
                    // Reinforcement damage from CalcEngunDamage for snum_action, delivered through
                    // the even split below.
                    myDamage = CL17G.SLG_Task_Ref.CalcEngunDamage(snum_action, this);
                    isActionEnd = true;
                    break;
                case 12:
                    break;
                }
                // Runs for every point action, even with myDamage 0; since SetDamage adds 1 per
                // unit, 0 damage across 5 living units still takes 1 HP from each. This total is
                // not added to the returned damage, which counts only the per-unit hits of cases
                // 22 and 23.
                SetDamage(myDamage, myheishi_listnum);
                if (pointHeishi != null) {
                    // The defender is passed its own ListNum_Temp, so a wipe sends it home under
                    // its own index.
                    pointHeishi.SetDamage(pointHeishiDamage, pointHeishi.ListNum_Temp);
                }
                if (isActionEnd) {
                    enemy_point.ActionNum = -1;
                }
            }
            return damage;
        }

        /// <summary>
        /// Splits damage evenly over living units as damage / alive + 1 each; a unit with less HP
        /// is zeroed and only its remaining HP is counted. For 100 over 3 units each takes 34, and
        /// a unit with 20 HP yields 20, totalling 88. An empty troop returns 0 and is not sent
        /// home.
        /// </summary>
        public int SetDamage(int damage, int listnum) {
            int aliveNum = 0;
            int totalDamage = 0;
            for (int x = 0; x < UnitList.GetLength(0); x++) {
                for (int y = 0; y < UnitList.GetLength(1); y++) {
                    if (UnitList[x, y] != null && UnitList[x, y].CurHP != 0) {
                        aliveNum++;
                    }
                }
            }
            if (aliveNum == 0) {
                return 0;
            }
            int unitDamage = damage / aliveNum + 1;
            for (int x = 0; x < UnitList.GetLength(0); x++) {
                for (int y = 0; y < UnitList.GetLength(1); y++) {
                    if (UnitList[x, y] != null && UnitList[x, y].CurHP != 0) {
                        if (UnitList[x, y].CurHP > unitDamage) {
                            UnitList[x, y].CurHP -= unitDamage;
                            totalDamage += unitDamage;
                        } else {
                            totalDamage += UnitList[x, y].CurHP;
                            UnitList[x, y].CurHP = 0;
                        }
                    }
                }
            }
            // A troop with no HP left is sent back to SyozokuPoNum into the preparation wait.
            if (GetHP() == 0) {
                ArriveOrReturn(true, listnum);
            }
            return totalDamage;
        }

        /// <summary>
        /// Counts units with HP above zero; empty slots and dead units are left out.
        /// </summary>
        public int GetUnitNum() {
            int count = 0;
            for (int x = 0; x < UnitList.GetLength(0); x++) {
                for (int y = 0; y < UnitList.GetLength(1); y++) {
                    if (UnitList[x, y] != null && UnitList[x, y].CurHP > 0) {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Only zeroes the boost bookkeeping; MaxHP and CurHP keep any SupportHP already added to
        /// them.
        /// </summary>
        public void ResetSupportHP() {
            for (int x = 0; x < UnitList.GetLength(0); x++) {
                for (int y = 0; y < UnitList.GetLength(1); y++) {
                    if (UnitList[x, y] != null) {
                        UnitList[x, y].SupportHP = 0;
                        UnitList[x, y].PrevCurHP = 0;
                        UnitList[x, y].PrevMaxHP = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Boosts each living unit by an equal share of support_hp, saving its previous HP values
        /// first so RemoveSupportHP can undo it. A second call before removal would overwrite those
        /// saved values with boosted ones.
        /// </summary>
        public void SetSupportHP(int support_hp) {
            int aliveNum = 0;
            for (int x = 0; x < CL17C.BUTAI_YOKO; x++) {
                for (int y = 0; y < CL17C.BUTAI_TATE; y++) {
                    if (UnitList[x, y] != null && UnitList[x, y].CurHP != 0) {
                        aliveNum++;
                    }
                }
            }
            if (aliveNum == 0) {
                return;
            }
            // Integer share with a floor of 1: 100 over 3 units gives 33, and 2 over 3 gives 0,
            // raised to 1.
            int unitSupportHP = support_hp / aliveNum;
            if (unitSupportHP <= 0) {
                unitSupportHP = 1;
            }
            for (int x = 0; x < UnitList.GetLength(0); x++) {
                for (int y = 0; y < UnitList.GetLength(1); y++) {
                    if (UnitList[x, y] != null && UnitList[x, y].CurHP != 0) {
                        // Units whose CATEGOLY is 発展 get 80% of the share: 33 gives 26.
                        if (CL17D.GetString(FORMAT.UNIT, 0, DUNIT.CATEGOLY, UnitList[x, y].CL17D_Num) == "発展") {
                            UnitList[x, y].SupportHP = (int)(unitSupportHP * 0.8f);
                        } else {
                            UnitList[x, y].SupportHP = unitSupportHP;
                        }
                        UnitList[x, y].PrevMaxHP = UnitList[x, y].MaxHP;
                        UnitList[x, y].PrevCurHP = UnitList[x, y].CurHP;
                        UnitList[x, y].MaxHP += UnitList[x, y].SupportHP;
                        UnitList[x, y].CurHP += UnitList[x, y].SupportHP;
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when senjyutu is 3. It restores MaxHP and keeps only the part of the HP change
        /// borne by the unit's own HP: PrevCurHP 60, SupportHP 20 and CurHP 50 give a change of -30
        /// and a support share of 20 / 80 = 0.25, so -22 is kept and CurHP becomes 38.
        /// </summary>
        public void RemoveSupportHP(int senjyutu) {
            if (senjyutu != 3) {
                return;
            }
            for (int x = 0; x < UnitList.GetLength(0); x++) {
                for (int y = 0; y < UnitList.GetLength(1); y++) {
                    if (UnitList[x, y] != null) {
                        // A dead unit stays dead, with MaxHP back to its value before the boost.
                        if (UnitList[x, y].CurHP == 0) {
                            UnitList[x, y].SupportHP = 0;
                            UnitList[x, y].MaxHP = UnitList[x, y].PrevMaxHP;
                            UnitList[x, y].CurHP = 0;
                        } else {
                            int hpChange = UnitList[x, y].CurHP - UnitList[x, y].PrevCurHP - UnitList[x, y].SupportHP;
                            float supportRate = (float)UnitList[x, y].SupportHP / (float)(UnitList[x, y].PrevCurHP + UnitList[x, y].SupportHP);
                            hpChange = (int)(hpChange * (1f - supportRate));
                            UnitList[x, y].SupportHP = 0;
                            UnitList[x, y].MaxHP = UnitList[x, y].PrevMaxHP;
                            UnitList[x, y].CurHP = UnitList[x, y].PrevCurHP + hpChange;
                            // Net healing during the boost could lift HP past the restored
                            // maximum, so it is capped.
                            if (UnitList[x, y].CurHP > UnitList[x, y].MaxHP) {
                                UnitList[x, y].CurHP = UnitList[x, y].MaxHP;
                            }
                        }
                        // Clearing the saved values lets the next SetSupportHP start fresh.
                        UnitList[x, y].PrevMaxHP = 0;
                        UnitList[x, y].PrevCurHP = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Clears dead units from the grid, handing each to the first WaitingUnitList entry whose
        /// CL17D_Num is -1, or dropping it when none is free. When no living unit was found, which
        /// includes an empty grid, the troop is deleted from its faction and true is returned.
        /// </summary>
        public bool RemoveUnitAfterBattle() {
            bool isAllDead = true;
            for (int x = 0; x < UnitList.GetLength(0); x++) {
                for (int y = 0; y < UnitList.GetLength(1); y++) {
                    if (UnitList[x, y] != null) {
                        if (UnitList[x, y].CurHP == 0) {
                            int emptyNum = -1;
                            for (int i = 0; i < GAMEGLOBAL.SDataList[Seiryoku].WaitingUnitList.Count; i++) {
                                if (GAMEGLOBAL.SDataList[Seiryoku].WaitingUnitList[i].CL17D_Num == -1) {
                                    emptyNum = i;
                                    break;
                                }
                            }
                            if (emptyNum != -1) {
                                GAMEGLOBAL.SDataList[Seiryoku].WaitingUnitList[emptyNum].UnitSet(Seiryoku, UnitList[x, y], true);
                            }
                            UnitList[x, y] = null;
                        } else {
                            isAllDead = false;
                        }
                    }
                }
            }
            if (isAllDead) {
                GAMEGLOBAL.SDataList[Seiryoku].DeleteHeishi(ListNum_Temp, false);
                return true;
            }
            return false;
        }

        public int GetSeni() {
            return Seni;
        }

        /// <summary>
        /// Starts a leg toward tar_po. If the troop is already moving to the same point nothing
        /// changes; otherwise the old target becomes the base and MoveRate is mirrored, so 0.3 from
        /// A toward B becomes 0.7 from B. The mirrored fraction is applied to the new leg's
        /// Distance, so it marks the same spot only when the new target is the old base.
        /// </summary>
        public void SetMoveData(int tar_po) {
            if (Tar_PoNum != -1) {
                if (Tar_PoNum == tar_po) {
                    return;
                }
                Base_PoNum = Tar_PoNum;
                MoveRate = 1f - MoveRate;
            }
            IsMovingStatus_Test.Add(new Point(GAMEGLOBAL.Frame, 1));
            Tar_PoNum = tar_po;
            // MoveRate 0 means the troop is leaving its point, so it is removed from that stock
            // and the troops left are renumbered 0 to n-1 in the owning faction's HeishiList.
            if (MoveRate == 0f) {
                GAMEGLOBAL.MapPo[SyozokuPoNum].RemoveStock(this, ListNum_Temp, "ユニット移動");
                List<int> stockList = GAMEGLOBAL.MapPo[SyozokuPoNum].GetStockData();
                for (int i = 0; i < stockList.Count; i++) {
                    GAMEGLOBAL.SDataList[GAMEGLOBAL.MapPo[SyozokuPoNum].CurSeiryoku].HeishiList[stockList[i]].HeishiStockNum = i;
                }
            }
            // Leg coordinates come from the KYOTEN table rows for both point numbers.
            int baseX = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.X, Base_PoNum);
            int baseY = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.Y, Base_PoNum);
            int tarX  = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.X, Tar_PoNum);
            int tarY  = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.Y, Tar_PoNum);
            Distance = DdFunc.GetDistance(baseX, baseY, tarX, tarY);
            Status = HeishiStatus.NORMAL;
            UnitActionTimer = 0f;
            UnitActionMaxTime = 0f;
            // Quadrant by sign of dx and dy: both non-negative give 2, dx non-negative with dy
            // negative gives 1, dx negative with dy non-negative gives 0, and both negative give
            // 3. From (100,100) to (50,180), dx is -50 and dy 80, giving 0.
            if (tarX - baseX >= 0) {
                if (tarY - baseY >= 0) {
                    VertNum = 2;
                } else {
                    VertNum = 1;
                }
            } else {
                if (tarY - baseY >= 0) {
                    VertNum = 0;
                } else {
                    VertNum = 3;
                }
            }
        }

        /// <summary>
        /// Ends the current leg. With isreturn false the troop arrives at Tar_PoNum, capturing it
        /// when another faction owns it; with isreturn true it goes back to SyozokuPoNum and waits
        /// in PREPARATION. Either way it finishes at rest with MoveRate 0, Distance 0 and Tar_PoNum
        /// -1.
        /// </summary>
        public void ArriveOrReturn(bool isreturn, int listnum) {
            bool isCaptured = false;
            if (!isreturn && Seiryoku != GAMEGLOBAL.MapPo[Tar_PoNum].CurSeiryoku) {
                GAMEGLOBAL.SDataList[24].CheckDebug2();
                isCaptured = true;
                // The captured point's stock is cleared and every enemy troop belonging to it is
                // deleted before this troop is added as its only stock entry, hence stock number
                // 0.
                GAMEGLOBAL.MapPo[Tar_PoNum].ClearStock(true);
                HeishiStockNum = 0;
                int enemySeiryoku = GAMEGLOBAL.MapPo[Tar_PoNum].CurSeiryoku;
                for (int i = 0; i < GAMEGLOBAL.SDataList[enemySeiryoku].HeishiList.Count; i++) {
                    if (GAMEGLOBAL.SDataList[enemySeiryoku].HeishiList[i] != null && GAMEGLOBAL.SDataList[enemySeiryoku].HeishiList[i].SyozokuPoNum == Tar_PoNum) {
                        GAMEGLOBAL.SDataList[enemySeiryoku].DeleteHeishi(GAMEGLOBAL.SDataList[enemySeiryoku].HeishiList[i].ListNum_Temp, true);
                    }
                }
                GAMEGLOBAL.MapPo[Tar_PoNum].AddStock(ListNum_Temp, false, "拠点攻略");
                // Called before CurSeiryoku is changed below, so it receives the losing faction.
                CL17G.SLG_Task_Ref.LwrInfoWindowCtrl.StartDrawing_PointClear(Seiryoku, GAMEGLOBAL.MapPo[Tar_PoNum].CurSeiryoku);
                // Other troops of this faction heading to the same point are sent home under their
                // own indices; listnum skips this troop, and the return path never reaches the
                // capture branch.
                for (int i = 0; i < GAMEGLOBAL.SDataList[Seiryoku].HeishiList.Count; i++) {
                    HeishiData heishi = GAMEGLOBAL.SDataList[Seiryoku].HeishiList[i];
                    if (heishi != null && heishi.Tar_PoNum == Tar_PoNum && i != listnum) {
                        heishi.ArriveOrReturn(true, i);
                    }
                }
                // The captured point's Taikyuu is reset to 100, or 250 when its Type is 1.
                if (GAMEGLOBAL.MapPo[Tar_PoNum].Type != 1) {
                    GAMEGLOBAL.MapPo[Tar_PoNum].Taikyuu = 100;
                } else {
                    GAMEGLOBAL.MapPo[Tar_PoNum].Taikyuu = 250;
                }
                GAMEGLOBAL.MapPo[Tar_PoNum].CurSeiryoku = Seiryoku;
                GAMEGLOBAL.MapPo[Tar_PoNum].ActionNum = -1;
                Status = HeishiStatus.NORMAL;
                UnitActionMaxTime = 0f;
                UnitActionTimer = 0f;
                SyozokuPoNum = Tar_PoNum;
                // Runs after ownership has changed so the check sees the new map.
                CL17G.SLG_Task_Ref.GameClearOverCtrl.CheckGameClearOrGameOver();
            }
            if (isreturn) {
                IsMovingStatus_Test.Add(new Point(GAMEGLOBAL.Frame, -1));
                Base_PoNum = SyozokuPoNum;
                PreparationWaitTimer = 10f;
                UnitActionMaxTime = 0f;
                UnitActionTimer = 0f;
                Status = HeishiStatus.PREPARATION;
                // The stock is searched first so a troop already listed at its base is not added
                // twice.
                bool isNotInStock = true;
                List<int> stockList = GAMEGLOBAL.MapPo[Base_PoNum].GetStockData();
                for (int i = 0; i < stockList.Count; i++) {
                    if (stockList[i] == ListNum_Temp) {
                        isNotInStock = false;
                    }
                }
                if (isNotInStock) {
                    int stockNum = GAMEGLOBAL.MapPo[Base_PoNum].AddStock(ListNum_Temp, false, "拠点に戻す処理");
                    HeishiStockNum = stockNum;
                }
            } else {
                Base_PoNum = Tar_PoNum;
                SyozokuPoNum = Tar_PoNum;
                // A captured point already holds this troop in its stock, so it is added only on a
                // plain move.
                if (!isCaptured) {
                    int stockNum = GAMEGLOBAL.MapPo[Base_PoNum].AddStock(ListNum_Temp, false, "別拠点に移動処理");
                    HeishiStockNum = stockNum;
                }
            }
            MoveRate = 0f;
            Distance = 0f;
            Tar_PoNum = -1;
        }

        /// <summary>
        /// Recovers morale faster the lower it is: below 10 adds 3, below 30 adds 2, below 70 adds
        /// 1 or 2 on a roll, otherwise 1, capped at 100. So 68 becomes 69 or 70, and 100 stays 100.
        /// Each confused living unit also gets one roll to return to NORMAL.
        /// </summary>
        public void TimerFunc() {
            if (Seni < 10) {
                Seni += 3;
            } else if (Seni < 30) {
                Seni += 2;
            } else if (Seni < 70) {
                if (DdFunc.GetRandomTrue(50)) {
                    Seni += 2;
                } else {
                    Seni++;
                }
            } else {
                Seni++;
            }
            if (Seni > 100) {
                Seni = 100;
            }
            for (int x = 0; x < UnitList.GetLength(0); x++) {
                for (int y = 0; y < UnitList.GetLength(1); y++) {
                    if (UnitList[x, y] != null && UnitList[x, y].CurHP != 0 && UnitList[x, y].Status == UNIT_STATUS.KONRAN && DdFunc.GetRandomTrue(50)) {
                        UnitList[x, y].Status = UNIT_STATUS.NORMAL;
                    }
                }
            }
        }

        /// <summary>
        /// Heals only while IsONPoint holds. Base heal rate is 20, 30 at full morale, plus 10 under
        /// point action 15 when GetYuukoudoEffect exceeds 1, or plus 20 under action 28.
        /// </summary>
        public void TimerFunc_HPHeal(int snum) {
            if (!IsONPoint()) {
                return;
            }
            // Morale below 80 gains 1 or 2, so it can reach at most 81 here.
            if (Seni < 80) {
                if (DdFunc.GetRandomTrue(33)) {
                    Seni += 2;
                } else {
                    Seni++;
                }
            }
            int healRate = 20;
            if (Seni == 100) {
                healRate = 30;
            }
            if (IsONPoint()) {
                switch (GAMEGLOBAL.MapPo[SyozokuPoNum].ActionNum) {
                case 15:
                    if (GAMEGLOBAL.MapPo[SyozokuPoNum].GetYuukoudoEffect(false) > 1f) {
                        healRate += 10;
                    }
                    break;
                case 28:
                    healRate += 20;
                    break;
                }
            }
            for (int x = 0; x < UnitList.GetLength(0); x++) {
                for (int y = 0; y < UnitList.GetLength(1); y++) {
                    if (UnitList[x, y] != null && UnitList[x, y].CurHP < UnitList[x, y].MaxHP) {
                        // Heal is 1% of the missing HP with a minimum of 1: 300 missing gives 3,
                        // 50 missing gives 0, raised to 1; in SAISYUUKETU it is fixed at 3.
                        int healHP = (UnitList[x, y].MaxHP - UnitList[x, y].CurHP) / 100;
                        if (healHP == 0) {
                            healHP = 1;
                        }
                        if (Status == HeishiStatus.SAISYUUKETU) {
                            healHP = 3;
                        }
                        // Healing needs the faction's Shikin to be nonzero; a further roll spends
                        // 1, or 5 in SAISYUUKETU, with the balance floored at 0.
                        if (DdFunc.GetRandomTrue(healRate) && GAMEGLOBAL.SDataList[snum].Shikin != 0) {
                            UnitList[x, y].CurHP += healHP;
                            if (UnitList[x, y].CurHP > UnitList[x, y].MaxHP) {
                                UnitList[x, y].CurHP = UnitList[x, y].MaxHP;
                            }
                            if (DdFunc.GetRandomTrue(33)) {
                                GAMEGLOBAL.SDataList[snum].Shikin--;
                                if (Status == HeishiStatus.SAISYUUKETU) {
                                    GAMEGLOBAL.SDataList[snum].Shikin -= 4;
                                }
                                if (GAMEGLOBAL.SDataList[snum].Shikin < 0) {
                                    GAMEGLOBAL.SDataList[snum].Shikin = 0;
                                }
                            }
                        }
                    }
                }
            }
            // SAISYUUKETU ends once every unit is back at full HP.
            if (GetHP() >= GetMaxHP() && Status == HeishiStatus.SAISYUUKETU) {
                Status = HeishiStatus.NORMAL;
            }
        }

        /// <summary>
        /// True when within 30 of the base point and that point belongs to this troop's faction; a
        /// troop at rest has DistanceFromBase 0, so only ownership decides.
        /// </summary>
        public bool IsONPoint() {
            if (DistanceFromBase < 30f && GAMEGLOBAL.MapPo[Base_PoNum].CurSeiryoku == Seiryoku) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks only columns 0 and 1 for a unit of TYPE 間接, counting dead units too since HP is
        /// not tested.
        /// </summary>
        public bool CanSyageki() {
            for (int x = 0; x < 2; x++) {
                for (int y = 0; y < CL17C.BUTAI_TATE; y++) {
                    if (UnitList[x, y] != null && CL17D.GetString(FORMAT.UNIT, 0, DUNIT.TYPE, UnitList[x, y].CL17D_Num) == "間接") {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same scan over columns 0 and 1, looking for TYPE 魔術.
        /// </summary>
        public bool CanMajyutu() {
            for (int x = 0; x < 2; x++) {
                for (int y = 0; y < CL17C.BUTAI_TATE; y++) {
                    if (UnitList[x, y] != null && CL17D.GetString(FORMAT.UNIT, 0, DUNIT.TYPE, UnitList[x, y].CL17D_Num) == "魔術") {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Counts down only while nonzero, clamps at 0 and then sets Status to NORMAL: a wait of 10
        /// with delta 0.5 ends on the 20th call.
        /// </summary>
        public void MainFunc_CalcWaitTimer(float delta_timer) {
            if (PreparationWaitTimer != 0f) {
                PreparationWaitTimer -= delta_timer;
                if (PreparationWaitTimer <= 0f) {
                    PreparationWaitTimer = 0f;
                    Status = HeishiStatus.NORMAL;
                }
            }
        }

        /// <summary>
        /// The field order here must match Load exactly. When isinit is set, the troop is reset
        /// with Init before writing, so it is saved as standing at its base with full morale; its
        /// units are kept.
        /// </summary>
        public void Save(DdSW sw, bool isinit) {
            if (isinit) {
                // Init allocates a new grid, so the current one is kept and put back afterwards.
                UnitData[,] units = UnitList;
                Init(Seiryoku, Base_PoNum, -1, 0f, HeishiStatus.NORMAL);
                UnitList = units;
            }
            sw.Write(Seiryoku);
            sw.Write(ListNum_Temp);
            sw.Write(Seni);
            sw.Write(SyozokuPoNum);
            sw.Write(Base_PoNum);
            sw.Write(Tar_PoNum);
            sw.Write(PreparationWaitTimer);
            sw.Write(Distance);
            sw.Write(MoveRate);
            sw.Write((int)Status);
            sw.Write(UnitActionTimer);
            sw.Write(UnitActionMaxTime);
            sw.Write(VertNum);
            // Each slot, in x-then-y order, gets an "Unit" or "NoUnit" marker so Load knows
            // whether unit data follows.
            for (int x = 0; x < CL17C.BUTAI_YOKO; x++) {
                for (int y = 0; y < CL17C.BUTAI_TATE; y++) {
                    if (UnitList[x, y] == null) {
                        sw.Write("NoUnit");
                    } else {
                        sw.Write("Unit");
                        UnitList[x, y].Save(sw, isinit);
                    }
                }
            }
            sw.Write(AttackTargetPoNum);
            sw.Write(AttackTargetPoNum_Rinsetu);
            sw.Write(HeishiStockNum);
        }

        /// <summary>
        /// Reads in Save's order and writes into the existing UnitList, so the grid must already be
        /// allocated at BUTAI_YOKO by BUTAI_TATE, as the constructor does.
        /// </summary>
        public void Load(DdSR sr) {
            Seiryoku = sr.ReadInt(1);
            ListNum_Temp = sr.ReadInt(1);
            Seni = sr.ReadInt(1);
            SyozokuPoNum = sr.ReadInt(1);
            Base_PoNum = sr.ReadInt(1);
            Tar_PoNum = sr.ReadInt(1);
            PreparationWaitTimer = sr.ReadFloat(1);
            Distance = sr.ReadFloat(1);
            MoveRate = sr.ReadFloat(1);
            Status = (HeishiStatus)(int)sr.ReadFloat(1);
            UnitActionTimer = sr.ReadFloat(1);
            UnitActionMaxTime = sr.ReadFloat(1);
            VertNum = sr.ReadInt(1);
            for (int x = 0; x < CL17C.BUTAI_YOKO; x++) {
                for (int y = 0; y < CL17C.BUTAI_TATE; y++) {
                    if (sr.ReadString(1) == "Unit") {
                        // Each saved unit is constructed afresh and then filled by its own Load.
                        UnitList[x, y] = new UnitData(0, 0, 0);
                        UnitList[x, y].Load(sr);
                    } else {
                        UnitList[x, y] = null;
                    }
                }
            }
            AttackTargetPoNum = sr.ReadInt(1);
            AttackTargetPoNum_Rinsetu = sr.ReadInt(1);
            HeishiStockNum = sr.ReadInt(1);
        }

        public void End() {
            Dispose();
        }

        public void Dispose() {
        }

        /// <summary>
        /// Numeric values are what Save writes for Status; PREPARATION follows a return, ASHIDOME
        /// comes from DamageFunc case 19, and SAISYUUKETU changes healing in TimerFunc_HPHeal.
        /// </summary>
        public enum HeishiStatus : int {
            NORMAL      = 0,
            KUNREN      = 1,
            SENTOU      = 2,
            PREPARATION = 3,
            ASHIDOME    = 4,
            SAISYUUKETU = 5,
        }
    }
}
