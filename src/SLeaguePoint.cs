/*
 * Integer x,y pair used for grid cells and for unit direction vectors.
 */
using UnityEngine;

namespace Shell
{
    public class SLeaguePoint
    {
        public int x;
        public int y;

        public SLeaguePoint(int x = 0, int y = 0)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Row-major id: (3,2) gives 507.
        /// </summary>
        public int objId
        {
            get
            {
                return y * Consts.MAP_ROW + x;
            }
        }
    }
}
