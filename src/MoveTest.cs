using UnityEngine;
using DG.Tweening;

public class MoveTest : MonoBehaviour {

    [SerializeField]
    Vector3[] path;

    [SerializeField]
    Vector3[] path2;

    private Tweener t;
    int currentI;
    public GameObject otherThing;
    private DOTweenPath dp;

	// Use this for initialization
	void Start () {
       // Loops back and forth forever after a 2 second delay; kept in t so SetNew can swap its
       // path.
       t = transform.DOPath(path, 1, PathType.Linear, PathMode.Full3D , 10 , null).SetDelay(2).SetLoops(-1, LoopType.Yoyo);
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
        if(currentI == 0)
        {
            t.ChangeStartValue(path2, -1);
            t.ChangeEndValue(path2, -1); 
            currentI = 1;
        }
        else
        {
            t.ChangeStartValue(path, -1);
            t.ChangeEndValue(path, -1);
            currentI = 0;
        }

        // Rewind then restart so the tween replays from the start of the new path.
        t.Rewind(true);
        t.Restart(true, -1);
        
        t.SetTarget(otherThing);
    }
}
