/*
 * Each test builds the scene with Scene.Build(false), where the exam tests pass true, and drives
 * it with the TeachingTests Play commands. It then checks camera and walker positions, animator
 * values, on-screen labels, a rotation and an image offset. The window-button test instead runs
 * the example as a separate dotnet process, feeding it commands on standard input and reading its
 * log from standard output.
 */
using System;
using System.Diagnostics;
using System.IO;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TeachingTests;

// The demo behaviours and the window buttons in the example's scene.
public class DemoTests
{
    public DemoTests()
    {
        // xUnit creates a new instance for every Fact, so each test starts from a freshly built
        // scene that has already run for 0.04 s.
        Scene.Build(false);
        Play("wait 0.04");
    }

    [Fact]
    public void DemoCameraWaitsAtItsPathStartUntilUpArrow()
    {
        var demoCamera = GameObject.Find("DemoCamera").transform;
        Play("wait 1");
        // With no key pressed, the camera still sits at its path start at z -10 after a second,
        // and the welcome label is shown.
        Assert.Equal(-10, demoCamera.position.z);
        Assert.Contains("Welcome to this customized input example", Engine.Labels);
        Play("key UpArrow", "wait 1");
        // One second after UpArrow it has moved 5 units to z -5, to one decimal place, and every
        // label is gone.
        Assert.Equal(-5, demoCamera.position.z, 1);
        Assert.Empty(Engine.Labels);
    }

    [Fact]
    public void WalkerGoesForwardAndBackWithTheArrows()
    {
        var walker = GameObject.Find("Walker");
        var animator = walker.GetComponent<Animator>();
        Play("hold RightArrow 1");
        // One second of RightArrow brings the walker to z 2; while it moves, the Speed parameter
        // equals the splineMove speed, and 0.1 s after release it is 0.
        Assert.Equal(2, walker.transform.position.z, 1);
        Assert.Equal(walker.GetComponent<splineMove>().speed, animator.GetFloat("Speed"));
        Play("wait 0.1");
        Assert.Equal(0, animator.GetFloat("Speed"));
        Play("hold LeftArrow 0.5");
        // Half a second of LeftArrow takes it back from 2 to 1 and turns it to face 180 degrees.
        Assert.Equal(1, walker.transform.position.z, 1);
        Assert.Equal(180, walker.transform.localEulerAngles.y);
    }

    [Fact]
    public void MotorTurnsWithoutEnd()
    {
        Play("wait 4");
        // After 4 s the x angle must lie between 715 and 725 degrees, which is 180 degrees a
        // second.
        Assert.InRange(GameObject.Find("Motor").transform.localEulerAngles.x, 4 * 180 - 5, 4 * 180 + 5);
    }

    [Fact]
    public void BackgroundScrolls()
    {
        Play("wait 1");
        // By now 1.04 s have run since the scene was built, including the constructor's wait.
        Assert.Equal(0.104, GameObject.Find("Figure").GetComponent<RawImage>().uvRect.x, 3);
    }

    [Fact]
    public void WindowButtonsMinimiseMaximiseRestoreAndClose()
    {
        Assert.NotEqual(IntPtr.Zero, ScreenAdapter.GetProcessWnd());
        var start = new ProcessStartInfo("dotnet", "Example.dll") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.WorkingDirectory = AppContext.BaseDirectory;
        using var example = Process.Start(start);
        // Closing stdin ends the script, so ReadToEnd returns once the process exits. The output
        // must end with the three window lines, so nothing is printed after the restore.
        example.StandardInput.Write("click MinimizeButton\nclick AdjustSizeButton\nclick AdjustSizeButton\nclick CloseButton\nshow\n");
        example.StandardInput.Close();
        var output = example.StandardOutput.ReadToEnd();
        Assert.True(example.WaitForExit(10000));
        Assert.EndsWith("window minimised\nwindow maximised\nwindow restored\n", output);
    }
}
