/*
 * Turns mouse or touch input into tap, double-tap, press-start and press-stop events, with
 * positions as screen fractions. Update takes the touch path when touch is supported and the mouse
 * path otherwise. Each path first checks for taps, then reports Start only after the pointer has
 * stayed still for ThresholdDuration seconds, and reports Stop on release. The first-tap state
 * expires after DoubleTapTimeout and is cleared by any swipe from SwipeInput, which must exist
 * when Start subscribes.
 */
using UnityEngine;

public class TouchInput : Singleton<TouchInput>
{
	public delegate void TouchEventHandler(TouchAction type, Vector2 position);
	
	public event TouchEventHandler TouchEvent;
	
	public int MouseButton;
	public int TouchIndex;
	public float MouseThreshold = 0.1f;
	public float TouchThreshold = 4.0f;
	public float ThresholdDuration = 0.05f;
	public float DoubleTapTimeout = 0.25f;
	public float DoubleTapThreshold = 0.25f;
	
	private bool mouseDown;
    private bool touchDown;
    private float thresholdTime;
    private bool firstTap;
    private bool tapDispatched;
	private Vector2 firstTapPosition;
    private Vector2 firstTapPositionScreen;
    private float doubleTapTime;
	
	void Start()
	{
		SwipeInput.Instance.SwipeEvent += OnSwipe;
	}

	void Update()
	{
		if (Input.touchSupported)
			UpdateTouchInput();
		else
			UpdateMouseInput();
        // A first tap older than DoubleTapTimeout seconds can no longer pair with a second press.
        if (firstTap)
			if (Time.time - doubleTapTime > DoubleTapTimeout)
				firstTap = false;
	}

    void OnSwipe(SwipeDirection direction, Vector2 position)
	{
		// A swipe cancels a pending tap and both down flags. No Stop is sent for a press that is
		// cut off this way.
		firstTap = false;
		touchDown = false;
		mouseDown = false;
	}

    private void UpdateMouseInput()
    {
        UpdateMouseDoubleTap();

        var isMouseDown = Input.GetMouseButton(MouseButton);

        if ( isMouseDown && !mouseDown )
        {
            // Start needs ThresholdDuration seconds of frames in which both mouse axis deltas stay
            // within MouseThreshold. Any larger movement resets the count to zero.
            var deltaX = Mathf.Abs( Input.GetAxis("Mouse X") );
            var deltaY = Mathf.Abs( Input.GetAxis("Mouse Y") );

            if ( deltaX > MouseThreshold || deltaY > MouseThreshold )
            {
                thresholdTime = 0.0f;
                return;
            }

            thresholdTime += Time.deltaTime;

            if ( thresholdTime >= ThresholdDuration )
            {
                mouseDown = true;
                thresholdTime = 0.0f;
                DispatchTouchEvent(TouchAction.Start, Input.mousePosition);
            }

            return;
        }

        if ( !isMouseDown && mouseDown )
        {
            mouseDown = false;
            DispatchTouchEvent(TouchAction.Stop, Input.mousePosition);
        }
    }

	private void UpdateMouseDoubleTap()
	{
		if (Input.GetMouseButtonDown(MouseButton)) {
            if (!firstTap) {
                firstTap = true;
                firstTapPosition = GetTouchPosition(Input.mousePosition);
				doubleTapTime = Time.time;
			} else {
				firstTap = false;
                Vector2 position = GetTouchPosition(Input.mousePosition);
                // The Vector2 difference widens to a Vector3 with z set to 0. Distances are in
                // inches: at 160 DPI, presses at x 100 and x 130 pixels are 0.1875 apart, which is
                // within the 0.25 default, so DoubleTap fires.
                Vector3 magnitude = position - firstTapPosition;
                if (magnitude.magnitude <= DoubleTapThreshold)
                    DispatchTouchEvent(TouchAction.DoubleTap, Input.mousePosition);
			}
		} else if (Input.GetMouseButtonUp(MouseButton)) {
			// Tap fires on release while the first tap is still pending. A quick double click
			// therefore yields Tap and then DoubleTap.
			if (firstTap)
				DispatchTouchEvent(TouchAction.Tap, Input.mousePosition);
		}
	}
	
    private void UpdateTouchInput()
    {
        var numFingers = Input.touchCount;
		
		UpdateTouchDoubleTap();
			
        if ( numFingers > 0 && !touchDown )
        {
            var touch = Input.GetTouch(TouchIndex);
            var deltaX = Mathf.Abs( touch.deltaPosition.x );
            var deltaY = Mathf.Abs( touch.deltaPosition.y );

            // deltaPosition is measured in pixels, so TouchThreshold is a pixel distance, unlike
            // the mouse axis values.
            if ( deltaX > TouchThreshold || deltaY > TouchThreshold )
            {
                thresholdTime = 0.0f;
                return;
            }

            thresholdTime += Time.deltaTime;

            if ( thresholdTime >= ThresholdDuration )
            {
                touchDown = true;
                thresholdTime = 0.0f;
                DispatchTouchEvent(TouchAction.Start, touch.position);
            }
			
            return;
        }

        if ( numFingers <= 0 && touchDown )
        {
            touchDown = false;
            // No touch exists once all fingers have lifted, so Stop reports the screen position
            // saved by the last first tap.
            DispatchTouchEvent(TouchAction.Stop, firstTapPositionScreen);
        }
    }

    private void UpdateTouchDoubleTap()
	{
		if (Input.touchCount > 0) {
            var touch = Input.GetTouch(TouchIndex);
			if (touch.phase == TouchPhase.Began) {
                if (!firstTap) {
					firstTap = true;
                    tapDispatched = false;
                    firstTapPosition = GetTouchPosition(touch.position);
                    firstTapPositionScreen = touch.position;
					doubleTapTime = Time.time;
				} else {
					firstTap = false;
                    Vector2 position = GetTouchPosition(touch.position);
                    Vector3 magnitude = position - firstTapPosition;
                    if (magnitude.magnitude <= DoubleTapThreshold)
                        DispatchTouchEvent(TouchAction.DoubleTap, touch.position);
				}
			}
        } else if (firstTap && !tapDispatched) {
            tapDispatched = true;
            DispatchTouchEvent(TouchAction.Tap, firstTapPositionScreen); 
        }
	}

    private Vector2 GetTouchPosition(Vector2 screenPosition) {
        return screenPosition / GetDPI();
    }

    private float GetDPI() {
        float dpi = Screen.dpi;
        if (dpi <= 0f) dpi = 160f;
        return dpi;
    }

    private Vector2 NormalizedPosition( Vector2 touchPosition ) {
        Vector2 screenSize = GetTouchPosition(new Vector2(Screen.width, Screen.height));
        return new Vector2( touchPosition.x / screenSize.x, touchPosition.y / screenSize.y );
    }
	
	private void DispatchTouchEvent(TouchAction action, Vector2 screenPosition)
	{
		if (TouchEvent == null) return;
        // Pixels become inches, then fractions of the screen. An x of 800 on a screen 1600 pixels
        // wide gives 0.5 at any DPI.
        var position = GetTouchPosition(screenPosition);
        TouchEvent(action, NormalizedPosition(position));
	}
}
