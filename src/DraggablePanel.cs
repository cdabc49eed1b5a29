/*
 * A panel that starts off to the right at x = 1080 and each frame eases its anchored x toward
 * destination with Mathfx.Sinerp, scaled by animSpeed. ShowThisScreen activates it and sets
 * destination to 0, so it slides in. A touch drag that starts in the left fifth of the screen
 * makes the panel follow the finger. On release, a move of more than 100 pixels to the right
 * closes it, and a smaller move sends it back to 0. EndDrag and OnDrag read the start point that
 * StartDrag stores, so StartDrag has to run first.
 */
using UnityEngine;

public class DraggablePanel : IHUD
{
    public float animSpeed;
    protected RectTransform menuRect;

    /// <summary>
    /// This is the off-screen starting position, and CloseThisScreen restores the same value.
    /// </summary>
    protected Vector2 destination = new Vector2(1080f, 0f);

    private Vector2 startDragPosition;
    protected bool isOnDrag;


    public virtual void Awake()
    {
        menuRect = GetComponent<RectTransform>();
        menuRect.anchoredPosition = destination;
    }

    protected void ResetDestination()
    {
        destination = Vector2.zero;
    }

    void Update()
    {
        menuRect.anchoredPosition = new Vector2(Mathfx.Sinerp(menuRect.anchoredPosition.x, destination.x, Time.deltaTime * animSpeed), menuRect.anchoredPosition.y);

    }

    public void StartDrag()
    {        
        // A second StartDrag during a drag keeps the first start point.
        if (isOnDrag)
        {
            return;
        }
        startDragPosition = Input.touches[0].position;
        isOnDrag = true;	
	}

    public void OnDrag()
    {
        if (CheckStartDragCondition())
        {
            destination = new Vector2(Input.touches[0].position.x, 0);
        }
    }


    public void EndDrag()
    {
        isOnDrag = false;
        if (CheckStartDragCondition())
        {
            float endX;
            if (Input.touches[0].phase == TouchPhase.Ended)
            {
                endX = Input.touches[0].position.x;
            }
            else
            {
                return;
            }

            // Example: a start at x = 50 and a release at x = 200 give 150, which is more than
            // 100, so the panel closes.
            if (endX - startDragPosition.x > 100)
            {
                CloseThisScreen();
            }
            else
            {
                ResetDestination();
            }
        }
    }

    private bool CheckStartDragCondition()
    {
        return (startDragPosition.x <= Screen.width * 0.2f);
    }

    /// <summary>
    /// Restores initial state and closes menu
    /// Used for swipe to right
    /// </summary>
    public virtual void CloseThisScreen()
    {
        destination = new Vector2(1080f, 0f);
        menuRect.anchoredPosition = destination;
        SetActive(false);
    }

    /// <summary>
    /// For registering coming to screen
    /// </summary>
    public virtual void ShowThisScreen()
    {
        SetActive(true);
        ResetDestination();
        isOnDrag = false;
    }


}
