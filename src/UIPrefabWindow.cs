// 预制件操作提示UI - 倒计时器和结果显示控制
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIPrefabWindow : UGUI.Framework.UIWindow
{
	private int second;
	private Text txtTimer;
	private Text txtMissionName;
	private Transform countdownTimer;

	private Text txtTestResult;
	private Transform testResult;

	void Start()
	{
		countdownTimer = Common.TransformHelper.FindChildByName(transform, "CountdownTimer");
		txtTimer = Common.TransformHelper.FindChildByName(countdownTimer, "TimerText").GetComponent<Text>();
		txtMissionName = Common.TransformHelper.FindChildByName(countdownTimer, "MissionNameText").GetComponent<Text>();

		testResult = Common.TransformHelper.FindChildByName(transform, "TestResult");
		txtTestResult = testResult.GetComponentInChildren<Text>();
		GetUIEventListener("TestResultHidenButton").PointerClick += TestResultHideHandler;
	}

	private void TestResultHideHandler(PointerEventData eventData)
	{
		SetVisible(testResult, false);
	}

	public void StartTimer()
	{
		TestPatternHandler patternHandler = Common.MonoSingleton<MainController>.Instance.currentMission.patternHandler as TestPatternHandler;
		// With a next step button a countdown for that button's task starts; otherwise the final
		// result is shown.
		if (patternHandler.HasNextButton)
		{
			SetVisible(countdownTimer, true);

			// The countdown is titled with the button after iStepButton, and Timer later sends
			// this same name.
			txtMissionName.text = patternHandler.StepButtons[patternHandler.iStepButton + 1].Name;

			second = Common.MonoSingleton<MainController>.Instance.transform.GetComponent<TestModel>().missionMsg.Time;
			// Timer runs at once and then every second until StopTimer cancels it.
			InvokeRepeating("Timer", 0, 1);
		}
		else
		{
			// Prints the result half a second later, without blocking the game.
			StartCoroutine(PrintingTestResultLater(patternHandler));
		}
	}

	private System.Collections.IEnumerator PrintingTestResultLater(TestPatternHandler patternHandler)
	{
		yield return new WaitForSeconds(0.5f);
		PrintingTestResult(patternHandler.GetResultText());
	}

	private void Timer()
	{
		// Shows the time before decrementing: second = 90 displays 01:30, then the value becomes
		// 89.
		txtTimer.text = string.Format("{0:d2}:{1:d2}", second / 60, second % 60); // time format 00：00
		second--;
		// Once the count passes zero, every later tick sends a Next message marked as an error for
		// the titled task, until StopTimer is called.
		if (second < 0)
		{
			Common.MonoSingleton<Network.ClientUdpService>.Instance.SendMessage(new Network.NextMessage
			{
				Type = Network.MessageType.Next,
				Name = txtMissionName.text,
				IsError = true,
				IsDown = true
			});
		}
	}

	/// <summary> 停止计时器 </summary>
	public void StopTimer()
	{
		SetVisible(countdownTimer, false);
		CancelInvoke("Timer");
	}

	/// <summary> 打印最终测试结果 </summary>
	public void PrintingTestResult(string result)
	{
		txtTestResult.text = result;
		SetVisible(testResult, true);
	}
}
