/*
 * Runs the on-screen field battle that involves the player, with Draw both drawing and advancing
 * the state each frame. Begin takes both troops and the player's side from a BattleStrategy. In
 * Step 0 a click on a living enemy unit calls Strategy.Fight and starts one effect per blow. Step
 * 1 waits for the effects to end, then returns to Step 0 or calls Strategy.Finish and shows the
 * result, and a click in Step 2 goes back to -1 and the field music.
 */
using System;
using System.Collections.Generic;
using JaldaFen;

namespace GALRENEX
{
    /// <summary>
    /// プレイヤーが関わる野戦の画面。両部隊のユニットを並べ、プレイヤーが狙う敵ユニットをクリックすると
    /// 打ち合い、攻撃エフェクトと攻撃音の後に次の打ち合いへ。決着を表示し、クリックで地図に戻る。
    /// UnitDrawControllerとAttackEffectControllerはSLG_Systemのものを借りる（Endしない）。
    /// </summary>
    public class BattleController
    {
        UnitDrawController UnitDrawCtrl;
        AttackEffectController AttackDrawCtrl;

        BattleStrategy Strategy;
        /// <summary>
        /// These are the controller's own troop references, taken in Begin, so the grid can still
        /// be drawn in Step 2 after Strategy.Finish has nulled Strategy.Butai.
        /// </summary>
        HeishiData[] Butai = new HeishiData[2];
        int PlayerSide;

        //-1:戦闘なし 0:狙うユニットの選択 1:エフェクト再生中 2:結果表示
        public int Step = -1;
        string Message = "";
        DdOrgTextDraw TextDraw;

        public BattleController(UnitDrawController unitdraw, AttackEffectController attackdraw)
        {
            UnitDrawCtrl = unitdraw;
            AttackDrawCtrl = attackdraw;
            // The text drawer is owned here and released in End.
            TextDraw = new DdOrgTextDraw(CL17G.FontData, 0, 0, Microsoft.Xna.Framework.Color.White, 60);
        }

        public void Begin(BattleStrategy strategy)
        {
            Strategy = strategy;
            Butai[0] = strategy.Butai[0];
            Butai[1] = strategy.Butai[1];
            PlayerSide = strategy.GetPlayerSide();
            Step = 0;
            Message = "野戦です。攻撃する敵ユニットを選んでください。";
            CL17G.MusicCtrl.Play(MusicController.TYPE.BATTLE_MUSIC, true);
        }

        public bool CanInput()
        {
            return Step == -1;
        }

        //ユニットの表示位置。プレイヤー側は左、敵は右に、前列（x=0）を中央に向けて並べる
        int GetX(int side, int x)
        {
            // On the player's side x=0 gives 520 and x=2 gives 340; on the enemy side x=0 gives
            // 680 and x=2 gives 860, so the two front rows face each other across the middle.
            return side == PlayerSide ? 520 - x * 90 : 680 + x * 90;
        }
        int GetY(int y)
        {
            // Rows start at 220 and are 90 apart, so y=2 gives 400.
            return 220 + y * 90;
        }

        public void Draw()
        {
            if (Step == -1)
            {
                return;
            }

            // These stay -1 unless, in Step 0, DrawBattleUnit returns 2 for a living enemy unit;
            // if several do, the last one in x-then-y order is kept.
            int tar_x = -1, tar_y = -1;
            for (int side = 0; side < 2; side++)
            {
                for (int x = 0; x < Butai[side].UnitList.GetLength(0); x++)
                {
                    for (int y = 0; y < Butai[side].UnitList.GetLength(1); y++)
                    {
                        UnitData u = Butai[side].UnitList[x, y];
                        if (u == null)
                        {
                            UnitDrawCtrl.DrawNoUnit(GetX(side, x), GetY(y), 1, 0, 255, false);
                            continue;
                        }
                        int ret = UnitDrawCtrl.DrawBattleUnit(u.CL17D_Num, u.CurHP, GetX(side, x), GetY(y), 255, u.CurHP == 0 ? -1 : 0, u.Status);
                        if (Step == 0 && side != PlayerSide && ret == 2 && u.CurHP != 0)
                        {
                            tar_x = x;
                            tar_y = y;
                        }
                    }
                }
            }

            switch (Step)
            {
                case 0:
                    if (tar_x != -1)
                    {
                        CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.BATTLE_UNITMOVE);
                        List<int[]> hits = new List<int[]>();
                        // Fight damages both troops within this one call and fills hits with {side
                        // hit, x, y, attacker's unit number} per blow, which places each effect on
                        // the cell that was hit.
                        Strategy.Fight(tar_x, tar_y, hits);
                        for (int i = 0; i < hits.Count; i++)
                        {
                            AttackDrawCtrl.StartEffect(GetX(hits[i][0], hits[i][1]), GetY(hits[i][2]), hits[i][3]);
                        }
                        if (hits.Count != 0)
                        {
                            // Only the first blow's attack sound plays; with no hits nothing
                            // sounds, but Step still moves to 1 and waits for the effects to
                            // report their end.
                            CL17G.SoundCtrl.PlayAttackSound(hits[0][3]);
                        }
                        Step = 1;
                    }
                    break;
                case 1:
                    if (AttackDrawCtrl.IsAnimationEnd())
                    {
                        Step = 0;
                        if (Strategy.IsOver())
                        {
                            bool iswin = Strategy.GetWinner() == PlayerSide;
                            // GetWinner has to be read before Finish, which nulls the strategy's
                            // troops.
                            Strategy.Finish();
                            Message = iswin ? "野戦に勝利しました。" : "野戦に敗北しました。";
                            CL17G.SoundCtrl.Play(iswin ? SoundController.SOUNDTYPE.STRATEGY_SUCCESS : SoundController.SOUNDTYPE.STRATEGY_FAULT);
                            Step = 2;
                        }
                    }
                    break;
                case 2:
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                    {
                        Step = -1;
                        CL17G.MusicCtrl.Play(MusicController.TYPE.FIELD_MUSIC, true);
                    }
                    break;
            }

            // Effects and the message are drawn in every step but -1, after this frame's state
            // change.
            AttackDrawCtrl.DrawAll();
            TextDraw.Draw(Message, 300, 160, 255);
        }

        public void End()
        {
            Step = -1;
            DdFunc.End(TextDraw);
        }
    }
}
