/*
 * These tests check JsonNodeRead against one fixed object. Reads of a missing key, or of text that
 * does not convert, give the default passed in. Number text converts to the asked type. The array
 * reads split a string value on the given separator.
 */
using Shell;
using Xunit;

public class JsonNodeReadTests
{
    JsonNodeRead _node = new JsonNodeRead(
        "{\"list\":[{\"i\":1},{\"i\":2}],\"one\":{\"i\":3},\"i\":4,\"big\":5000000000,\"f\":1.5,\"s\":\"8\",\"t\":\"x\"," +
        "\"ints\":\"1,2,3\",\"floats\":\"0.5;2\",\"strs\":\"a|b\"}");

    [Fact]
    public void GetListAndGetNode()
    {
        var list = _node.GetList("list");
        Assert.Equal(2, list.Length);
        Assert.Equal(2, list[1].Int("i", 0));

        // GetList on a key holding an object gives a one-element list, not an empty one.
        var one = _node.GetList("one");
        Assert.Single(one);
        Assert.Equal(3, one[0].Int("i", 0));

        Assert.Empty(_node.GetList("missing"));

        Assert.Equal(3, _node.GetNode("one").Int("i", 0));
    }

    [Fact]
    public void ReadsFallBackToTheirDefaults()
    {
        Assert.Equal(4, _node.Int("i", 0));
        Assert.Equal(8, _node.Int("s", 0));
        Assert.Equal(-1, _node.Int("t", -1));
        // Int of 1.5 falls back to the default rather than truncating, unlike Json.GetInt, which
        // gives 1.
        Assert.Equal(-1, _node.Int("f", -1));
        Assert.Equal(-1, _node.Int("missing", -1));

        // 5000000000 is beyond int range, so it is read through Long.
        Assert.Equal(5000000000L, _node.Long("big", 0));
        Assert.Equal(4L, _node.Long("i", 0));
        Assert.Equal(-1L, _node.Long("missing", -1));

        Assert.Equal(1.5f, _node.Float("f", 0));
        Assert.Equal(4f, _node.Float("i", 0));
        Assert.Equal(8f, _node.Float("s", 0));
        Assert.Equal(-1f, _node.Float("t", -1));

        Assert.Equal("x", _node.Str("t", ""));
        Assert.Equal("4", _node.Str("i", ""));
        Assert.Equal("d", _node.Str("missing", "d"));
    }

    [Fact]
    public void ArraysSplitOnTheSeparator()
    {
        Assert.Equal(new[] { 1, 2, 3 }, _node.IntArray("ints", ","));
        Assert.Equal(new[] { 0.5f, 2f }, _node.FloatArray("floats", ";"));
        Assert.Equal(new[] { "a", "b" }, _node.StrArray("strs", "|"));
        // A missing key gives an empty array, not null.
        Assert.Empty(_node.IntArray("missing", ","));
        Assert.Empty(_node.FloatArray("missing", ","));
        Assert.Empty(_node.StrArray("missing", ","));
    }
}
