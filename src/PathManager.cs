/*
 * Turns each child's DOTweenPath waypoints into a Points entry in Paths, in child order, along
 * with a flipped copy from GameHelper.FlipList. The manager is exposed through the static
 * Instance. In play mode the children are removed after reading, while a context-menu run in the
 * editor keeps them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PathManager : MonoBehaviour
{
	public static PathManager Instance;

	public List<Points> Paths;

	private void Awake()
	{
		Instance = this;
		InitPath();
	}

	[ContextMenu("Init Path")]
	public void InitPath()
	{
		Paths.Clear();
		foreach (Transform trans in transform)
		{
			trans.DOKill();
			List<Vector3> positions = new List<Vector3>();
			positions.AddRange(trans.GetComponent<DOTweenPath>().wps);
			Paths.Add(new Points
			{
				Positions = positions
			});
		}
		if (Application.isPlaying)
		{
			GameHelper.DeleteImmediateAllChilds(transform);
		}
		foreach (Points path in Paths)
		{
			for (int i = 0; i < path.Positions.Count; i++)
			{
				path.FlipXPositions = GameHelper.FlipList(path.Positions);
			}
		}
	}
}
/// <summary>
/// Serializable so both lists show in the inspector and are saved.
/// </summary>
[System.Serializable]
public class Points
{
	public List<Vector3> Positions;

	public List<Vector3> FlipXPositions;
}
