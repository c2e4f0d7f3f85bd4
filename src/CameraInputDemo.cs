// 摄像机路径跟随演示
using DG.Tweening;
using UnityEngine;

public class CameraInputDemo : MonoBehaviour
{
	public string infoText = "Welcome to this customized input example";

	SWS.splineMove myMove;

	void Start()
	{
		myMove = this.gameObject.GetComponent<SWS.splineMove>();
		// Starting and then pausing at once builds the tween but holds the object at the path
		// start until Up arrow resumes it.
		myMove.StartMove();
		myMove.Pause(0f);
	}

	void Update()
	{
		if (myMove.tween == null || myMove.tween.IsPlaying()) return;

		if (Input.GetKeyDown(KeyCode.UpArrow))
			myMove.Resume();
	}

	void OnGUI()
	{
		// The info box shows only while movement is stopped, 150 by 100 pixels at the right edge
		// from mid-height down.
		if (myMove.tween != null && myMove.tween.IsPlaying()) return;

		//UI box
		GUI.Box(new Rect(Screen.width - 150, Screen.height / 2, 150, 100), "");
		GUI.Label(new Rect(Screen.width - 130, Screen.height / 2 + 10, 110, 90), infoText);
	}

	public void ShowInformation(string text)
	{
		infoText = text;
	}
}
