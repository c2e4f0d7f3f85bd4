// 移动步骤 - 支持立即传送/NavMesh导航模式
// 根据Navigation属性决定是否使用导航系统移动玩家
using UnityEngine;

public class MoveStep : Step, INotice
{
	private Transform player;
	private UnityEngine.AI.NavMeshAgent nav;
	private Rigidbody body;
	private UnityStandardAssets.Characters.FirstPerson.RigidbodyFirstPersonController controller;
	private Transform target;

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string PositionObjName { get; set; }

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public bool Navigation { get; set; }

	public override void DoStep()
	{
		player = GameObject.FindGameObjectWithTag("Player").transform;
		// The target is searched only under the second child of the scene object named after the
		// current mission, so PositionObjName must lie beneath that child.
		var parent = GameObject.Find(Common.MonoSingleton<MainController>.Instance.currentMission.Name).transform.GetChild(1);
		this.target = Common.TransformHelper.FindChildByName( parent, PositionObjName); // 查找目标位置对象

		// In navigation mode the step does not finish here; it ends when Notice arrives carrying
		// PositionObjName, which snaps the player onto the target and calls FinishStep.
		if (this.Navigation)
		{
			nav = player.GetComponent<UnityEngine.AI.NavMeshAgent>();
			body = player.GetComponent<Rigidbody>();
			controller = player.GetComponent<UnityStandardAssets.Characters.FirstPerson.RigidbodyFirstPersonController>();
			SetEnableNavigation(true);
			nav.SetDestination(this.target.position);
		}
		else
		{
			//移动角色至目标对象位置
			player.position = target.position;
			player.rotation = target.rotation;
			FinishStep();
		}
	}

	/// <summary>
	/// Uses the components fetched in a navigation DoStep, so it must run after one; FinishStep
	/// calls it, handing the player back to the first-person controller.
	/// </summary>
	public override void StopStep()
	{
		if (this.Navigation)
			SetEnableNavigation(false);
	}

	private void SetEnableNavigation(bool bEnable)
	{
		// The body is made kinematic while the agent steers, so physics stops moving it too.
		this.body.isKinematic = bEnable;
		this.nav.enabled = bEnable;
		this.controller.enabled = !bEnable;
	}

	public void Notice(NoticeParam param)
	{
		if (param.Name == this.PositionObjName)
		{
			//移动角色至目标对象位置
			player.position = target.position;
			player.rotation = target.rotation;
			FinishStep();
		}
	}
}
