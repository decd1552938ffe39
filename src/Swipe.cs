/*
 * Turns mouse or first-touch input into per-frame tap and swipe flags that other components read.
 * A press records a start point, and while the press is held the drag from that point is measured.
 * Once the drag passes a threshold scaled to screen height, one direction flag is set according to
 * the dominant axis. All flags are cleared at the start of every Update, so readers see only the
 * current frame's state.
 */
using UnityEngine;

public class Swipe : MonoBehaviour
{
    private const float NORMALHEIGHT = 1920f;
    private const float NORMALLENGTHMAGNITUDE = 80f;

    public bool Tap { get { return tap; } }
    public Vector2 SwipeDelta { get { return swipeDelta; } }
    public bool SwipeLeft { get { return swipeLeft; } }
    public bool SwipeRight { get { return swipeRight; } }
    public bool SwipeUp { get { return swipeUp; } }
    public bool SwipeDown { get { return swipeDown; } }

    private bool tap, swipeLeft, swipeRight, swipeUp, swipeDown;
    private bool isDraging;
    private Vector2 startTouch;
    private Vector2 swipeDelta;
    /// <summary>
    /// This default applies until Start rescales it.
    /// </summary>
    private float lengthMagnitude = NORMALLENGTHMAGNITUDE;

    void Start()
    {
        // This scales the threshold to the screen. On a 1080-pixel-tall screen it is 1080 / 1920 *
        // 80 = 45 pixels.
        lengthMagnitude = (Screen.height / NORMALHEIGHT) * NORMALLENGTHMAGNITUDE;
        Debug.Log("lengthMagnitude " + lengthMagnitude);
    }

    void Update()
    {
        // A tap lasts only its press frame. A swipe flag is raised again on every frame that the
        // held drag stays past the threshold.
        tap = swipeLeft = swipeRight = swipeUp = swipeDown = false;

        if (Input.GetMouseButtonDown(0))
        {
            tap = true;
            isDraging = true;
            startTouch = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isDraging = false;
            Reset();
        }

        // Touch is checked after the mouse, so if both begin in the same frame, the start point
        // comes from the first touch.
        if (Input.touches.Length != 0)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                tap = true;
                isDraging = true;
                startTouch = Input.touches[0].position;
            }
            else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
            {
                isDraging = false;
                Reset();
            }
        }

        // Zeroing the delta every frame means no direction is reported after release or when
        // neither a touch nor a held button is present.
        swipeDelta = Vector2.zero;
        if (isDraging)
        {
            if (Input.touches.Length > 0)
            {
                swipeDelta = Input.touches[0].position - startTouch;
            }
            else if (Input.GetMouseButton(0))
            {
                swipeDelta = (Vector2)Input.mousePosition - startTouch;
            }            
        }

        // Example with a threshold of 45: a delta of (-60, 20) has a length of about 63 and |x| is
        // larger, so swipeLeft is set. When |x| equals |y|, the vertical branch is taken.
        if (swipeDelta.magnitude > lengthMagnitude)
        {
            float x = swipeDelta.x;
            float y = swipeDelta.y;
            if (Mathf.Abs(x) > Mathf.Abs(y))
            {
                if (x < 0)
                {
                    swipeLeft = true;
                }
                else
                {
                    swipeRight = true;                    
                }
            }
            else
            {
                if (y < 0)
                {
                    swipeDown = true;                    
                }
                else
                {
                    swipeUp = true;
                }
            }
        }
    }

    /// <summary>
    /// Called on release so the next press starts from a fresh point with no leftover delta.
    /// </summary>
    void Reset()
    {
        startTouch = swipeDelta = Vector2.zero;
        isDraging = false;
    }
}
