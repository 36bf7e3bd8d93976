/*
 * The Umeng JSON object and the message center the levels talk through.
 */
using System.IO;
using System.Collections.Generic;
using Umeng;
using Xunit;

public class CoreTests
{
    [Fact]
    public void Json_ParsesAnObject_ReadsAddsRemoves_AndWritesTextAndBinary()
    {
        var node = JSON.Parse("{\"name\":\"酸奶\",\"count\":3,\"tags\":[1,2]}");
        Assert.IsType<JSONObject>(node);
        Assert.Equal(3, node.Count);
        // Strings print with their quotes, and keys keep the source's order, so index 1 reads
        // count.
        Assert.Equal("\"酸奶\"", node["name"].ToString());
        Assert.Equal("3", node[1].ToString());

        node.Add("ok", JSON.Parse("{\"a\":true}"));
        // Spaces are stripped from both sides, so the check ignores how the writer spaces
        // separators.
        Assert.Equal("{\"name\":\"酸奶\", \"count\":3, \"tags\":[1, 2], \"ok\":{\"a\":true}}".Replace(" ", ""),
            node.ToString().Replace(" ", ""));
        Assert.Equal("3", node.Remove("count").ToString());
        // With count removed, index 1 now names tags, so removal by position follows the current
        // order.
        Assert.Equal("[1,2]", node.Remove(1).ToString().Replace(" ", ""));
        Assert.Equal(2, node.Count);

        var stream = new MemoryStream();
        node.Serialize(new BinaryWriter(stream));
        var reader = new BinaryReader(new MemoryStream(stream.ToArray()));
        // The binary form starts with a tag byte, then the entry count as a 32-bit int, then the
        // first key, name, as a length-prefixed string.
        Assert.Equal((byte)JSONBinaryTag.Object, reader.ReadByte());
        Assert.Equal(2, reader.ReadInt32());
        Assert.Equal("name", reader.ReadString());
    }

    [Fact]
    public void Json_MissingKeyIsLazyAndNotAdded_RemovalsOfAbsentGiveNull()
    {
        var node = JSON.Parse("{\"a\":1}");
        // Uses == rather than Assert.Null, since the missing-key result need only compare equal to
        // null; Count staying 1 shows reading it added no key.
        Assert.True(node["missing"] == null);
        Assert.Equal(1, node.Count);
        Assert.Null(node[5]);
        Assert.Null(node.Remove("missing"));
        Assert.Null(node.Remove(7));
        Assert.Null(node.Remove(JSON.Parse("{}")));
        // Assigning null by index keeps key a and stores a value that prints as null.
        node[0] = null;
        Assert.Equal("null", node["a"].ToString());
        Assert.Same(node["a"], node.Remove(node["a"]));
        Assert.Equal("{}", node.ToString());
    }

    [Fact]
    public void MessageCenter_HandlerRemovingOthersWhileDispatching_SkipsThem()
    {
        var calls = new List<string>();
        MessageCenter.MsgHandler second = e => calls.Add("second");
        MessageCenter.MsgHandler first = null;
        // first unregisters itself and second during the dispatch; the single recorded call shows
        // second is skipped in that same dispatch, and the later message reaches no one.
        first = e =>
        {
            calls.Add("first " + e.Key);
            MessageCenter.RemoveMsgListener("Test", first);
            MessageCenter.RemoveMsgListener("Test", second);
        };
        MessageCenter.AddMsgListener("Test", first);
        MessageCenter.AddMsgListener("Test", second);
        MessageCenter.DispatchMessage("Test", new MessageEntity("k"));
        MessageCenter.DispatchMessage("Test");
        Assert.Equal(new[] { "first k" }, calls);
    }
}
