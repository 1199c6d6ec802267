/*
 * Defines integer codes for edge directions and owners, and a unit-grid edge from (x1,y1) to
 * (x2,y2) with lazily cached direction, forward, right and left vectors. Outline building relies
 * on IsSame to cancel reversed twins, and on dir and forward to merge and trace edges.
 */
using UnityEngine;

namespace Shell
{

    public class ELeagueEdgeDir
    {
        public const int None = 0;
        public const int Up = 1;
        public const int Right = 2;
        public const int Down = 3;
        public const int Left = 4;
    }

    public class ELeagueOwner
    {
        public const int None = 0;
        public const int Mine = 1;
        public const int Others = 2;
        public const int Temp = 3;
    }

    public class SLeagueEdge
    {
        /// <summary>
        /// Set by SLeagueArea.MergeEdges on edges absorbed into a longer one.
        /// </summary>
        public bool removed;
        public int x1;
        public int y1;
        public int x2;
        public int y2;

        /// <summary>
        /// These caches are filled on first access and not refreshed when coordinates change, so
        /// any change must keep the direction, as extending a straight run does.
        /// </summary>
        int _dir;
        SLeaguePoint _forward;
        SLeaguePoint _right;
        SLeaguePoint _left;

        public int dir
        {
            get
            {
                // 0 means not yet computed. A zero-length or diagonal edge logs an error and stays
                // 0, so it is recomputed on every access.
                if (_dir == 0)
                {
                    if (x1 == x2 && y2 > y1)
                    {
                        _dir = ELeagueEdgeDir.Up;
                    }
                    else if (x1 == x2 && y2 < y1)
                    {
                        _dir = ELeagueEdgeDir.Down;
                    }
                    else if (y1 == y2 && x2 < x1)
                    {
                        _dir = ELeagueEdgeDir.Left;
                    }
                    else if (y1 == y2 && x2 > x1)
                    {
                        _dir = ELeagueEdgeDir.Right;
                    }
                    else
                    {
                        Debug.LogErrorFormat("unknow dir x1={0},y1={1},x2={2},y2={3}", x1, y1, x2, y2);
                    }
                }
                return _dir;
            }
        }

        public SLeaguePoint forward
        {
            get
            {
                if (_forward == null)
                {
                    _forward = new SLeaguePoint();
                    _forward.x = x2 - x1;
                    _forward.y = y2 - y1;
                    // Each axis is clamped to -1..1, so (5,2)->(1,2) gives (-1,0).
                    if (_forward.x > 1)
                    {
                        _forward.x = 1;
                    }
                    if (_forward.x < -1)
                    {
                        _forward.x = -1;
                    }
                    if (_forward.y > 1)
                    {
                        _forward.y = 1;
                    }
                    if (_forward.y < -1)
                    {
                        _forward.y = -1;
                    }
                }
                return _forward;
            }
        }

        public SLeaguePoint right
        {
            get
            {
                if (_right == null)
                {
                    _right = new SLeaguePoint();
                    // Forward rotated a quarter turn clockwise with y up: up (0,1) gives (1,0).
                    _right.x = forward.y;
                    _right.y = -forward.x;

                }
                return _right;
            }
        }

        public SLeaguePoint left
        {
            get
            {
                if (_left == null)
                {
                    _left = new SLeaguePoint();
                    // A quarter turn the other way: up (0,1) gives (-1,0).
                    _left.x = -forward.y;
                    _left.y = forward.x;
                }
                return _left;
            }
        }

        public bool IsSame(SLeagueEdge edge)
        {
            // True only for the reversed twin; an identical edge in the same direction does not
            // match.
            if (x1 == edge.x2 &&
                y1 == edge.y2 &&
                x2 == edge.x1 &&
                y2 == edge.y1)
            {
                return true;
            }
            return false;
        }

        public void Print()
        {
            Debug.LogFormat("edge x1={0},y1={1},x2={2},y2={3}", x1, y1, x2, y2);
        }
    }
}
