/*
 * Eases the drone toward the player's DronePosition each frame; Lerp clamps its factor, so any
 * deltaTime times _speed above 1 snaps the drone straight there.
 */
using UnityEngine;
public class DroneMovement : MonoBehaviour
{
	[SerializeField]
	private PlayerController _playerController;

	private Transform _transform;

	[SerializeField]
	private float _speed = 50f;

	private void Awake()
	{
		_transform = transform;
	}

	private void Update()
	{
		_transform.position = Vector3.Lerp(_transform.position, _playerController.DronePosition.position, Time.deltaTime * _speed);
	}
}
