/*
 * Each test gives a fresh SLeagueArea a list of tiles under a fresh parent. Each connected
 * region's outline loop becomes one child of the parent holding its mesh.
 */
using System.Collections.Generic;
using Shell;
using UnityEngine;
using Xunit;

public class SLeagueAreaTests
{
    SLeagueArea _area = new SLeagueArea();
    Transform _parent = new GameObject().transform;

    void Set(params int[] xy)
    {
        var tiles = new List<Vector2>();
        for (int i = 0; i < xy.Length; i += 2)
        {
            tiles.Add(new Vector2(xy[i], xy[i + 1]));
        }
        _area.SetAreaList(tiles, _parent, new Material());
    }

    Mesh MeshOf(int child)
    {
        return _parent.GetChild(child).gameObject.GetComponent<MeshFilter>().mesh;
    }

    [Fact]
    public void RingBuildsAnOuterAndAnInnerLoop()
    {
        _area.Init(1);
        // A 3 by 3 square without its centre tile (1,1) is one ring with a hole, so it has an
        // outer and an inner loop.
        Set(0, 0, 1, 0, 2, 0, 0, 1, 2, 1, 0, 2, 1, 2, 2, 2);

        Assert.Equal(2, _parent.childCount);
        var outter = new Color32(255, 104, 0, 255);
        var inner = new Color32(255, 104, 0, 0);
        for (int c = 0; c < 2; c++)
        {
            var mesh = MeshOf(c);
            // Each loop mesh has 32 vertices and 32 triangles. Its first 16 vertices are opaque
            // and the other 16 have alpha 0.
            Assert.Equal(32, mesh.vertices.Length);
            Assert.Equal(32 * 3, mesh.triangles.Length);
            for (int i = 0; i < 32; i++)
            {
                Assert.Equal(i < 16 ? outter : inner, mesh.colors32[i]);
            }
        }

        // The same set keeps its loops.
        var first = _parent.GetChild(0);
        Set(0, 0, 1, 0, 2, 0, 0, 1, 2, 1, 0, 2, 1, 2, 2, 2);
        // Setting the same tiles again keeps the existing child objects rather than rebuilding
        // them.
        Assert.Same(first, _parent.GetChild(0));
    }

    [Fact]
    public void TilesTouchingAtACornerAreTwoRegions()
    {
        _area.Init(0);
        // (0,0) and (1,1) share only a corner, so they form two separate regions, each with its
        // own loop.
        Set(0, 0, 1, 1);

        Assert.Equal(2, _parent.childCount);
        Assert.Equal(32, MeshOf(0).vertices.Length);
        Assert.Equal(32, MeshOf(1).vertices.Length);
    }

    [Fact]
    public void ShowReplaceAndClear()
    {
        _area.Init(0);
        // (0,0) and (0,1) share an edge and form one region, and (5,5) forms a second region,
        // which gives two children.
        Set(0, 0, 0, 1, 5, 5);
        _area.Show(false);
        Assert.Equal(2, _parent.childCount);
        Assert.False(_parent.GetChild(0).gameObject.activeSelf);
        Assert.False(_parent.GetChild(1).gameObject.activeSelf);

        // A new set with fewer regions removes the extra child and shows the one that remains,
        // even after Show(false).
        Set(3, 3);
        Assert.Equal(1, _parent.childCount);
        Assert.True(_parent.GetChild(0).gameObject.activeSelf);

        _area.Clear();
        Assert.Equal(0, _parent.childCount);
    }

    [Fact]
    public void EmptyListBuildsNothing()
    {
        // With no tiles, no loop is built, even without a call to Init.
        Set();
        Assert.Equal(0, _parent.childCount);
    }
}
