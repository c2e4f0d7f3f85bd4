/*
 * xUnit tests that drive the teaching scene through typed commands ("click", "wait", "key",
 * "pick") sent to Program.Do, then check the GameObjects, UI texts, buttons and animator flags
 * that result. Each test starts from a freshly built scene. It replays a mission's steps in order
 * and checks what changes once enough simulated time has passed. The static helpers read state by
 * object name, and Running reads the step button held by the current mission's pattern handler.
 * Test parallelization is turned off because all tests share one engine and scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)] // one engine, one scene

// The teaching mode through the example's scene and its typed commands.
public class TeachingTests
{
    /// <summary>
    /// xUnit creates a new instance for every fact, so this constructor rebuilds the scene and
    /// plays a short wait before each test's first command.
    /// </summary>
    public TeachingTests()
    {
        Scene.Build(false);
        Play("wait 0.04");
    }

    /// <summary>
    /// Each line goes through Program.Do in turn, and any non-empty reply fails the test at that
    /// line, so later commands never run on a broken state.
    /// </summary>
    internal static void Play(params string[] lines)
    {
        foreach (var line in lines) Assert.Equal("", Program.Do(line));
    }

    /// <summary>
    /// Reads the first Text component on the named object or its children; GameObject.Find returns
    /// null for a missing or inactive object, so the call then throws instead of returning text.
    /// </summary>
    internal static string Text(string name) => GameObject.Find(name).GetComponentInChildren<Text>().text;
    internal static bool Shown(string name) => Engine.Shown(GameObject.Find(name));

    /// <summary>
    /// Buttons are compared by sprite name, not object name: every shown clone of the prefab is
    /// kept, in Engine.Objects order, and mapped to its Image sprite.
    /// </summary>
    internal static string[] Buttons(string prefab) => Engine.Objects
        .Where(go => go.name == prefab + "(Clone)" && Engine.Shown(go)).Select(go => go.GetComponent<Image>().sprite.name).ToArray();

    /// <summary>
    /// Read fresh on every access, so a test that must inspect the same step after a click first
    /// stores it in a local.
    /// </summary>
    private static StepButton Running => MainController.Instance.currentMission.patternHandler.currentStepButton;

    [Fact]
    public void StartShowsOneButtonPerMission()
    {
        Assert.Equal(new[] { "站台火灾", "站台乘客摔倒" }, Buttons("MissionButton"));
        Assert.True(Shown("UIPrefabWindow"));
        Assert.False(Shown("UITestWindow"));
    }

    [Fact]
    public void MissionButtonRunsTheFirstStepButtonThenShowsTheRest()
    {
        // The mission click clears the mission buttons at once, but step buttons only appear after
        // the wait of 5.1 seconds below.
        Play("click 站台火灾");
        Assert.Empty(Buttons("MissionButton"));
        Assert.NotNull(GameObject.FindGameObjectWithTag("PrefabManager"));
        Assert.Equal("站台发现火情，请按步骤处置", Text("TipUI"));
        Assert.Empty(Buttons("StepButton"));
        Play("wait 5.1");
        Assert.Equal(new[] { "报告值班站长", "取灭火器", "扑灭火源" }, Buttons("StepButton"));
        Assert.NotNull(GameObject.Find("BackButton(Clone)"));
        Assert.Equal("1、报告值班站长\n2、取灭火器\n3、扑灭火源\n", Text("ExpertTipUI"));
    }

    [Fact]
    public void StepButtonsRunInOrderThroughTheConfirm()
    {
        // Clicking 取灭火器 before 报告值班站长 opens no OperationTipUI; only the next step in order reaches
        // the confirm panel.
        Play("click 站台火灾", "wait 5.1", "click 取灭火器");
        Assert.Null(GameObject.Find("OperationTipUI"));
        Play("click 报告值班站长");
        Assert.Equal("报告值班站长", Text("OperationText"));
        Play("click ConfirmButton");
        Assert.Null(GameObject.Find("OperationTipUI"));
        Assert.Equal("站台安全员:值班站长，站台发生火情！", Text("DialogUI"));
        Play("click 取灭火器");
        Assert.Null(GameObject.Find("OperationTipUI"));
    }

    [Fact]
    public void BackButtonPutsThePlayerBackAndStopsTheRunningStepButton()
    {
        // These commands finish the first step and start the second, which moves the player off x
        // = 0 before BackButton is pressed.
        Play("click 站台火灾", "wait 5.1", "click 报告值班站长", "click ConfirmButton", "key Return", "key Return", "pick Radio",
            "click 取灭火器", "click ConfirmButton", "wait 1");
        var player = GameObject.FindGameObjectWithTag("Player");
        Assert.NotEqual(0, player.transform.position.x);
        var step = Running;
        Play("click BackButton(Clone)");
        // Back must restore the start position (0, 1, 0), switch navigation off and hand control
        // back to the first-person controller.
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
        Assert.False(step.isStart);
        Assert.False(player.GetComponent<NavMeshAgent>().enabled);
        Assert.True(player.GetComponent<RigidbodyFirstPersonController>().enabled);
        Assert.Null(GameObject.FindGameObjectWithTag("PrefabManager"));
        Assert.Empty(Buttons("StepButton"));
        Assert.Null(GameObject.Find("BackButton(Clone)"));
        Assert.Equal(2, Buttons("MissionButton").Length);
    }

    [Fact]
    public void ExpertTipSwitchShowsAndHidesTheTip()
    {
        Play("click ExpertTipSwitch");
        Assert.True(Shown("ExpertTipUI"));
        Play("click ExpertTipSwitch");
        Assert.False(Shown("ExpertTipUI"));
    }

    [Fact]
    public void FireMissionRunsEveryStepToItsEnd()
    {
        // At 3.1 seconds the tip is already hidden and the alarm clip is playing.
        Play("click 站台火灾", "wait 3.1");
        Assert.False(Shown("TipUI"));
        Assert.True(GameObject.Find("SoundManager(Clone)").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("火警铃", GameObject.Find("SoundManager(Clone)").GetComponent<AudioSource>().clip.name);
        Play("wait 2", "click 报告值班站长", "click ConfirmButton", "key Return");
        Assert.Equal("值班站长:收到，立即组织灭火。", Text("DialogUI"));
        Assert.Null(GameObject.Find("SoundManager(Clone)"));
        Play("key Return", "pick FirstAidKit");
        Assert.True(Running.isStart); // a notice of another name leaves the click step running
        Play("pick Radio");
        Assert.False(Running.isStart);

        // While the player travels, its rigidbody is kinematic and the step stays running; at 2.5
        // seconds it stands at (6, 1, 4) and the step has ended.
        Play("click 取灭火器", "click ConfirmButton", "wait 1");
        var player = GameObject.FindGameObjectWithTag("Player");
        Assert.True(player.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Running.isStart);
        Play("wait 1.5");
        Assert.Equal(new Vector3(6, 1, 4), player.transform.position);
        Assert.False(player.GetComponent<Rigidbody>().isKinematic);
        Assert.False(Running.isStart);

        var flame = GameObject.Find("Flame").GetComponent<ParticleSystem>();
        var light = GameObject.Find("AlarmLight").GetComponent<Animator>();
        Assert.True(light.GetBool("Flash"));
        // Confirming 扑灭火源 stops the flame, removes Fire and clears Flash at once, but the step
        // itself ends only after one more second.
        Play("click 扑灭火源", "click ConfirmButton");
        Assert.False(flame.isPlaying);
        Assert.Null(GameObject.Find("Fire"));
        Assert.False(light.GetBool("Flash"));
        Assert.True(Running.isStart);
        Play("wait 1");
        Assert.False(Running.isStart);
    }

    [Fact]
    public void FallMissionRunsEveryActionToItsEnd()
    {
        Play("click 站台乘客摔倒", "wait 2");
        var passenger = GameObject.Find("Passenger(Clone)");
        Assert.True(passenger.GetComponent<Animator>().GetBool("Walk"));
        Assert.Equal(3, Buttons("StepButton").Length);
        Play("wait 2.1");
        Assert.Null(GameObject.Find("Passenger(Clone)")); // kept past its step, destroyed at its path's end

        // The dialog is still hidden at 1.9 seconds and shows by 2.1, so its delay falls between
        // them.
        Play("click 乘客摔倒", "click ConfirmButton", "wait 1.9");
        Assert.True(GameObject.Find("FallingPassenger(Clone)").GetComponent<Animator>().GetBool("Fall"));
        Assert.False(Shown("DialogUI"));
        Play("wait 0.2");
        Assert.Equal("乘客:哎哟，我摔倒了！", Text("DialogUI"));
        Play("key Return");

        Play("click 站务员到场", "click ConfirmButton", "wait 1");
        var staff = GameObject.Find("Staff");
        Assert.True(staff.GetComponent<Animator>().GetBool("Walk"));
        Play("wait 2");
        // After walking, Staff stops at (0, 0, 8) facing -90 degrees, and the player has been
        // placed at (-2, 1, 5).
        Assert.Equal(new Vector3(0, 0, 8), staff.transform.position);
        Assert.Equal(new Vector3(0, -90, 0), staff.transform.localEulerAngles);
        Assert.False(staff.GetComponent<Animator>().GetBool("Walk"));
        Assert.Equal(new Vector3(-2, 1, 5), GameObject.FindGameObjectWithTag("Player").transform.position);

        Play("click 现场处置", "click ConfirmButton", "wait 1");
        Assert.True(staff.GetComponent<Animator>().GetBool("Bend"));
        Play("wait 1.1");
        Assert.False(staff.GetComponent<Animator>().GetBool("Bend"));
        Assert.Null(GameObject.Find("Barrier"));
        Assert.True(Running.isStart);
        Play("pick FirstAidKit");
        Assert.False(Running.isStart);
    }

    [Fact]
    public void ActionStepWithoutKeepDestroysItsActorWhenItEnds()
    {
        Play("click 站台乘客摔倒");
        // Built directly rather than through a mission. Unity's overloaded == reports the
        // destroyed actor as null after WaitTime 1, which Assert.Null would not detect.
        var step = new ActionStep { ActionType = ActionType.Clone, Name = "Staff", Destroy = true, WaitTime = 1 };
        step.DoStep();
        Assert.NotNull(step.ActorGo);
        Play("wait 1");
        Assert.True(step.ActorGo == null);
    }
}
