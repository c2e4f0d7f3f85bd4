// 测试-登录窗口 - 输入姓名、选择角色、创建或加入小组
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UITestWindow : UGUI.Framework.UIWindow
{
	/// <summary>
	/// Every direct child panel, keyed by its GameObject name; DisplayPanelByName and the handlers
	/// look panels up here.
	/// </summary>
	private Dictionary<string, Transform> uiPanelDIC;
	private InputField nameInputField;
	private Dropdown roleDropdown;
	private Dropdown groupDropdown;

	void Start()
	{
		uiPanelDIC = new Dictionary<string, Transform>();

		nameInputField = Common.TransformHelper.FindChildByName(transform, "StudentName").GetComponent<InputField>();
		roleDropdown = Common.TransformHelper.FindChildByName(transform, "RoleDropdown").GetComponent<Dropdown>();
		groupDropdown = Common.TransformHelper.FindChildByName(transform, "GroupDropdown").GetComponent<Dropdown>();

		// All direct children are hidden and registered; two children with the same name would
		// make Add throw.
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			SetVisible(child, false);
			uiPanelDIC.Add(child.name, child);
		}
		DisplayPanelByName("StudentInfoPanel");

		GetUIEventListener("LoginEntryButton").PointerClick += LoginEntryHandler;
		GetUIEventListener("CreateGroupButton").PointerClick += CreateGroupHandler;
		GetUIEventListener("SelectGroupButton").PointerClick += SelectGroupHandler;
		GetUIEventListener("JoinGroupButton").PointerClick += JoinGroupHandler;
		GetUIEventListener("FinishCreateButton").PointerClick += FinishCreateHandler;

		Common.MonoSingleton<Network.ClientUdpService>.Instance.MessageArrived += OnMessageArrived;
	}

	/// <summary>
	/// Only GetGroup replies are handled here; other message types are ignored.
	/// </summary>
	private void OnMessageArrived(object sender, Network.MessageArrivedEventArgs e)
	{
		switch (e.Message.Type)
		{
			case Network.MessageType.GetGroup:
				var getGroupMsg = e.Message as Network.GetGroupMessage;
				// The dropdown is rebuilt inside ExecuteOnMainThread rather than in the handler,
				// since Unity UI objects may only be changed on the main thread; an empty group
				// list leaves no options.
				Common.MonoSingleton<Common.ThreadCrossHelper>.Instance.ExecuteOnMainThread(() =>
				{
					List<Dropdown.OptionData> optionList = new List<Dropdown.OptionData>();
					foreach (var groupName in getGroupMsg.GroupNames)
					{
						optionList.Add(new Dropdown.OptionData() { text = groupName});
					}
					groupDropdown.options = optionList;
				}, 0f);
				break;
		}
	}

	/// <summary>
	/// Hides every registered panel and shows just one; a name missing from uiPanelDIC throws
	/// KeyNotFoundException.
	/// </summary>
	private void DisplayPanelByName(string name)
	{
		foreach (Transform item in uiPanelDIC.Values)
		{
			SetVisible(item, false);
		}
		SetVisible(uiPanelDIC[name], true);
	}

	private void LoginEntryHandler(PointerEventData eventData)
	{
		// The UDP client is set up only when the trainee signs in, so every send below relies on
		// this button having been clicked first.
		Common.MonoSingleton<Network.ClientUdpService>.Instance.Initialize("127.0.0.1", 8899);

		DisplayPanelByName("CreateOrJionGroupPanel");
	}

	private void CreateGroupHandler(PointerEventData eventData)
	{
		// Name and role come from the sign-in fields, with the role read as the text of the
		// selected dropdown option.
		Common.MonoSingleton<Network.ClientUdpService>.Instance.SendMessage(new Network.GroupMessage
		{
			Type = Network.MessageType.CreateGroup,
			Name = nameInputField.text,
			Role = roleDropdown.options[roleDropdown.value].text
		});

		DisplayPanelByName("FinishedPanel");
	}

	private void SelectGroupHandler(PointerEventData eventData)
	{
		// The panel opens before the reply arrives, and OnMessageArrived fills its dropdown when
		// the group list comes back.
		DisplayPanelByName("SelectGroupPanel");

		Common.MonoSingleton<Network.ClientUdpService>.Instance.SendMessage(new Network.Message
		{
			Type = Network.MessageType.GetGroup,
		});
	}

	private void JoinGroupHandler(PointerEventData eventData)
	{
		Common.MonoSingleton<Network.ClientUdpService>.Instance.SendMessage(new Network.JoinGroupMessage
		{
			Type = Network.MessageType.JoinGroup,
			Name = nameInputField.text,
			Role = roleDropdown.options[roleDropdown.value].text,
			GroupName = groupDropdown.options[groupDropdown.value].text
		});
		// Only this panel is hidden, so no panel stays visible after joining; FinishCreateHandler
		// does the same with its panel.
		SetVisible(uiPanelDIC["SelectGroupPanel"], false);
	}

	private void FinishCreateHandler(PointerEventData eventData)
	{
		Common.MonoSingleton<Network.ClientUdpService>.Instance.SendMessage(new Network.GroupMessage
		{
			Type = Network.MessageType.FinishGroup,
			Name = nameInputField.text,
			Role = roleDropdown.options[roleDropdown.value].text
		});

		SetVisible(uiPanelDIC["FinishedPanel"], false);
	}

	public bool CheckRole(Role role)
	{
		// Exact, case-sensitive match between the selected option's text and role.ToString(), so
		// option labels must be spelled the same way.
		return (roleDropdown.options[roleDropdown.value].text == role.ToString());
	}
}
