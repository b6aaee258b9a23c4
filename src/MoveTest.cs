using UnityEngine;
using DG.Tweening;

public class MoveTest : MonoBehaviour {

    [SerializeField]
    Vector3[] path;

    [SerializeField]
    Vector3[] path2;

    private Tweener tween;
    int pathIndex;
    public GameObject otherThing;
    private DOTweenPath dp;

	// Use this for initialization
	void Start () {
       // Loops back and forth forever after a 2 second delay; kept in tween so SetNew can swap its
       // path.
       tween = transform.DOPath(path, 1, PathType.Linear, PathMode.Full3D , 10 , null).SetDelay(2).SetLoops(-1, LoopType.Yoyo);
       transform.DOPath(path, 5, PathType.Linear, PathMode.Sidescroller2D, 10, null);
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.S))
        {
            SetNew();
        }
	}

    [ContextMenu("SetNew")]
    public void SetNew()
    {
        if(pathIndex == 0)
        {
            tween.ChangeStartValue(path2, -1);
            tween.ChangeEndValue(path2, -1); 
            pathIndex = 1;
        }
        else
        {
            tween.ChangeStartValue(path, -1);
            tween.ChangeEndValue(path, -1);
            pathIndex = 0;
        }

        // Rewind then restart so the tween replays from the start of the new path.
        tween.Rewind(true);
        tween.Restart(true, -1);
        
        tween.SetTarget(otherThing);
    }
}
