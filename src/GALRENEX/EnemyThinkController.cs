using System;
using System.Collections.Generic;
using JaldaFen;

namespace GALRENEX
{
    /// <summary>
    /// コンピュータ勢力の思考。
    /// </summary>
    public class EnemyThinkController
    {
        public EnemyThinkController()
        {
        }

        public void MainFunc(bool isstop)
        {
        }

        public void Save(DdSW sw)
        {
        }

        public void Load(DdSR sr)
        {
        }
    }
}
