/*
 * Paces the computer factions' moves by game time, and at each due think runs Think for every
 * faction other than the player's, the independent one and any holding no point. Think first
 * handles each held point: it pays for a new troop when one can be placed, then gives an idle
 * point a repair or the cheapest internal action. It then sends each ready troop at the best
 * candidate point from GetTarget, or sets it to training. A failed payment leaves the point or
 * troop as it was, to be tried again at the next think.
 */
using System;
using System.Collections.Generic;
using JaldaFen;

namespace GALRENEX
{
    /// <summary>
    /// コンピュータ勢力の思考。ゲーム時間で一定間隔ごとに、プレイヤー・独立勢力・拠点のない勢力以外が
    /// プレイヤーと同じ処理で動く：拠点アクションの設定と支払い、部隊の生産、隣の他勢力拠点への進軍、訓練。
    /// 乱数を使わないので、セーブ・ロードの後も同じ手を打つ。
    /// </summary>
    public class EnemyThinkController
    {
        //ゲームレベルごとの思考間隔（ゲーム時間）と、進軍に必要な部隊の残りHPの割合(%)
        static readonly float[] THINK_INTERVAL = { 20f, 15f, 10f, 7f, 5f };
        static readonly int[] ATTACK_HP_RATE = { 90, 80, 60, 50, 30 };

        //アクションの番号：兵士生産、修復、内政
        const int ACTION_HEISHI = 4;
        const int ACTION_SYUUFUKU = 7;
        static readonly int[] ACTION_NAISEI = { 0, 1, 2, 3, 28 };

        public float ThinkTimer;

        public EnemyThinkController()
        {
            ThinkTimer = 0f;
        }

        public void MainFunc(bool isstop)
        {
            if (isstop)
            {
                return;
            }
            //一時停止中はDeltaTimeが0なので進まない
            ThinkTimer += GAMEGLOBAL.DeltaTime;
            float interval = THINK_INTERVAL[GAMEGLOBAL.GameLevel];
            if (ThinkTimer < interval)
            {
                return;
            }
            // Subtracting keeps the overshoot: at interval 10, a timer of 10.3 thinks and keeps
            // 0.3. At most one think runs per call, even after a long frame.
            ThinkTimer -= interval;

            for (int s = 0; s < GAMEGLOBAL.SDataList.Count; s++)
            {
                if (s == GAMEGLOBAL.PlayerSeiryoku || s == CL17C.DOKURITU_SEIRYOKU || GAMEGLOBAL.SDataList[s].GetAllPointNum().Count == 0)
                {
                    continue;
                }
                Think(s);
            }
        }

        void Think(int s)
        {
            SeiryokuData sd = GAMEGLOBAL.SDataList[s];
            List<int> points = sd.GetAllPointNum();

            //拠点：部隊がいなければ生産、何もしていなければ修復か内政
            for (int i = 0; i < points.Count; i++)
            {
                MapPoint po = GAMEGLOBAL.MapPo[points[i]];
                // Pay is reached only when a troop can be placed, so nothing is paid for a full
                // point.
                if (po.CanSetHeishi() && Pay(sd, ACTION_HEISHI))
                {
                    CL17G.SLG_Task_Ref.SetButai(s, po.CL17Num, 0);
                }
                if (po.ActionNum != -1)
                {
                    // A point already running an action keeps it; one whose payment failed stays
                    // at -1 and is tried again next time.
                    continue;
                }
                int action = -1;
                // Repair is chosen below 250 durability for Type 1 points and below 100 for the
                // rest.
                if (po.Taikyuu < (po.Type == 1 ? 250 : 100))
                {
                    action = ACTION_SYUUFUKU;
                }
                else
                {
                    //一番安いもの
                    for (int a = 0; a < ACTION_NAISEI.Length; a++)
                    {
                        ActionItemData ait = GetAction(sd, ACTION_NAISEI[a]);
                        // Actions the faction lacks are skipped, and strict < keeps the earlier
                        // ACTION_NAISEI entry on a cost tie.
                        if (ait != null && (action == -1 || ait.CurCost < GetAction(sd, action).CurCost))
                        {
                            action = ACTION_NAISEI[a];
                        }
                    }
                }
                if (action != -1 && Pay(sd, action))
                {
                    po.ActionNum = action;
                }
            }

            //部隊：待機中で兵力が十分なら隣の他勢力拠点へ。戦意が落ちていれば訓練
            for (int h = 0; h < sd.HeishiList.Count; h++)
            {
                HeishiData hd = sd.HeishiList[h];
                // Only troops standing still, in NORMAL status and on a point the faction still
                // holds go on.
                if (hd == null || hd.Tar_PoNum != -1 || hd.Status != HeishiData.HeishiStatus.NORMAL || GAMEGLOBAL.MapPo[hd.Base_PoNum].CurSeiryoku != s)
                {
                    continue;
                }
                // Integer form of HP / MaxHP < rate%. At level 0 (90), 85 of 100 gives 8500 <
                // 9000, so the troop stays and trains unless its morale is 100.
                if (hd.GetHP() * 100 < hd.GetMaxHP() * ATTACK_HP_RATE[GAMEGLOBAL.GameLevel])
                {
                    if (hd.Seni != 100)
                    {
                        hd.Status = HeishiData.HeishiStatus.KUNREN;
                    }
                    continue;
                }
                int target = GetTarget(s, CL17G.SLG_Task_Ref.HeishiCtrl.GetPossibleMovePoint(s, h));
                if (target != -1)
                {
                    hd.AttackTargetPoNum = target;
                    hd.AttackTargetPoNum_Rinsetu = hd.Base_PoNum;
                    hd.SetMoveData(target);
                }
            }
        }

