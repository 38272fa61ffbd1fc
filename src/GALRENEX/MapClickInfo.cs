/*
 * Records what a map click hit: the map point number, the unit's array index and its Seiryoku, the
 * cursor position at the time of the click, and whether the hit object belongs to
 * GAMEGLOBAL.PlayerSeiryoku.
 */
using JaldaFen;
using Microsoft.Xna.Framework;

namespace GALRENEX
{
    public class MapClickInfo
    {
        public int PointNum = -1;//マップポイント上でクリックしたなら番号、していないなら-1
        public int UnitNum = -1;//クリックしたユニットの配列番号
        public int UnitNum_Seiryoku = -1;//クリックしたユニットの勢力番号
        public Point ClickPoint;//クリックしたときの座標
        public bool IsPlayerObject;//クリックしたのがプレイヤー勢力のものだったかチェック

        public MapClickInfo(int mappo, int unitnum_seiryoku, int unitnum)
        {
            this.PointNum = mappo;
            this.ClickPoint = GV.P_Input.GetCurPoint();
            // When both a point and a unit are given, the unit check below runs last and decides
            // IsPlayerObject. When neither is given, IsPlayerObject stays false.
            if (mappo != -1)
            {
                if (GAMEGLOBAL.MapPo[mappo].CurSeiryoku == GAMEGLOBAL.PlayerSeiryoku)
                {
                    IsPlayerObject = true;
                }
                else
                {
                    IsPlayerObject = false;
                }
            }
            this.UnitNum = unitnum;
            this.UnitNum_Seiryoku = unitnum_seiryoku;
            if (unitnum != -1)
            {
                if (unitnum_seiryoku == GAMEGLOBAL.PlayerSeiryoku)
                {
                    IsPlayerObject = true;
                }
                else
                {
                    IsPlayerObject = false;
                }
            }
        }

        /// <summary>
        /// Changes only the unit fields; IsPlayerObject keeps the value set in the constructor.
        /// </summary>
        public void AddUnitNum(int unitnum_seiryoku, int unitnum)
        {
            this.UnitNum = unitnum;
            this.UnitNum_Seiryoku = unitnum_seiryoku;
        }
    }
}
