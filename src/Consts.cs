/*
 * Holds shared grid constants and lazily built sine and cosine tables that split a 90-degree
 * corner into MeshCornerCount evenly spaced angles, which the outline mesh code samples when
 * rounding corners.
 */
using UnityEngine;

namespace Shell
{
    public class Consts
    {
        /// <summary>
        /// Used as the row stride in cell ids (y * MAP_ROW + x) by SLeaguePoint and SLeagueArea.
        /// </summary>
        static public int MAP_ROW = 252;
        static public int MAP_COL = 252;

        /// <summary>
        /// 一个角等分点
        /// </summary>
        static public int MeshCornerCount = 4;

        /// <summary>
        /// 角等分点的sin值
        /// </summary>
        static float[] sins;

        /// <summary>
        /// 角等分点的cos值
        /// </summary>
        static float[] coss;

        static public float GetMeshCornerSin(int idx)
        {
            if (sins == null)
            {
                float corner90Angle = Mathf.PI / 2;
                // With 4 points the step is 90/3 = 30 degrees, giving angles 0, 30, 60 and 90. The
                // count must be at least 2, and changing it after the first call does not resize
                // the cached table.
                float anglePer = corner90Angle / (MeshCornerCount - 1);
                sins = new float[MeshCornerCount];
                for (int i = 0; i < MeshCornerCount; i++)
                {
                    sins[i] = Mathf.Sin(anglePer * i);
                }
            }
            return sins[idx];
        }

        static public float GetMeshCornerCos(int idx)
        {
            if (coss == null)
            {
                float corner90Angle = Mathf.PI/2;
                float anglePer = corner90Angle/(MeshCornerCount-1);
                coss = new float[MeshCornerCount];
                for (int i = 0; i < MeshCornerCount; i ++)
                {
                    coss[i] = Mathf.Cos(anglePer * i);
                }
            }
            return coss[idx];
        }
    }
}
