// 操作步骤 - 销毁预制件、取消动画/粒子特效
using UnityEngine;

public class OperationStep : Step, INotice
{
	private GameObject actorGo;

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string Name { get; set; }

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public OperationType OperationType { get; set; }

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string Condition { get; set; }

	public override void DoStep()
	{
		var parent= GameObject.FindGameObjectWithTag("PrefabManager").transform;
		// Looks under the PrefabManager-tagged object first, then anywhere through
		// GameObject.Find, and gives null if neither finds Name.
		actorGo = FindActorGo(parent, Name);

		switch (OperationType) //操作类别
		{
			// Nothing is removed here: FinishStep calls StopStep, and StopStep destroys actorGo.
			case OperationType.Destroy: //销毁预制件
				FinishStep();
				break;
			case OperationType.EffectCancel: //粒子播放取消
				if (actorGo.GetComponent<ParticleSystem>() != null)
					actorGo.GetComponent<ParticleSystem>().Stop();
				else
				{
					// Used only when the object has no ParticleSystem itself, and every direct
					// child is then expected to have one.
					for (int i = 0; i < actorGo.transform.childCount; i++)
					{
						actorGo.transform.GetChild(i).GetComponent<ParticleSystem>().Stop();
					}
				}
				FinishStep();
				break;
			case OperationType.AnimationCancel: //动画取消
				actorGo.GetComponent<Animator>().SetBool(Condition, false);
				FinishStep();
				break;
			// Click does not finish by itself; it waits for a Notice whose Name matches.
			case OperationType.Click:
				break;
		}
	}

	private GameObject FindActorGo(Transform parent, string name)
	{
		Transform child = Common.TransformHelper.FindChildByName(parent, name);
		if (child != null)
			return child.gameObject;

		return GameObject.Find(name);
	}

	public override void StopStep()
	{
		switch (OperationType)
		{
			case OperationType.Destroy:
			// EffectCancel also removes the object once its particles are stopped, while
			// AnimationCancel and Click leave it in place.
			case OperationType.EffectCancel:
				GameObject.Destroy(actorGo);
				break;
		}
	}

	public void Notice(NoticeParam param)
	{
		if (param.Name == Name)
			FinishStep();
	}
}
