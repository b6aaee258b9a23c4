/*
 * Delays a drone bullet's movement. On each enable the sprite fades in over one second, and the
 * bullet stays still, with no bounds checks, until _delayTime has passed.
 */
using DG.Tweening;
using UnityEngine;

public class DroneBulletMoveDirectWithDelay : DroneBulletMoveDirect
{
	[SerializeField]
	private float _delayTime;

	[SerializeField]
	private SpriteRenderer _render;

	private bool _isMoving;

	private float _startTime;

	private void OnEnable()
	{
		_isMoving = false;
		_render.DOKill();
		_render.color = GameDefine.WhileTranparent;
		_render.DOFade(1f, 1f).SetEase(Ease.Linear);
		_startTime = Time.time;
	}

	public override void Update()
	{
		if (_isMoving)
		{
			base.Update();
		}
		else if (Time.time - _startTime >= _delayTime)
		{
			// Movement starts on the following frame.
			_isMoving = true;
		}
	}
}
