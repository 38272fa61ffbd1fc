using System;
using System.Collections.Generic;
using JaldaFen;

namespace GALRENEX
{
    /// <summary>
    /// 野戦の進行。HeishiControllerがStartで始め、SLG_Systemが毎フレームMainFuncを呼ぶ。
    /// </summary>
    public class BattleStrategy
    {
        public bool FlashTimer1 = false;

        public BattleStrategy()
        {
        }

        public int Start(HeishiData unit, HeishiData unit2, int seiryoku_j, int heishi_k)
        {
            return 3;
        }

        public void MainFunc(float delta)
        {
        }

        public bool CanClick()
        {
            return true;
        }

        public bool IsFlashing()
        {
            return false;
        }

        public bool IsFlasingHeishi(int s, int i)
        {
            return false;
        }

        public void End()
        {
        }
    }
}
