/*
 * Shows one drone child at a time and forwards start and stop calls to it; callers set the static
 * CurDroneIndex, which is read here and by DroneAttack.OnEnable.
 */
using UnityEngine;

public class DroneController : MonoBehaviour
{
	public static int CurDroneIndex;

	public DroneAttack CurDrone;

	private void Awake()
	{
		HideAllDrones();
	}

	public void StartAttack()
	{
		CurDrone.StartAttack();
	}

	public void StopAttack()
	{
		CurDrone.StopAttack();
	}

	public void ChangeDrone(int droneIndex)
	{
		// An index of -1 or -2 hides every drone and leaves CurDrone unchanged.
		if (CurDroneIndex == -1 || CurDroneIndex == -2)
		{
			HideAllDrones();
			return;
		}
		if (CurDrone != null)
		{
			CurDrone.StopAttack();
			CurDrone.gameObject.SetActive(value: false);
		}
		CurDrone = base.transform.GetChild(droneIndex).GetComponent<DroneAttack>();
		// Activating before StartAttack loads the stats in OnEnable and lets Drone5Attack start
		// its coroutine.
		CurDrone.gameObject.SetActive(value: true);
		if (GameController.Instance.IsStarting)
		{
			CurDrone.StartAttack();
		}
	}

	private void HideAllDrones()
	{
		foreach (Transform item in base.transform)
		{
			item.gameObject.SetActive(value: false);
		}
	}
}
