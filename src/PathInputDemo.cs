// 人物路径跟随演示
using DG.Tweening;
using UnityEngine;

public class PathInputDemo : MonoBehaviour 
{
	public float speedMultiplier = 10.0f;
	public float progress;
	
	SWS.splineMove move;
	Animator animator;

	void Start () 
	{
		animator = this.GetComponent<Animator>();
		move = this.GetComponent<SWS.splineMove>();
		move.StartMove();	
		move.Pause(0);	//pause game object and it's dotween
		progress = 0.0f;
	}

	void Update()
	{
		//scale the change speed and path degree
		float tweenSpeed = Time.deltaTime * 10.0f * (speedMultiplier / 100.0f);
		float tweenDuration = move.tween.Duration(true);

		if (Input.GetKey(KeyCode.RightArrow))
        {
			progress += tweenSpeed;
			// Progress is clamped to the full duration including loops, and the tween is scrubbed
			// by setting fullPosition directly instead of being played.
			progress = Mathf.Clamp(progress, 0.0f, tweenDuration);

			move.tween.fullPosition = progress;
		}

		if (Input.GetKey(KeyCode.LeftArrow))
		{
			progress -= tweenSpeed;
			progress = Mathf.Clamp(progress, 0.0f, tweenDuration);
			move.tween.fullPosition = progress;
			
		}

		// The walk animation plays only while a key is held and progress lies strictly between the
		// ends, so it stops at either end.
		if ((Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow)) && (progress != 0.0f && progress != tweenDuration))
			animator.SetFloat("Speed", move.speed);
		else
			animator.SetFloat("Speed", 0.0f);
	}
	
    void LateUpdate()
    {
        //spin 180 degree if pressing left
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            // Runs in LateUpdate, so the half turn is added after this frame's Update calls.
            Vector3 rotation = transform.localEulerAngles;
            rotation.y += 180;
            transform.localEulerAngles = rotation;
        }
    }
}
