// 等待步骤 - 等待指定时间后完成

public class WaitStep : Step
{
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public float WaitTime { get; set; }

	public override void DoStep()
	{
		// Step cannot run coroutines itself, so the wait is hosted on MainController, and StopStep
		// has nothing to undo.
		Common.MonoSingleton<MainController>.Instance.StartCoroutine(WaitForSeconds(this.WaitTime));
	}

	public override void StopStep()
	{
	}
}
