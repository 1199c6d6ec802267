/*
 * These tests cover Json parsing, typed getters with defaults, setters and Dump.
 */
using Shell;
using Xunit;

public class JsonTests
{
    [Fact]
    public void InitSkipsTextBeforeTheObjectAndGettersFallBack()
    {
        var json = new Json();
        // Init skips text before the first '{', so a reply with a leading prefix still parses.
        Assert.True(json.Init("<html>{\"n\":3,\"s\":\"12\",\"f\":1.5,\"t\":\"x\"}"));

        Assert.Equal(3, json.GetInt("n"));
        Assert.Equal(12, json.GetInt("s"));
        // GetInt truncates 1.5 to 1.
        Assert.Equal(1, json.GetInt("f"));
        Assert.Equal(5, json.GetInt("t", 5));
        Assert.Equal(7, json.GetInt("missing", 7));

        Assert.Equal("3", json.GetStr("n"));
        Assert.Equal("12", json.GetStr("s"));
        Assert.Equal("d", json.GetStr("missing", "d"));

        Assert.Equal(1.5f, json.GetFloat("f"));
        Assert.Equal(12f, json.GetFloat("s"));
        Assert.Equal(2.5f, json.GetFloat("missing", 2.5f));
    }

    [Fact]
    public void SetThenDump()
    {
        var json = new Json();
        json.SetStr("s", "x");
        json.SetInt("i", 3);
        json.SetFloat("f", 0.5f);

        // Dump keeps the insertion order of the setters and writes no spaces.
        Assert.Equal("{\"s\":\"x\",\"i\":3,\"f\":0.5}", json.Dump());
    }

    [Fact]
    public void InitOfTextThatIsNotJsonFails()
    {
        Assert.False(new Json().Init("Not Found"));
    }
}
