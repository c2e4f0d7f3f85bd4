/*
 * A static constructor starts the server once for the whole class, with mission 站台火灾 and 3 s a
 * step. Each test then builds the exam scene, and its own UdpClient sends and receives the Network
 * messages a second group member would. Until pumps engine frames while replies cross the network.
 * The first test has the scene join a group the socket created. The second has the scene create a
 * group the socket joins, then follows the mission through a wrong step, a dialog, a radio pick
 * and a timeout to the result panel.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Network;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TeachingTests;

// The example's scene in exam mode talks over loopback to the server stand-in; the test
// plays the other member of the group with a plain UDP socket.
public class ExamTests
{
    static ExamTests()
    {
        // The server and its groups outlive each test, so the two tests use different group names;
        // the 300 ms sleep gives it time to bind the port before the first send.
        new Thread(() => ExamServer.Main(new[] { "站台火灾", "3" })) { IsBackground = true }.Start();
        Thread.Sleep(300);
    }

    public ExamTests()
    {
        Scene.Build(true);
        Play("wait 0.04");
    }

    /// <summary>
    /// Each test instance gets a new socket and so a new address, which the server treats as a
    /// separate member; the 3 s timeout makes Receive throw rather than hang when nothing arrives.
    /// </summary>
    private readonly UdpClient other = new UdpClient("127.0.0.1", 8899) { Client = { ReceiveTimeout = 3000 } };

    private void Send(Message message)
    {
        var bytes = message.ObjectToBytes();
        other.Send(bytes, bytes.Length);
    }

    private T Receive<T>() where T : Message
    {
        var remote = new IPEndPoint(IPAddress.Any, 0);
        // Assert.IsType demands exactly T, not a subclass.
        return Assert.IsType<T>(Message.ByteToObject(other.Receive(ref remote)));
    }

    // Frames until what the network brings has arrived.
    private static void Until(Func<bool> done)
    {
        // At most 100 rounds of a 10 ms sleep and one frame, about a second, before the final
        // assert fails.
        for (var i = 0; i < 100 && !done(); i++)
        {
            Thread.Sleep(10);
            Engine.Frame();
        }
        Assert.True(done());
    }

    [Fact]
    public void TraineeSignsInListsTheGroupsAndJoinsOne()
    {
        Send(new GroupMessage { Type = MessageType.CreateGroup, Name = "王五", Role = "值班站长" });
        Play("type StudentName 赵六", "choose RoleDropdown 3", "click LoginEntryButton");
        // Dropdown choice 3 gives 站务员, so CheckRole holds for it and not for 乘客.
        Assert.True(UnityEngine.Object.FindObjectOfType<UITestWindow>().CheckRole(Role.站务员));
        Assert.False(UnityEngine.Object.FindObjectOfType<UITestWindow>().CheckRole(Role.乘客));
        Assert.True(Shown("CreateOrJionGroupPanel"));
        Play("click SelectGroupButton");
        var groups = GameObject.Find("GroupDropdown").GetComponent<Dropdown>();
        // The dropdown fills only when the GetGroup reply arrives, and groups left by the other
        // test may come first, so the index of 王五 is looked up.
        Until(() => groups.options.Any(o => o.text == "王五"));
        Play($"choose GroupDropdown {groups.options.FindIndex(o => o.text == "王五")}", "click JoinGroupButton");
        Assert.False(Shown("SelectGroupPanel"));
        // FinishGroup from the socket, the group's creator, makes the server send each member a
        // Mission with its own role: 值班站长 to the socket, 站务员 to the scene.
        Send(new GroupMessage { Type = MessageType.FinishGroup, Name = "王五", Role = "值班站长" });
        Assert.Equal("值班站长", Receive<MissionMessage>().Role);
        Until(() => MainController.Instance.currentMission?.patternHandler != null);
        Assert.Equal("站台火灾", MainController.Instance.currentMission.Name);
        Assert.Equal("站务员", MainController.Instance.GetComponent<TestModel>().missionMsg.Role);
    }

    [Fact]
    public void ExamRunsTheMissionForTheWholeGroup()
    {
        Play("type StudentName 张三", "choose RoleDropdown 2", "click LoginEntryButton", "click CreateGroupButton");
        Assert.True(Shown("FinishedPanel"));
        Send(new JoinGroupMessage { Type = MessageType.JoinGroup, Name = "李四", Role = "站务员", GroupName = "张三" });
        Play("click FinishCreateButton");
        // Time carries the 3 seconds per step the server was started with.
        Assert.Equal(3, Receive<MissionMessage>().Time);
        Until(() => MainController.Instance.currentMission?.patternHandler != null);
        Play("wait 5.1");
        Assert.Equal(3, Buttons("StepButton").Length);
        Assert.Equal("00:03", Text("TimerText"));
        Assert.Equal("报告值班站长", Text("MissionNameText"));

        Play("click 取灭火器"); // out of order: an error for the expected one, which then runs
        var next = Receive<NextMessage>();
        // The wrong click produces a Next for the expected step with IsError set.
        Assert.Equal(("报告值班站长", true, false), (next.Name, next.IsError, next.IsDown));
        Until(() => Shown("DialogUI"));
        Assert.False(Shown("CountdownTimer"));

        // Return is relayed to the socket as a Notice, and the dialog closes only once the socket
        // sends its own Return Notice back.
        Play("key Return");
        Assert.Equal("Return", Receive<NoticeMessage>().KeyCode);
        Send(new NoticeMessage { Type = MessageType.Notice, Name = "未命名", KeyCode = "Return" });
        Until(() => !Shown("DialogUI"));
        Play("pick Radio");
        Assert.Equal("Radio", Receive<NoticeMessage>().Name);
        Assert.Equal("取灭火器", Text("MissionNameText"));

        Play("click 取灭火器");
        // The correct click yields a Next without an error, after which the player moves to
        // positive x.
        Assert.False(Receive<NextMessage>().IsError);
        Until(() => GameObject.FindGameObjectWithTag("Player").transform.position.x > 0);
        Play("wait 2.5");
        Assert.Equal("扑灭火源", Text("MissionNameText"));

        Play("wait 3.5"); // the countdown passes zero
        next = Receive<NextMessage>();
        // The timeout reports the step with both IsError and IsDown set.
        Assert.Equal(("扑灭火源", true, true), (next.Name, next.IsError, next.IsDown));
        Until(() => Shown("TestResult"));
        // Each step's value matches the IsError flag of its Next: true, false, true.
        Assert.Equal("1、报告值班站长---True\n2、取灭火器---False\n3、扑灭火源---True\n", Text("ResultText"));
        Play("click TestResultHidenButton");
        Assert.False(Shown("TestResult"));
    }
}
