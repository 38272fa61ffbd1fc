using System;
using System.Collections.Generic;
using JaldaFen;

namespace GALRENEX
{
    /// <summary>
    /// 野戦の画面表示。UnitDrawControllerとAttackEffectControllerはSLG_Systemのものを借りる。
    /// </summary>
    public class BattleController
    {
        UnitDrawController UnitDrawCtrl;
        AttackEffectController AttackDrawCtrl;

        public BattleController(UnitDrawController unitdraw, AttackEffectController attackdraw)
        {
            UnitDrawCtrl = unitdraw;
            AttackDrawCtrl = attackdraw;
        }

        public bool CanInput()
        {
            return true;
        }

        public void Draw()
        {
        }

        public void End()
        {
        }
    }
}
