// 提示步骤 - 显示提示文本窗口
using UnityEngine;
using UnityEngine.UI;

public class TipStep : Step
{
	private GameObject tipUI;

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string TipContent { get; set; }

	public override void DoStep()
	{
		tipUI = GameObject.Find("TipUI");

		GameObject.FindObjectOfType<UIMissionWindow>().SetVisible(tipUI.transform, true);

		// The hint text goes into the first child of TipUI, which must carry a Text component.
		tipUI.transform.GetChild(0).GetComponent<Text>().text = TipContent;

		// After three seconds FinishStep runs, and its StopStep hides TipUI again.
		Common.MonoSingleton<MainController>.Instance.StartCoroutine(WaitForSeconds(3.0f));
	}

	public override void StopStep()
	{
		GameObject.FindObjectOfType<UIMissionWindow>().SetVisible(tipUI.transform, false);
	}
}
