/*
 * Detects single-pointer swipes from touch or mouse and reports each as one of eight directions.
 * Positions are converted from pixels to inches by dividing by the screen DPI, so SwipeDistance is
 * a physical length. Each Update first expires a swipe older than SwipeTime. It then feeds touch
 * and mouse positions into UpdateSwipe, which starts a swipe at the first in-bounds point and
 * dispatches once the pointer has moved far enough. Both input paths share swipeStarted and
 * swipeEnded, so a dispatched swipe stays blocked until release, timeout or ResetState.
 */
using UnityEngine;

public class SwipeInput : Singleton<SwipeInput>
{
	public delegate void SwipeEventHandler( SwipeDirection direction, Vector2 position );

    public event SwipeEventHandler SwipeEvent;

    public float SwipeDistance = 0.2f;
    public float SwipeTime = 0.5f;

	private float startTime;
	private Vector3 startPosition;
	private bool swipeStarted;
	private bool swipeEnded;
    /// <summary>
    /// Bounds are screen fractions. Their y is the top edge and their height extends downward.
    /// Awake's (0, 1, 1, 1) covers the whole screen.
    /// </summary>
    private Rect normalizedBounds;

    private void Awake()
    {
        normalizedBounds = new Rect(0.0f, 1.0f, 1.0f, 1.0f);
    }

    private void Start()
    {
    }

    private void Update()
    {
        UpdateTimeout();
        UpdateTouchInput();
        UpdateMouseInput();
    }

    public void ResetState()
    {
        swipeStarted = false;
        swipeEnded = false;
    }

    public void SetNormalizedBounds( float left, float top, float width, float height )
    {
        normalizedBounds.Set( left, top, width, height );
    }

    private void UpdateTouchInput()
    {
        int numFingers = Input.touchCount;

        if ( numFingers <= 0 ) return;

        var touch = Input.touches[0];
        var position = new Vector3( GetSwipePosition(touch.position).x, GetSwipePosition(touch.position).y, 0.0f );

        if ( touch.phase == TouchPhase.Began ) StartSwipe( position );

        if ( touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended ) UpdateSwipe( position );

        if ( touch.phase == TouchPhase.Ended ) ResetSwipe();
    }

    private void UpdateMouseInput()
    {
        if ( Input.GetMouseButtonUp( 0 ) ) ResetSwipe();

        if ( !Input.GetMouseButton( 0 ) ) return;

        var swipePosition = GetSwipePosition(Input.mousePosition);
        var position = new Vector3( swipePosition.x, swipePosition.y, 0.0f );

        UpdateSwipe( position );
    }

    private void UpdateTimeout()
    {
        var timeSince = Time.time - startTime;

        // startTime is only set when a swipe starts, so this also clears a dispatched swipe after
        // SwipeTime. A pointer that is still held then begins a new swipe and can dispatch again.
        if ( timeSince >= SwipeTime ) ResetSwipe();
    }

    private void UpdateSwipe( Vector3 position )
    {
        if ( swipeEnded ) return;

        if ( !swipeStarted )
        {
            StartSwipe( position );
            return;
        }

        var deltaX = position.x - startPosition.x;
        var deltaY = position.y - startPosition.y;
        var vector = new Vector2( deltaX, deltaY );
        var magnitude = vector.magnitude;

        if ( magnitude >= SwipeDistance )
        {
            // Vector2.Angle gives 0 to 180 degrees from up whichever side the vector is on.
            // Mirroring it when deltaX is negative makes it run clockwise from 0 to 360. For a
            // delta of (-1, 0), Angle returns 90, which becomes 270 and maps to Left.
            var angle = Vector2.Angle( Vector2.up, vector );

            if ( deltaX < 0.0f ) angle = 360.0f - angle;

            // These are eight 45-degree sectors, each centred on its direction. The last branch
            // wraps across 0 for Up.
            if ( angle > 22.5f && angle <= 67.5f ) DispatchSwipeEvent( SwipeDirection.UpRight );
            else if ( angle > 67.5f && angle <= 112.5f ) DispatchSwipeEvent( SwipeDirection.Right );
            else if ( angle > 112.5f && angle <= 157.5f ) DispatchSwipeEvent( SwipeDirection.DownRight );
            else if ( angle > 157.5f && angle <= 202.5f ) DispatchSwipeEvent( SwipeDirection.Down );
            else if ( angle > 202.5f && angle <= 247.5f ) DispatchSwipeEvent( SwipeDirection.DownLeft );
            else if ( angle > 247.5f && angle <= 292.5f ) DispatchSwipeEvent( SwipeDirection.Left );
            else if ( angle > 292.5f && angle <= 337.5f ) DispatchSwipeEvent( SwipeDirection.UpLeft );
            else if ( angle > 337.5f || angle <= 22.5f ) DispatchSwipeEvent( SwipeDirection.Up );
        }
    }

    private void StartSwipe( Vector3 position )
    {
        // A start outside the bounds is ignored. swipeStarted then stays false, and UpdateSwipe
        // retries on later frames until the pointer is inside.
        if ( !InBounds( position ) ) return;

        startTime = Time.time;
        startPosition = position;
        swipeStarted = true;
    }

    private void ResetSwipe()
    {
        swipeStarted = false;
        swipeEnded = false;
    }

    private Vector2 GetSwipePosition(Vector2 screenPosition) {
        return screenPosition / GetDPI();
    }

    private float GetDPI() {
        float dpi = Screen.dpi;
        if (dpi <= 0f) dpi = 160f;
        return dpi;
    }

    private bool InBounds( Vector3 p )
    {
        Vector2 screenSize = GetSwipePosition(new Vector2(Screen.width, Screen.height));
        // For a 1600 by 900 pixel screen at 160 DPI, the size is 10 by 5.625. Bounds of (0, 1, 1,
        // 0.5) give a top of 5.625 and a bottom of 2.8125, which is the upper half.
        var top = normalizedBounds.y * screenSize.y;
        var left = normalizedBounds.x * screenSize.x;
        var bottom = top - normalizedBounds.height * screenSize.y;
        var right = left + normalizedBounds.width * screenSize.x;

        return p.x >= left && p.x <= right && p.y >= bottom && p.y <= top;
    }

    private Vector2 NormalizedPosition( Vector2 swipePosition ) {
        Vector2 screenSize = GetSwipePosition(new Vector2(Screen.width, Screen.height));
        return new Vector2( swipePosition.x / screenSize.x, swipePosition.y / screenSize.y );
    }

    private void DispatchSwipeEvent( SwipeDirection direction )
    {
        // With no subscribers, swipeEnded is not set, so nothing blocks later dispatch attempts.
        if ( SwipeEvent == null ) return;

        SwipeEvent.Invoke( direction, NormalizedPosition(startPosition) );

        swipeEnded = true;
    }
}
