/*
 * Offsets the drone anchor with player movement: each delta from PlayerMovement.DroneMovement is
 * doubled and added, and the local offset is clamped to _distance.
 */
using UnityEngine;
public class DronePositionMovement : MonoBehaviour
{
	[SerializeField]
	private Transform _trans;

	[SerializeField]
	private Transform _player;

	[SerializeField]
	private float _distance = 1.28f;

	[SerializeField]
	private float _speed = 50f;

	private void Start()
	{
		_trans = transform;
		_player = PlayerController.Instance.transform;
		PlayerController.Instance.GetComponent<PlayerMovement>().DroneMovement += MoveFollowTarget;
	}

	public void MoveFollowTarget(Vector3 delta)
	{
		Vector3 position = _trans.localPosition + delta * 2f;
		if (position.magnitude > _distance)
		{
			// Example: offset (1,0,0) plus delta (0.2,0,0) gives (1.4,0,0), which is clamped to
			// (1.28,0,0).
			position = position.normalized * _distance;
		}
		_trans.localPosition = position;
	}
}
