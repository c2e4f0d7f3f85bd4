// 教学主窗口UI - 提示按钮点击事件绑定
using UnityEngine;
using UnityEngine.EventSystems;

public class UIMissionWindow : UGUI.Framework.UIWindow
{
	private Transform tipUI;

	void Start()
	{
		tipUI = Common.TransformHelper.FindChildByName(transform, "ExpertTipUI");
		GetUIEventListener("ExpertTipSwitch").PointerClick += ExpertTipSwitchHandler;
	}

	private void ExpertTipSwitchHandler(PointerEventData eventData)
	{
		// Any alpha above zero counts as shown, so a half-faded panel is hidden on click and a
		// fully transparent one is shown.
		bool isShow = tipUI.GetComponent<CanvasGroup>().alpha > 0 ? false : true;
		SetVisible(tipUI, isShow);
	}
}
