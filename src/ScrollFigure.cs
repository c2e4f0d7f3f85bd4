// 背景图滚动动画 - Update中修改UV实现
using UnityEngine;
using UnityEngine.UI;

public class ScrollFigure : MonoBehaviour
{
	public float speed = 0.1f;
	private RawImage _scrollFigure;

	void Start()
	{
		_scrollFigure = transform.GetChild(0).GetComponent<RawImage>();
	}

	void Update()
	{
		// Moves the image's UV window sideways each frame; at speed 0.1 it shifts one full texture
		// width every 10 seconds, at any frame rate.
		float newOffset = speed * Time.deltaTime;
		var newValue = _scrollFigure.uvRect;
		newValue.x += newOffset;
		_scrollFigure.uvRect = newValue;
	}
}