        /// <summary>
        /// 攻める拠点。耐久の一番低い拠点。レベル1はプレイヤーの拠点を後回し、レベル3以上はプレイヤーの拠点を優先する。
        /// </summary>
        int GetTarget(int s, List<int> cand)
        {
            int ret = -1;
            int retscore = 0;
            for (int i = 0; i < cand.Count; i++)
            {
                MapPoint po = GAMEGLOBAL.MapPo[cand[i]];
                if (po.CurSeiryoku == s)
                {
                    continue;
                }
                // Example at level 3: a player point at 400 durability scores 600 + 1000 = 1600
                // and beats another at 100 scoring 900; at level 1 a player point at 100 scores
                // 400 and loses to another at 500 scoring 500. Levels 0 and 2 add nothing.
                int score = 1000 - po.Taikyuu;
                if (po.CurSeiryoku == GAMEGLOBAL.PlayerSeiryoku)
                {
                    if (GAMEGLOBAL.GameLevel >= 3)
                    {
                        score += 1000;
                    }
                    else if (GAMEGLOBAL.GameLevel == 1)
                    {
                        score -= 500;
                    }
                }
                // The first candidate is taken whatever its score; later ones need a strictly
                // higher score.
                if (ret == -1 || score > retscore)
                {
                    ret = cand[i];
                    retscore = score;
                }
            }
            return ret;
        }

        ActionItemData GetAction(SeiryokuData sd, int cl17d_num)
        {
            for (int i = 0; i < sd.ActionList.Count; i++)
            {
                if (sd.ActionList[i].CL17D_Num == cl17d_num)
                {
                    return sd.ActionList[i];
                }
            }
            return null;
        }

        //SLG_System.Naiseiと同じ支払い。払えなければfalse
        bool Pay(SeiryokuData sd, int cl17d_num)
        {
            ActionItemData ait = GetAction(sd, cl17d_num);
            if (ait == null || sd.SpecialPoint < ait.NeedSpecialPointCost)
            {
                return false;
            }
            // Action type 0 is paid from GunjiNaiseiPoint, any other type from
            // GaikouTyouryakuPoint.
            if (CL17D.GetInt(FORMAT.ACTION, 0, DACTION.TYPE, cl17d_num) == 0)
            {
                if (sd.GunjiNaiseiPoint < ait.CurCost)
                {
                    return false;
                }
                sd.GunjiNaiseiPoint -= ait.CurCost;
            }
            else
            {
                if (sd.GaikouTyouryakuPoint < ait.CurCost)
                {
                    return false;
                }
                sd.GaikouTyouryakuPoint -= ait.CurCost;
            }
            // Points are taken only after every check has passed, and AfterSetFunc runs only for a
            // payment that went through.
            sd.SpecialPoint -= ait.NeedSpecialPointCost;
            ait.AfterSetFunc();
            return true;
        }

        public void Save(DdSW sw)
        {
            // Only the timer is written, and Load reads back this single value.
            sw.Write(ThinkTimer);
        }

        public void Load(DdSR sr)
        {
            ThinkTimer = sr.ReadFloat(1);
        }
    }
}
