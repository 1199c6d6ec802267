/*
 * Builds one closed outline of an SLeagueArea as a mesh. Init creates a child GameObject with a
 * MeshFilter and MeshRenderer. Build starts from the lowest-left upward edge and follows connected
 * edges out of the shared list until it returns to the start, removing each edge it uses; on
 * success it calls GenerateMesh. GenerateMesh turns the loop into a thin band with rounded
 * corners, coloured with the area's outer colour at the border and its inner colour on the inward
 * side.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Shell
{
    public class SLeagueCircle
    {
        public GameObject root;
        MeshFilter _mf;
        MeshRenderer _mr;
        SLeagueArea _area;

        public void Init(SLeagueArea area, Transform parent, Material mat)
        {
            _area = area;

            root = new GameObject();
            _mf = root.AddComponent<MeshFilter>();
            _mr = root.AddComponent<MeshRenderer>();
            var ctf = root.transform;
            ctf.SetParent(parent, false);
            // Raised 0.025 on local y; the mesh lies in the x-z plane, with grid y mapped to z.
            ctf.localPosition = new Vector3(0, 0.025f, 0);

            _mr.material = mat;
        }

        public bool Build(List<SLeagueEdge> lstEdges, int idx)
        {
            var edgeLB = FindLeftBottomEdge(lstEdges);
            if (edgeLB == null)
            {
                return false;
            }

            List<SLeagueEdge> lstEdgesC = new List<SLeagueEdge>();

            SLeagueEdge edgePT = edgeLB;

            lstEdgesC.Add(edgePT);
            lstEdges.Remove(edgePT);

            bool flag = true;
            while (true)
            {
                SLeagueEdge edgeNT = null;

                for (int i = 0, iMax = lstEdges.Count; i < iMax; i++)
                {
                    var edge = lstEdges[i];
                    // Where two edges leave the same vertex, the first candidate is taken at once
                    // unless it turns left. A later candidate replaces a left-turning first one,
                    // and two left turns count as an error.
                    if (edge.x1 == edgePT.x2 &&
                        edge.y1 == edgePT.y2)
                    {
                        if (edgeNT == null)
                        {
                            edgeNT = edge;

                            if (!IsTurnLeft(edgePT, edgeNT))
                            {
                                break;
                            }
                        }
                        else
                        {
                            edgeNT = edge;
                            if (IsTurnLeft(edgePT, edgeNT))
                            {
                                Debug.LogError("logic error");
                                flag = false;
                                break;
                            }
                        }
                    }
                }

                if (!flag)
                {
                    break;
                }

                if (edgeNT == null)
                {
                    Debug.LogError("nextEdge == null");
                    flag = false;
                    break;
                }

                edgePT = edgeNT;

                lstEdgesC.Add(edgePT);
                lstEdges.Remove(edgePT);

                // The loop is closed when an edge ends where the starting edge began.
                if (edgePT.x2 == edgeLB.x1 && edgePT.y2 == edgeLB.y1)
                {
                    flag = true;
                    break;
                }
            }

            // Edges taken before a failure stay removed from lstEdges, and no mesh is made.
            if (flag)
            {
                GenerateMesh(lstEdgesC, idx == 0);
            }
            return flag;
        }

        void GenerateMesh(List<SLeagueEdge> lstEdges, bool inner)
        {
            int cornerCount = Consts.MeshCornerCount;

            int lstCount = lstEdges.Count;
            if (lstCount == 0)
            {
                Debug.LogError("lstEdges.Count == 0");
                return;
            }

            // Offsets are in grid units. The outer ring sits 0.01 inside the grid line and the
            // inward ring 0.16 inside, on the side given by each edge's right vector, which points
            // into the cells.
            float edgeWidthScale = 0.01f;
            float edgeCornerR_S = 0.16f;
            float edgeCornerR_O = 0.2f;

            var edgeOld = lstEdges[lstCount - 1];

            float edgeCornerR_C;
            // Inward corner radius: with inner true it is 0.84 / 0.99 * 0.2 ≈ 0.170; otherwise it
            // is 0.99 / 0.84 * 0.2 ≈ 0.236.
            if (inner)
            {
                edgeCornerR_C = (1 - edgeCornerR_S) / (1 - edgeWidthScale) * edgeCornerR_O;
            }
            else
            {
                edgeCornerR_C = (1 - edgeWidthScale) / (1 - edgeCornerR_S) * edgeCornerR_O;
            }

            // Each ring gets one corner arc per edge. A square loop of 4 edges with 4 corner
            // points gives 16 outer vertices (indices 0..15) and 16 inward ones (16..31).
            int vectorsCount = lstCount * 2 * cornerCount;
            Vector3[] vectors = new Vector3[vectorsCount];
            int[] triangles = new int[vectorsCount * 3];
            Color32[] colors = new Color32[vectorsCount];

            for (int i = 0, iMax = lstEdges.Count; i < iMax; i++)
            {
                var edge = lstEdges[i];

                // The corner is at the start of edge, between edgeOld (the previous edge, or the
                // last one for i = 0) and edge. The sum of both right vectors moves it diagonally
                // into the area.
                float cxO = edge.x1 + (edgeOld.right.x + edge.right.x) * edgeWidthScale;
                float cyO = edge.y1 + (edgeOld.right.y + edge.right.y) * edgeWidthScale;

                float cxO1 = cxO + (-edgeOld.forward.x + edge.forward.x) * edgeCornerR_O;
                float cyO1 = cyO + (-edgeOld.forward.y + edge.forward.y) * edgeCornerR_O;

                for (int j = 0; j < cornerCount; j ++)
                {
                    float ox = edgeCornerR_O * Consts.GetMeshCornerSin(j);
                    float oy = edgeCornerR_O * Consts.GetMeshCornerCos(j);

                    // The arc runs from the incoming edge to the outgoing one. At j = 0 the point
                    // is cO1 - edge.forward*R = cO - edgeOld.forward*R, and at the last j it is cO
                    // + edge.forward*R, so it runs from R before the corner to R after it.
                    float rx = -edge.forward.x * oy + edgeOld.forward.x * ox;
                    float ry = -edge.forward.y * oy + edgeOld.forward.y * ox;

                    rx += cxO1;
                    ry += cyO1;

                    vectors[i * cornerCount + j] = new Vector3(rx, 0, ry);
                    colors[i * cornerCount + j] = _area.outterColor;
                }

                float cxI = edge.x1 + (edgeOld.right.x + edge.right.x) * edgeCornerR_S;
                float cyI = edge.y1 + (edgeOld.right.y + edge.right.y) * edgeCornerR_S;

                float cxI1 = cxI + (-edgeOld.forward.x + edge.forward.x) * edgeCornerR_C;
                float cyI1 = cyI + (-edgeOld.forward.y + edge.forward.y) * edgeCornerR_C;

                for (int j = 0; j < cornerCount; j++)
                {
                    float ix = edgeCornerR_C * Consts.GetMeshCornerSin(j);
                    float iy = edgeCornerR_C * Consts.GetMeshCornerCos(j);

                    float rx = -edge.forward.x * iy + edgeOld.forward.x * ix;
                    float ry = -edge.forward.y * iy + edgeOld.forward.y * ix;

                    rx += cxI1;
                    ry += cyI1;

                    vectors[i * cornerCount + j + lstCount * cornerCount] = new Vector3(rx, 0, ry);
                    colors[i * cornerCount + j + lstCount * cornerCount] = _area.innerColor;
                }

                edgeOld = edge;
            }

            int trCount = 0;

            // Each step adds two triangles joining outer vertices i and i+1 with inward vertices
            // i-1+half and i+half, wrapping at the ends. In the square example, 16 steps of 6
            // indices fill all 96 slots.
            for (int i = 0, iMax = vectorsCount/2; i < iMax; i++)
            {
                triangles[trCount++] = i;

                int i2 = i - 1;
                if (i2 < 0)
                {
                    i2 += iMax;
                }
                triangles[trCount++] = i2 + iMax;
                triangles[trCount++] = i + iMax;

                triangles[trCount++] = i;
                triangles[trCount++] = i + iMax;

                i2 = i + 1;
                if (i2 >= iMax)
                {
                    i2 -= iMax;
                }
                triangles[trCount++] = i2;
                
            }

            // Vertices are set before triangles, because triangle indices must refer to existing
            // vertices.
            _mf.mesh.vertices = vectors;
            _mf.mesh.triangles = triangles;

            _mf.mesh.colors32 = colors;
        }

        /// <summary>
        /// Both edges must be perpendicular. up is the negated z of the cross product, so a
        /// negative value means a left turn with x to the right and y up: forward (1,0) followed by
        /// (0,1) gives up = -1.
        /// </summary>
        bool IsTurnLeft(SLeagueEdge edge1, SLeagueEdge edge2)
        {
            var f1 = edge1.forward;
            var f2 = edge2.forward;

            int dot = f1.x * f2.x + f1.y * f2.y;
            if (dot != 0)
            {
                edge1.Print();
                edge2.Print();

                Debug.LogErrorFormat("two edge is not vertical");
                return false;
            }

            int x1 = f1.x;
            int y1 = f1.y;

            int x2 = f2.x;
            int y2 = f2.y;

            int up = y1 * x2 - x1 * y2;
            if (up == 0)
            {
                Debug.LogError("up == 0");
            }
            return up < 0;
        }

        /// <summary>
        /// Only upward edges qualify; the lowest y1 wins, then the lowest x1. Returns null, with an
        /// error log, once none are left.
        /// </summary>
        SLeagueEdge FindLeftBottomEdge(List<SLeagueEdge> lstEdges)
        {
            SLeagueEdge edgeLeftBottom = null;
            for (int i = 0, iMax = lstEdges.Count; i < iMax; i++)
            {
                var edge = lstEdges[i];
                if (edge.x2 != edge.x1)
                {
                    continue;
                }
                if (edge.y2 - edge.y1 <= 0)
                {
                    continue;
                }

                if (edgeLeftBottom == null)
                {
                    edgeLeftBottom = edge;
                }
                else
                {
                    if (edge.y1 < edgeLeftBottom.y1)
                    {
                        edgeLeftBottom = edge;
                    }
                    else if (edge.y1 == edgeLeftBottom.y1 && edge.x1 < edgeLeftBottom.x1)
                    {
                        edgeLeftBottom = edge;
                    }
                }
            }

            if (edgeLeftBottom == null)
            {
                Debug.LogError("left_bottom not found");
            }
            return edgeLeftBottom;
        }
    }
}
