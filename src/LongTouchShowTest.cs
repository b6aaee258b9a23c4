/*
 * Detects a long press on this UI element: pressing starts a timer that Update advances, and
 * holding for half a second calls testMenu.OpenCode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LongTouchShowTest : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    float timer;
    /// <summary>
    /// Hold time in seconds needed before the menu opens.
    /// </summary>
    float _timeTouch = 0.5f;
    bool _isTouch;

    [SerializeField]
    TestMenu testMenu;
    // Use this for initialization
    void Start()
    {
        timer = 0;
        _isTouch = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (_isTouch)
        {
            timer += Time.deltaTime;
            if (timer >= _timeTouch)
            {
                testMenu.OpenCode();
                // Cleared so the menu opens only once per press.
                _isTouch = false;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _isTouch = true;
        timer = 0;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _isTouch = false;
        timer = 0;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Dragging off the element cancels the press, just like releasing it.
        _isTouch = false;
        timer = 0;
    }
}
