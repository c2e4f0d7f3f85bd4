// 实验步骤抽象类 - 定义步骤执行流程
using System.Collections;
using UnityEngine;

public abstract class Step
{
	[System.Xml.Serialization.XmlIgnoreAttribute() ]
	public UnityEngine.Events.UnityAction FinishedAction; // 完成回调

	public abstract void DoStep();   //执行步骤

	public abstract void StopStep(); //停止步骤

	public virtual void FinishStep() //完成步骤
	{
		// Cleanup through StopStep runs before the FinishedAction listener reacts.
		StopStep();
		FinishedAction?.Invoke(); //回调
	}

	/// <summary>
	/// Step is not a MonoBehaviour, so this coroutine must be started on one, as subclasses do with
	/// MainController.
	/// </summary>
	public IEnumerator WaitForSeconds(float timeLength)
	{
		yield return new UnityEngine.WaitForSeconds(timeLength);
		FinishStep();
	}
}
