// 电机默认旋转效果
using DG.Tweening;
using UnityEngine;

public class RotationHelper : MonoBehaviour {
	
	public float duration;
	public int rotation;
	void Start () {
		// Adds rotation degrees about local X every duration seconds, at constant speed and
		// forever; 360 and 2 give one turn every two seconds.
		transform.DORotate(new Vector3(rotation, 0.0f, 0.0f), duration, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
	}
}
