/*
 * Holds one field battle between an attacking troop [0] and a defending troop [1] and applies its
 * rules, with the same Fight and targeting for every battle. Start settles a battle of two
 * computer factions at once by calling Fight until IsOver and then Finish. If the player's faction
 * takes part, the phase becomes FLASH, and after FLASH_TIME MainFunc hands the battle to
 * BattleController, which calls Fight once per click and Finish at the end. Finish nulls Butai and
 * sets the phase back to NONE, which CanClick, IsFlashing and IsFlasingHeishi read.
 */
using System;
using System.Collections.Generic;
using JaldaFen;

namespace GALRENEX
{
    /// <summary>
    /// 野戦の進行と規則。HeishiControllerがStartで始め、SLG_Systemが毎フレームMainFuncを呼ぶ。
    /// コンピュータ同士はその場で決着、プレイヤーが関わると点滅の後BattleControllerで画面に出す。
    /// </summary>
    public class BattleStrategy
    {
        //戦闘の段階
        enum PHASE
        {
            NONE,
            FLASH,
            BATTLE,
        }
        PHASE Phase = PHASE.NONE;

        //点滅する時間（ゲーム時間）と点滅の表示タイミング
        const float FLASH_TIME = 3f;
        float FlashTime;
        public bool FlashTimer1 = false;

        //先制射撃の後に何回打ち合うか
        const int MAX_ROUND = 2;
        public int Round;

        //攻める側[0]と守る側[1]の部隊とそのリスト番号
        public HeishiData[] Butai = new HeishiData[2];
        public int[] ButaiNum = new int[2];

        public BattleStrategy()
        {
        }

        /// <summary>
        /// 戻り値：0 攻め側の走査を止める（部隊が消えた、退いた、画面で戦闘中）、3 次の守り側へ
        /// </summary>
        public int Start(HeishiData unit, HeishiData unit2, int heishi_j, int heishi_k)
        {
            Butai[0] = unit;
            Butai[1] = unit2;
            ButaiNum[0] = heishi_j;
            ButaiNum[1] = heishi_k;
            Round = 0;

            //プレイヤーが関わる戦闘は点滅させてから画面で行う
            if (GetPlayerSide() != -1)
            {
                Phase = PHASE.FLASH;
                FlashTime = 0f;
                return 0;
            }

            //コンピュータ同士は同じ規則でその場で決着
            while (!IsOver())
            {
                // Null hits records nothing, and the -1 targets make both sides pick the weakest
                // enemy unit.
                Fight(-1, -1, null);
            }
            return Finish();
        }

        public void MainFunc(float delta)
        {
            if (Phase != PHASE.FLASH)
            {
                return;
            }
            FlashTime += delta;
            // Alternates every quarter unit of game time: true from 0 to 0.25, false from 0.25 to
            // 0.5, and so on.
            FlashTimer1 = ((int)(FlashTime * 4f)) % 2 == 0;
            if (FlashTime >= FLASH_TIME)
            {
                Phase = PHASE.BATTLE;
                // Phase stays BATTLE until BattleController calls Finish, so MainFunc does nothing
                // meanwhile.
                CL17G.SLG_Task_Ref.BattleCtrl.Begin(this);
            }
        }

        //プレイヤーの部隊が攻め側なら0、守り側なら1、いなければ-1
        public int GetPlayerSide()
        {
            for (int side = 0; side < 2; side++)
            {
                if (Butai[side] != null && Butai[side].Seiryoku == GAMEGLOBAL.PlayerSeiryoku)
                {
                    return side;
                }
            }
            return -1;
        }

        public bool IsOver()
        {
            // Round 0 is the opening volley and Rounds 1 and 2 the exchanges; after the third
            // Fight, Round is 3 and the battle is over.
            return Round > MAX_ROUND || Butai[0].GetUnitNum() == 0 || Butai[1].GetUnitNum() == 0;
        }

