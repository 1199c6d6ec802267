/*
 * Turns a set of grid cells into outline meshes. SetAreaList drops duplicate cells, skips work
 * when the sorted cell set matches the previous call, and then splits the cells into 4-connected
 * groups. For each group it emits the four unit edges of every cell, cancels edges shared by two
 * cells so only the boundary remains, merges straight runs, and hands the edges to SLeagueCircle.
 * SLeagueCircle traces closed loops and builds one mesh object per loop. Init sets the colours
 * those meshes read, and Clear and Show destroy or toggle the created objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Shell
{
    public class SLeagueArea
    {
        public Color32 outterColor { get; set; }
        public Color32 innerColor { get; set; }
        /// <summary>
        /// One list of cells per 4-connected group, filled by SplitPoints.
        /// </summary>
        List<List<SLeaguePoint>> _lstContinuePoints = new List<List<SLeaguePoint>>();

        public List<SLeaguePoint> lstLeaguePoints = new List<SLeaguePoint>();
        List<SLeaguePoint> _lstAllPoints;

        List<SLeagueCircle> _lstCircles;
        /// <summary>
        /// These hold the group currently being built: GenerateEdges reads _lstPoints and fills
        /// _lstEdges, MergeEdges shortens it, and GenerateCircles empties it.
        /// </summary>
        List<SLeagueEdge> _lstEdges;
        List<SLeaguePoint> _lstPoints;

        Transform _parent;
        Material _mat;

        /// <summary>
        /// Every type gives an outer colour with alpha 255 and an inner colour with the same RGB
        /// and alpha 0, so the band fades inward. Type 0 and unknown types share the same red.
        /// </summary>
        public void Init(int type)
        {
            switch(type)
            {
                case 0:
                    outterColor = new Color32(255, 0, 0, 255);
                    innerColor = new Color32(255, 0, 0, 0);
                    break;
                case 1:
                    outterColor = new Color32(255, 104, 0, 255);
                    innerColor = new Color32(255, 104, 0, 0);
                    break;
                case 2:
                    outterColor = new Color32(255, 30, 00, 255);
                    innerColor = new Color32(255, 30, 00, 0);
                    break;
                case 3:
                    outterColor = new Color32(31, 31, 31, 255);
                    innerColor = new Color32(31, 31, 31, 0);
                    break;
                default:
                    outterColor = new Color32(255, 0, 0, 255);
                    innerColor = new Color32(255, 0, 0, 0);
                    break;
            }
        }

        public void SetAreaList(List<Vector2> lstV, Transform parent, Material mat)
        {
            _parent = parent;
            _mat = mat;
            List<SLeaguePoint> lst = new List<SLeaguePoint>();
            HashSet<int> hsExisted = new HashSet<int>();
            for (int i = 0; i < lstV.Count; i++)
            {
                var v = lstV[i];

                SLeaguePoint p = new SLeaguePoint();
                // Coordinates are truncated toward zero, so 3.7 becomes 3 and -0.5 becomes 0;
                // duplicates are detected by objId after truncation.
                p.x = (int)v.x;
                p.y = (int)v.y;

                int id = p.objId;
                
                if (!hsExisted.Contains(id))
                {
                    hsExisted.Add(id);
                    lst.Add(p);
                }
                else
                {
                    Debug.LogWarningFormat("x={0},y={1} duplicate",p.x,p.y);
                }
            }

            // An empty input only logs an error and leaves any meshes from the previous call in
            // place.
            if (lst.Count == 0)
            {
                Debug.LogError("leage point count = 0");
                return;
            }

            if (_lstAllPoints != null)
            {
                if (lst.Count != _lstAllPoints.Count)
                {
                    Clear();
                }
                else
                {
                    // With the same count, the new cells are sorted and compared pairwise with the
                    // stored sorted list; an identical set returns early and keeps the existing
                    // meshes.
                    lst.Sort(PointSortCompare);

                    bool isSame = true;
                    for (int i = 0, iMax = lst.Count; i < iMax; i++)
                    {
                        var p1 = _lstAllPoints[i];
                        var p2 = lst[i];

                        if (p1.x != p2.x || p1.y != p2.y)
                        {
                            isSame = false;
                            break;
                        }
                    }

                    if (isSame)
                    {
                        return;
                    }
                    else
                    {
                        Clear();
                    }
                }
            }

            // Stored sorted, so the next call can compare it with its own sorted list.
            lst.Sort(PointSortCompare);
            _lstAllPoints = new List<SLeaguePoint>(lst);

            SplitPoints();

            // Destroys the meshes of the previous build. If an earlier Clear already ran,
            // _lstCircles is null and this returns at once.
            Clear();
            _lstCircles = new List<SLeagueCircle>();

            for (int j = 0, jMax = _lstContinuePoints.Count; j < jMax; j++)
            {
                _lstPoints = _lstContinuePoints[j];

                // Edges must be generated and merged before GenerateCircles consumes them.
                GenerateEdges();
                MergeEdges();
                GenerateCircles();
            }
        }

        /// <summary>
        /// Flood fill: start from any cell still in dic, push it, then keep popping cells and
        /// pulling in their left, up, right and down neighbours until the stack is empty. Each cell
        /// leaves dic when first reached, so it joins exactly one group. Diagonal neighbours do not
        /// connect, so (0,0), (1,0) and (1,1) form one group while (3,3) forms its own.
        /// </summary>
        void SplitPoints()
        {
            _lstContinuePoints.Clear();

            Stack<SLeaguePoint> stack = new Stack<SLeaguePoint>();
            Dictionary<int, SLeaguePoint> dic = new Dictionary<int, SLeaguePoint>();

            for (int i = 0, iMax = _lstAllPoints.Count; i < iMax; i++)
            {
                var pt = _lstAllPoints[i];
                // dic.Add would throw on a repeated id; SetAreaList has already dropped
                // duplicates.
                dic.Add(pt.objId, pt);
            }

            while (dic.Count > 0)
            {
                SLeaguePoint pt = null;
                foreach (var kv in dic)
                {
                    pt = kv.Value;
                    break;
                }

                var lst = new List<SLeaguePoint>();

                stack.Push(pt);
                dic.Remove(pt.objId);
                lst.Add(pt);

                while (stack.Count > 0)
                {
                    SLeaguePoint pTop = stack.Pop();

                    CheckAddRemove(pTop.x - 1, pTop.y, stack, dic, lst);
                    CheckAddRemove(pTop.x, pTop.y + 1, stack, dic, lst);
                    CheckAddRemove(pTop.x + 1, pTop.y, stack, dic, lst);
                    CheckAddRemove(pTop.x, pTop.y - 1, stack, dic, lst);
                }
                _lstContinuePoints.Add(lst);
            }
        }

        void CheckAddRemove(int x, int y, Stack<SLeaguePoint> stack, Dictionary<int, SLeaguePoint> dic, List<SLeaguePoint> lst)
        {
            // Must match the SLeaguePoint.objId formula so neighbour lookups hit the dictionary
            // keys.
            int objId = y * Consts.MAP_ROW + x;
            if (dic.ContainsKey(objId))
            {
                SLeaguePoint pNext = dic[objId];
                stack.Push(pNext);
                dic.Remove(objId);
                lst.Add(pNext);
            }
        }

        /// <summary>
        /// Builds loops until the group's edges are used up. Only the first loop of each group gets
        /// idx 0, which GenerateMesh treats as inner. If Build fails, its object is destroyed and
        /// any edges still left in this group are not drawn.
        /// </summary>
        void GenerateCircles()
        {
            int idx = 0;
            while (_lstEdges.Count > 0)
            {
                SLeagueCircle it = new SLeagueCircle();
                it.Init(this, _parent, _mat);
                if (!it.Build(_lstEdges, idx++))
                {
                    UnityEngine.GameObject.Destroy(it.root);
                    break;
                }
                _lstCircles.Add(it);
            }
        }

        /// <summary>
        /// Joins each live edge with an edge that starts at its end and runs the same way: the
        /// first edge is extended and the other is marked removed. Resetting j to -1 restarts the
        /// scan, so a whole straight run collapses into one edge. With cells (0,0) and (1,0), the
        /// bottom edges (2,0)-&gt;(1,0) and (1,0)-&gt;(0,0) become (2,0)-&gt;(0,0), leaving four
        /// edges. Removed edges are then deleted back to front so the indices stay valid.
        /// </summary>
        void MergeEdges()
        {
            int iMax = _lstEdges.Count;
            for (int i = 0, iCnt = iMax; i < iCnt; i++)
            {
                var edge1 = _lstEdges[i];
                if (edge1.removed)
                {
                    continue;
                }

                for (int j = 0, jCnt = iMax; j < jCnt; j++)
                {
                    var edge2 = _lstEdges[j];
                    if (edge2.removed)
                    {
                        continue;
                    }

                    if (edge2.x1 != edge1.x2)
                    {
                        continue;
                    }
                    if (edge2.y1 != edge1.y2)
                    {
                        continue;
                    }
                    if (edge1.dir != edge2.dir)
                    {
                        continue;
                    }

                    edge2.removed = true;
                    edge1.x2 = edge2.x2;
                    edge1.y2 = edge2.y2;

                    j = -1;
                }
            }

            for (int i = iMax - 1; i >= 0; i--)
            {
                var edge1 = _lstEdges[i];
                if (edge1.removed)
                {
                    _lstEdges.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Each cell adds its sides in this order: left side upward, top rightward, right side
        /// downward, bottom leftward. Every edge therefore has its cell on its right-hand side. A
        /// side shared with a neighbouring cell arrives once in each direction and cancels in
        /// CheckAndAddEdge.
        /// </summary>
        void GenerateEdges()
        {

            _lstEdges = new List<SLeagueEdge>();
            {
                SLeagueEdge edge;
                for (int i = 0, iMax = _lstPoints.Count; i < iMax; i++)
                {
                    var p = _lstPoints[i];

                    edge = new SLeagueEdge();
                    edge.x1 = p.x;
                    edge.y1 = p.y;
                    edge.x2 = p.x;
                    edge.y2 = p.y + 1;

                    CheckAndAddEdge(edge);

                    edge = new SLeagueEdge();
                    edge.x1 = p.x; 
                    edge.y1 = p.y + 1;
                    edge.x2 = p.x + 1;
                    edge.y2 = p.y + 1;

                    CheckAndAddEdge(edge);

                    edge = new SLeagueEdge();
                    edge.x1 = p.x + 1;
                    edge.y1 = p.y + 1;
                    edge.x2 = p.x + 1;
                    edge.y2 = p.y;

                    CheckAndAddEdge(edge);

                    edge = new SLeagueEdge();
                    edge.x1 = p.x + 1;
                    edge.y1 = p.y;
                    edge.x2 = p.x;
                    edge.y2 = p.y;

                    CheckAndAddEdge(edge);
                }
            }
        }

        /// <summary>
        /// If the reversed twin is already present, both are dropped; otherwise the edge is kept.
        /// Two adjacent cells thus give 6 edges instead of 8.
        /// </summary>
        void CheckAndAddEdge(SLeagueEdge edgeAdd)
        {
            for (int i = 0, iMax = _lstEdges.Count; i < iMax; i++)
            {
                var edge = _lstEdges[i];
                if (edge.IsSame(edgeAdd))
                {
                    _lstEdges.RemoveAt(i);
                    return;
                }
            }
            _lstEdges.Add(edgeAdd);
        }

        public void Clear()
        {
            if (_lstCircles == null)
            {
                return;
            }
            for (int n = 0, nMax = _lstCircles.Count; n < nMax; n++)
            {
                var circle = _lstCircles[n];
                GameObject.Destroy(circle.root);
            }
            _lstCircles = null;
        }

        public void Show(bool show)
        {
            if (_lstCircles == null)
            {
                return;
            }
            for (int n = 0, nMax = _lstCircles.Count; n < nMax; n++)
            {
                var circle = _lstCircles[n];
                circle.root.SetActive(show);
            }
        }

        /// <summary>
        /// Orders by y, then by x.
        /// </summary>
        static int PointSortCompare(SLeaguePoint l, SLeaguePoint r)
        {
            if (l.y != r.y)
            {
                return l.y - r.y;
            }
            return l.x - r.x;
        }
    }
}
