/*
 * Turns pointer drags into ship movement. A press that is not over UI records the pointer and
 * either starts the game or resumes after a revive. While the pointer is held, the ship moves
 * toward a target clamped to ±RangeMoveX by ±RangeMoveY. GameConfig.MoveMode 0 follows the pointer
 * directly; mode 1 adds scaled pointer deltas. Each frame's displacement is reported through
 * DroneMovement. Screen points become world points by a ray cast onto the z = 0 plane.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour
{
    [HideInInspector] public Transform Trans;

    public float MoveSpeed = 10f;
    public float MaxMoveSpeed = 50f;
    public float RangeMoveX = 3f;
    public float RangeMoveY = 5f;

    private Vector3 _targetPosition;

    private Camera _cam;
    private Ray _ray;
    private Plane _xy;
    private float _distance;

    private Vector3 _offset;
    private bool _isUpdate;

    [SerializeField] private float _screenDpi;
    public System.Action<Vector3> DroneMovement;
    private bool _isDown;
    private Vector3 _oldMousePosition;
    /// <summary>
    /// A pointer id of -1 checks the mouse; on mobile, 0 checks the first touch.
    /// </summary>
    private int _touchIndex = -1;

    private void Awake()
    {
        Trans = transform;
        _cam = Camera.main;
        _xy = new Plane(Vector3.forward, new Vector3(0, 0, 0));
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            _touchIndex = 0;
        }

        _screenDpi = Screen.width / 720f;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject(_touchIndex))
        {
            _offset = GetMousePosition() - Trans.position;
            _oldMousePosition = GetMousePosition();
            _isDown = true;
            if (GameConfig.MoveMode == 1)
            {
                // In relative mode the deltas build from the ship's current position.
                _targetPosition = Trans.position;
            }

            // The first press starts spawning and the level, and kills the MoveAppear tween so
            // dragging takes over.
            if (!GameController.Instance.IsStarting)
            {
                GameController.Instance.StartSpawnEnemy();
                LevelManager.Instance.StartGame();

                DOTween.Kill(PlayerController.Instance.transform);
            }
            else if (GameController.Instance.IsRevive)
            {
                GameController.Instance.IsRevive = false;
                PlayerController.Instance.StartAttack();
                DOTween.Kill(PlayerController.Instance.transform);
                PlayerController.Instance.SetPlayerStartGame();
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            _isDown = false;
        }

        if (Input.GetMouseButton(0) && _isDown)
        {
            // MoveSpeed is overwritten every frame, held or not, so a value from
            // OnMoveSpeedChanged lasts one frame.
            MoveSpeed = MaxMoveSpeed;
            if (GameConfig.MoveMode == 0)
            {
                _targetPosition = GetMousePosition() + Vector3.up;
            }
            else
            {
                // For example, a pointer moving 0.1 in x with speed 50 shifts the target by 5,
                // which is then clamped to RangeMoveX (3 by default).
                _targetPosition += (GetMousePosition() - _oldMousePosition) * MoveSpeed;
            }

            // _isUpdate records whether any axis was clamped this frame.
            _isUpdate = false;
            if (_targetPosition.x > RangeMoveX)
            {
                _targetPosition.x = RangeMoveX;
                _isUpdate = true;
            }

            if (_targetPosition.x < -RangeMoveX)
            {
                _targetPosition.x = -RangeMoveX;
                _isUpdate = true;
            }

            if (_targetPosition.y > RangeMoveY)
            {
                _targetPosition.y = RangeMoveY;
                _isUpdate = true;
            }

            if (_targetPosition.y < -RangeMoveY)
            {
                _targetPosition.y = -RangeMoveY;
                _isUpdate = true;
            }

            var oldPos = Trans.position;
            // The ship moves at most 100 units per second; the Vector2 result sets z to 0.
            Trans.position = Vector2.MoveTowards(Trans.position, _targetPosition, 100 * Time.deltaTime);
            // oldPos now holds the old position minus the new one, the negative of this frame's
            // movement, and that is what the drone receives.
            oldPos -= Trans.position;

            if (DroneMovement != null)
                DroneMovement(oldPos);

            if (_isUpdate && GameConfig.MoveMode == 1)
            {
                // When the target is clamped, the offset is rebased to the current pointer.
                _offset = GetMousePosition() - Trans.position;
            }

            _oldMousePosition = GetMousePosition();
        }
        else
        {
            MoveSpeed = 0;
        }
    }

    private Vector3 GetMousePosition()
    {
        // A touch takes precedence over the mouse position.
        if (Input.touchCount > 0)
            return GetWorldPositionOnPlane(Input.touches[0].position);
        return GetWorldPositionOnPlane(Input.mousePosition);
    }

    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition)
    {
        _ray = _cam.ScreenPointToRay(screenPosition);
        // If the ray misses the plane, Raycast leaves the distance at 0, and the ray origin is
        // returned.
        _xy.Raycast(_ray, out _distance);
        return _ray.GetPoint(_distance);
    }

    public void OnMoveSpeedChanged(Slider s)
    {
        MoveSpeed = s.value;
    }
}
