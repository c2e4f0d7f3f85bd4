/*
 * Round-trips each message type through ObjectToBytes and its decoder and checks that every field
 * comes back. GroupMessage and JoinGroupMessage are decoded with their own ByteToObject. The
 * second test cuts bytes off an encoding and expects a short string rather than an exception.
 */
using System.Linq;
using Network;
using Xunit;

// Every message encodes and decodes; Message.ByteToObject dispatches on the type.
public class NetworkTests
{
    private static Message RoundTrip(Message message) => Message.ByteToObject(message.ObjectToBytes());

    [Fact]
    public void EveryMessageRoundTrips()
    {
        var mission = Assert.IsType<MissionMessage>(RoundTrip(new MissionMessage { Type = MessageType.Mission, Name = "站台火灾", Time = 30, Role = "站务员" }));
        Assert.Equal(("站台火灾", 30, "站务员"), (mission.Name, mission.Time, mission.Role));
        var groups = Assert.IsType<GetGroupMessage>(RoundTrip(new GetGroupMessage { Type = MessageType.GetGroup, GroupNames = { "张三", "李四" } }));
        Assert.Equal(new[] { "张三", "李四" }, groups.GroupNames);
        // IsDown is left unset and comes back false.
        var next = Assert.IsType<NextMessage>(RoundTrip(new NextMessage { Type = MessageType.Next, Name = "取灭火器", IsError = true }));
        Assert.Equal(("取灭火器", true, false), (next.Name, next.IsError, next.IsDown));
        var notice = Assert.IsType<NoticeMessage>(RoundTrip(new NoticeMessage { Type = MessageType.Notice, Name = "Radio", KeyCode = "None" }));
        Assert.Equal(("Radio", "None"), (notice.Name, notice.KeyCode));
        // OffLine decodes as a plain Message with only its type.
        Assert.Equal(MessageType.OffLine, Assert.IsType<Message>(RoundTrip(new Message { Type = MessageType.OffLine })).Type);

        var group = GroupMessage.ByteToObject(new GroupMessage { Type = MessageType.CreateGroup, Name = "张三", Role = "乘客" }.ObjectToBytes());
        Assert.Equal((MessageType.CreateGroup, "张三", "乘客"), (group.Type, group.Name, group.Role));
        var join = JoinGroupMessage.ByteToObject(new JoinGroupMessage { Type = MessageType.JoinGroup, Name = "李四", Role = "站务员", GroupName = "张三" }.ObjectToBytes());
        Assert.Equal((MessageType.JoinGroup, "李四", "站务员", "张三"), (join.Type, join.Name, join.Role, join.GroupName));
    }

    [Fact]
    public void ATruncatedStringReadsWhatIsThere()
    {
        var bytes = new NoticeMessage { Type = MessageType.Notice, Name = "Radio", KeyCode = "Return" }.ObjectToBytes();
        // KeyCode is the last field, so dropping two bytes leaves Retu: the decoder returns what
        // the stream still holds.
        Assert.Equal("Retu", NoticeMessage.ByteToObject(bytes.SkipLast(2).ToArray()).KeyCode);
    }
}