        /// <summary>
        /// 1回の打ち合い。最初は射撃・魔術のできる部隊の先制だけ。
        /// プレイヤー側は選んだユニット(tar_x, tar_y)を、コンピュータ側はHPの一番少ないユニットを狙う。
        /// hitsには攻撃したユニットと当たった位置（側, x, y, ユニット番号）を入れる。
        /// </summary>
        public void Fight(int tar_x, int tar_y, List<int[]> hits)
        {
            int player = GetPlayerSide();
            for (int side = 0; side < 2; side++)
            {
                HeishiData me = Butai[side];
                HeishiData enemy = Butai[1 - side];
                // In Round 0 a troop for which CanSyageki and CanMajyutu are both false skips its
                // whole turn.
                if (Round == 0 && !me.CanSyageki() && !me.CanMajyutu())
                {
                    continue;
                }
                SeiryokuData sd = GAMEGLOBAL.SDataList[me.Seiryoku];
                // Side 0 fires first and its damage lands at once, so a defending unit brought to
                // 0 HP in this round does not fire back.
                for (int x = 0; x < me.UnitList.GetLength(0); x++)
                {
                    for (int y = 0; y < me.UnitList.GetLength(1); y++)
                    {
                        UnitData u = me.UnitList[x, y];
                        if (u == null || u.CurHP == 0 || u.Status == UNIT_STATUS.KONRAN)
                        {
                            continue;
                        }
                        string type = CL17D.GetString(FORMAT.UNIT, 0, DUNIT.TYPE, u.CL17D_Num);
                        if (Round == 0 && type != "間接" && type != "魔術")
                        {
                            continue;
                        }
                        // The player's pick binds only the player's side; if that unit already
                        // fell to an earlier blow this round, GetTarget falls back to the weakest.
                        int[] tar = GetTarget(enemy, side == player ? tar_x : -1, side == player ? tar_y : -1);
                        if (tar == null)
                        {
                            // With no living enemy left, the round ends here and Round is not
                            // advanced.
                            return;
                        }
                        UnitData t = enemy.UnitList[tar[0], tar[1]];

                        //攻撃力－防御（魔術は抵抗）の半分を、技術と戦意で補正する
                        bool ismagic = type == "魔術";
                        int atk = CL17D.GetInt(FORMAT.UNIT, 0, DUNIT.ATTACK, u.CL17D_Num);
                        int def = CL17D.GetInt(FORMAT.UNIT, 0, ismagic ? DUNIT.TEIKOU : DUNIT.DIFFENCE, t.CL17D_Num);
                        int gijyutu = ismagic ? sd.MajyutuGijyutu : sd.GunjiGijyutu;
                        // Example: attack 20, defence 10, technique 20 and morale 100 give (20 -
                        // 5) × 1.2 × 150 / 150 = 18, so the random range is asked from 13 to 23;
                        // the clamp below then keeps every blow between 1 and 15, even when power
                        // is negative.
                        float power = (atk - def * 0.5f) * (1f + gijyutu / 100f) * (50 + me.GetSeni()) / 150f;
                        int damage = DdFunc.GetRandomNum((int)(power * 0.75f), (int)(power * 1.25f) + 1);
                        damage = Math.Max(1, Math.Min(15, damage));
                        t.CurHP = Math.Max(0, t.CurHP - damage);

                        if (hits != null)
                        {
                            // The first entry is the side of the unit that was hit, not the
                            // attacker's side.
                            hits.Add(new int[] { 1 - side, tar[0], tar[1], u.CL17D_Num });
                        }
                    }
                }
            }
            Round++;
        }

        //狙うユニット。指定が生きていればそれ、なければHPの一番少ない生きているユニット
        int[] GetTarget(HeishiData enemy, int tar_x, int tar_y)
        {
            if (tar_x != -1 && enemy.UnitList[tar_x, tar_y] != null && enemy.UnitList[tar_x, tar_y].CurHP != 0)
            {
                return new int[] { tar_x, tar_y };
            }
            int[] ret = null;
            for (int x = 0; x < enemy.UnitList.GetLength(0); x++)
            {
                for (int y = 0; y < enemy.UnitList.GetLength(1); y++)
                {
                    UnitData t = enemy.UnitList[x, y];
                    // Strict < keeps the first unit in x-then-y order when HP ties.
                    if (t != null && t.CurHP != 0 && (ret == null || t.CurHP < enemy.UnitList[ret[0], ret[1]].CurHP))
                    {
                        ret = new int[] { x, y };
                    }
                }
            }
            return ret;
        }

        //勝った側（残りHPの割合が多い方、同じなら守り側）
        public int GetWinner()
        {
            float rate0 = Butai[0].GetMaxHP() == 0 ? 0f : (float)Butai[0].GetHP() / Butai[0].GetMaxHP();
            float rate1 = Butai[1].GetMaxHP() == 0 ? 0f : (float)Butai[1].GetHP() / Butai[1].GetMaxHP();
            // A tie, including both troops at zero max HP, goes to side 1. Example: 30/60 = 0.5
            // beats 40/100 = 0.4, so side 0 wins.
            return rate0 > rate1 ? 0 : 1;
        }

        /// <summary>
        /// 決着。負けた側は戦意が下がり、倒れたユニットは予備へ、全滅した部隊は消え、生き残った負け側は帰還する。
        /// </summary>
        public int Finish()
        {
            int loser = 1 - GetWinner();
            HeishiData lose = Butai[loser];
            // Morale never drops below 1: 15 becomes 1.
            lose.Seni = Math.Max(1, lose.Seni - 20);

            bool[] isdead = new bool[2];
            for (int side = 0; side < 2; side++)
            {
                isdead[side] = Butai[side].RemoveUnitAfterBattle();
            }
            // A loser that RemoveUnitAfterBattle did not report as gone is passed to
            // ArriveOrReturn with true; the winner is left as it is.
            if (!isdead[loser])
            {
                lose.ArriveOrReturn(true, ButaiNum[loser]);
            }

            Phase = PHASE.NONE;
            Butai[0] = null;
            Butai[1] = null;
            // Gives 0 when the attacker was removed or lost, otherwise 3; an attacker that won and
            // survived gives 3.
            return (isdead[0] || loser == 0) ? 0 : 3;
        }

        public bool CanClick()
        {
            return Phase == PHASE.NONE;
        }

        public bool IsFlashing()
        {
            return Phase == PHASE.FLASH;
        }

        public bool IsFlasingHeishi(int s, int i)
        {
            for (int side = 0; side < 2; side++)
            {
                // This can match only while Butai is set, from Start until Finish or End.
                if (Butai[side] != null && Butai[side].Seiryoku == s && ButaiNum[side] == i)
                {
                    return true;
                }
            }
            return false;
        }

        public void End()
        {
            Phase = PHASE.NONE;
            Butai[0] = null;
            Butai[1] = null;
        }
    }
}
