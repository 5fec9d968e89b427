/*
 * Lets the user drag its own transform in world space, within bounds worked out from a content
 * collider and a view collider. During a drag, the position is the drag-start position plus the
 * pointer's world-space travel, corrected by CalculateOffset. In Elastic mode the content can
 * overshoot a little with rubber resistance, and Clamped stops it at the edge. LateUpdate
 * estimates velocity while dragging. After release it springs Elastic content back with SmoothDamp
 * or lets it glide with decaying inertia. Each frame ends by storing the position for the next
 * velocity estimate.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollableObject : MonoBehaviour, IEventSystemHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public enum MovementType
    {
        Unrestricted, 
        Elastic,
		Clamped,
    }

    /// <summary>
    /// Only the collider sizes, and the content collider's centre, are used, and only once in
    /// Start.
    /// </summary>
    public BoxCollider2D ContentBounds;
    public BoxCollider2D ViewBounds;
    public MovementType ScrollType = MovementType.Elastic;
    public float Elasticity = 0.1F;
    public float BumperSize = 0.5F;
    /// <summary>
    /// Velocity is multiplied by this rate raised to deltaTime, so with 0.135 about 13.5% of the
    /// speed is left after one second.
    /// </summary>
    public float DecelerationRate = 0.135F;
    public float ScrollSensitivity = 1.0F;
    public bool HorizontalScroll = true;
    public bool VerticalScroll = true;
    public bool Inertia = true;
    public bool InvertAxis = true;

    protected virtual void Start()
    {
        prevPosition = transform.position;
        UpdateBounds();
    }

    Bounds moveBounds;

    private Vector3 touchPoint;
    private Vector3 movePoint;
    private int startTouchPointerId;
    private Vector2 startTouchPosition;
    private Vector2 startContentPosition;
    private bool dragging;
    private Vector2 velocity;
    private Vector3 prevPosition;

    public void OnPointerPress (PointerEventData eventData) 
    {
        this.velocity = Vector2.zero;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragging = true;
        startTouchPosition = eventData.position;
        // The drag is measured from these start values each time rather than added up, so errors
        // do not build up between events.
        startContentPosition = transform.position;
        this.velocity = Vector2.zero;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        dragging = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Both screen points go through the camera that received the pointer, and the delta is
        // start minus current.
        Vector2 pointerDelta = (Vector2)eventData.enterEventCamera.ScreenToWorldPoint(startTouchPosition) - (Vector2)eventData.enterEventCamera.ScreenToWorldPoint(eventData.position);
        // With InvertAxis (the default) the delta is negated, so dragging the pointer 1 unit right
        // moves the content 1 unit right.
        pointerDelta *= InvertAxis ? -1 : 1;

        Vector2 position = transform.position;
        Vector2 newPos = startContentPosition + pointerDelta * ScrollSensitivity;

        // The offset moves the new position back inside moveBounds, so after adding it the content
        // sits exactly on the edge.
        Vector2 offset = CalculateOffset( newPos - position );
        newPos += offset;

        if( ScrollType == MovementType.Elastic )
        {
            // Subtracting the rubber delta, which has the offset's sign, pushes the content back
            // past the edge by a damped overshoot.
            if( !Mathf.Equals( offset.x, 0.0F ) )
                newPos.x = newPos.x - RubberDelta( offset.x, ViewBounds.size.x );
            if( !Mathf.Equals( offset.y, 0.0F ) )
                newPos.y = newPos.y - RubberDelta( offset.y, ViewBounds.size.y );
        }
			
        SetContentPosition( newPos );
    }
    
    private float RubberDelta( float overStretching, float viewSize )
    {
        // This grows toward 3 × BumperSize as overstretch rises. For example, an overstretch of 1
        // with a view of 10 and a BumperSize of 0.5 gives (1 − 1/1.055) × 1.5 ≈ 0.078.
        return ( 1 - ( 1 / ( ( Mathf.Abs(overStretching) * 0.55F) / viewSize + 1 ) ) ) * (3 * BumperSize) * Mathf.Sign (overStretching);
    }
    
    /// <summary>
    /// Returns how far the position plus delta would need to move to get back inside moveBounds on
    /// each enabled axis. It returns zero when inside, on a disabled axis, or in Unrestricted mode.
    /// For example, with max.x 2, x 1.5 and delta 1, x becomes 2.5 and the offset is −0.5.
    /// </summary>
    private Vector2 CalculateOffset( Vector2 delta )
    {
        Vector2 offset = Vector2.zero;
        if( ScrollType == MovementType.Unrestricted )
            return offset;

        Vector2 position = transform.position;

        if( HorizontalScroll )
        {
            position.x += delta.x;
            if( position.x > moveBounds.max.x )
                offset.x = moveBounds.max.x - position.x;
            else if( position.x < moveBounds.min.x )
                offset.x = moveBounds.min.x - position.x;
        }
			
        if( VerticalScroll )
        {
            position.y += delta.y;
            if( position.y > moveBounds.max.y )
                offset.y = moveBounds.max.y - position.y;
            else if( position.y < moveBounds.min.y )
                offset.y = moveBounds.min.y - position.y;
        }

        return offset;
    }
    
    protected virtual void LateUpdate()
    {
        // Unscaled time keeps scrolling and damping working when Time.timeScale is 0.
        float deltaTime = Time.unscaledDeltaTime;
        // A zero delta measures how far the content sits outside its bounds right now.
        Vector2 offset = CalculateOffset( Vector2.zero );

        if( dragging )
        {
            if( Inertia )
            {
                // The frame's displacement per second is blended into velocity with the factor
                // deltaTime × 10, about 0.17 at 60 fps.
                Vector3 newVelocity = (transform.position - prevPosition) / deltaTime;
                this.velocity = Vector2.Lerp( this.velocity, newVelocity, deltaTime * 10 );
            }
        }
        else if(    offset != Vector2.zero ||
            velocity != Vector2.zero    )
        {
            Vector2 position = transform.position;
            for (int i = 0; i < 2; i++)
            {
                if( ScrollType == MovementType.Elastic && !Mathf.Equals( offset[i], 0.0F ) )
                {
                    float speed = this.velocity[i];
                    // SmoothDamp pulls this axis back onto the edge over about Elasticity seconds,
                    // and it also updates the axis velocity.
                    position[i] = Mathf.SmoothDamp( transform.position[i], transform.position[i] + offset[i], ref speed, Elasticity, Mathf.Infinity, deltaTime );
                    this.velocity[i] = speed;
                }
                else if( Inertia )
                {
                    this.velocity[i] *= Mathf.Pow( DecelerationRate, deltaTime );
                    // Speeds under 1 unit per second drop to zero, so the glide stops instead of
                    // slowing forever.
                    if( Mathf.Abs( this.velocity[i] ) < 1 )
                        this.velocity[i] = 0;
                    position[i] += this.velocity[i] * deltaTime;
                }
                else
                {
                    this.velocity[i] = 0;
                }
            }

            // The position is only written while some velocity remains, and Clamped content is
            // pushed back inside first.
            if( this.velocity != Vector2.zero )
            {
                if (this.ScrollType == MovementType.Clamped)
                {
                    offset = CalculateOffset(position - (Vector2)transform.position);
                    position += offset;
                }

                SetContentPosition( position );
            }
        }

        UpdatePrevData();
    }
    
    /// <summary>
    /// Axes that cannot scroll keep their current value, and assigning a Vector2 sets z to 0.
    /// </summary>
    protected virtual void SetContentPosition( Vector2 position )
    {
        if( !HorizontalScroll )
            position.x = transform.position.x;
        if( !VerticalScroll )
            position.y = transform.position.y;

        transform.position = position;
    }

    private void UpdatePrevData()
    {
        prevPosition = transform.position;
    }

    /// <summary>
    /// The movement range is centred on the content collider's world centre and is as wide as the
    /// size difference, for example content 20 wide with a view 8 wide gives a range of ±6 around
    /// that centre.
    /// </summary>
    private void UpdateBounds()
    {
        float width = Mathf.Abs(ContentBounds.size.x - ViewBounds.size.x);
        float height = Mathf.Abs(ContentBounds.size.y - ViewBounds.size.y);
        Vector2 center = ContentBounds.transform.position;
        center += ContentBounds.center;
        moveBounds = new Bounds(center, new Vector3(width, height) );
    }
}
