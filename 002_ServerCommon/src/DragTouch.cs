/*
 * Turns horizontal drags on this NGUI widget into fixed steps of the parent UIScrollView, and
 * provides button entry points that make the same step. OnPress, OnDrag and the move methods share
 * the isPress latch, so one press moves the view at most once. FindScrollView and FindGrid run on
 * Start and OnEnable to fill missing references and record the grid's child count, which the move
 * methods check before scrolling.
 */
using UnityEngine;

public class DragTouch : MonoBehaviour {
	public UIScrollView ScrollView;
	public UIGrid Grid;
	bool isPress;
    bool isDraging;
	
	int childcount;
	float itemwidth;
	
	float rotateTime;
	
    void Start()
    {
		FindScrollView();
		FindGrid();
	}

    void OnEnable()
    {
		FindScrollView();
		FindGrid();
	}
	
	void OnPress(bool _press)
    {
        // isDraging follows the raw press state for GetDraging. Only a release clears the isPress
        // latch, so the next touch can move the view again.
        isDraging = _press;
        if (_press)
        {
        }
        else
        {
            isPress = false;
        }
    }
	
	void OnDrag (Vector2 delta)
	{
		// After one step in this press, every further drag delta is ignored until the press is
		// released.
		if(isPress==true)
		{
			return;
		}
		
		// Stops the touch from also being reported as a click once the drag ends.
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;

		// Deltas within ±5 pixels do nothing. For example, delta.x = 8 steps right and -3 is
		// ignored.
		if(delta.x > 5f)
		{
			moveRight();
		}
		else if(delta.x < -5f)
		{
			moveLeft();
		}
	}
	
	void FindScrollView()
	{   // 부모에서 현재 컴포넌트를 찾음
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
		
		// A reference set in the inspector wins, and the parent lookup only fills an empty field.
		if(ScrollView == null)
		{
			 ScrollView = sv;
		}
		
		if(ScrollView != null)
		{
			ScrollView.smoothDragStart = true;
			ScrollView.iOSDragEmulation = true;
		}
    }
	
	void FindGrid()
	{   // 부모에서 현재 컴포넌트를 찾음
		UIGrid grid = NGUITools.FindInParents<UIGrid>(transform);
		
		if(Grid == null)
		{
			 Grid = grid;
		}
		
		if(Grid != null)
		{
			// The count is taken only on Start and OnEnable, so children added later are not seen
			// until the object is re-enabled.
			childcount = Grid.transform.childCount;
			itemwidth = Grid.cellWidth;
		}
	}
	
	void moveLeft()
	{
		// With zero or one item there is nothing to scroll to.
		if( childcount <= 1 )
		{
			return;
		}
		
		if(isPress==true)
		{
			return;
		}
		
		isPress=true;

		// The fixed 1.5-unit shift is wrapped in a press and a release of the scroll view, as a
		// real drag would be.
		ScrollView.Press(true);
		ScrollView.MoveAbsolute(Vector3.left * 1.5f);
		ScrollView.Press(false);
	}
	
	void moveRight()
	{
		if( childcount <= 1 )
		{
			return;
		}
		
		if(isPress==true)
		{
			return;
		}
		
		isPress=true;
		
		ScrollView.Press(true);
		ScrollView.MoveAbsolute(Vector3.right * 1.5f);
		ScrollView.Press(false);
	}


    /// <summary>
    /// NGUI 버튼에서 호출!!
    /// </summary>
    public void MoveLeftScroll()
    {
        moveLeft();
        // Buttons send no release through OnPress, so the latch is cleared here to let every click
        // move the view.
        isPress = false;
    }

    /// <summary>
    /// NGUI 버튼에서 호출!!
    /// </summary>
    public void MoveRightScroll()
    {
        moveRight();
        isPress = false;
    }

    public bool GetDraging()
    {
        return isDraging;
    }
	
}
