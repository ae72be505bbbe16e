/*
 * Turns touches into a left/right steering value. Start converts the screen-fraction frame into a
 * pixel panel split into two equal halves. handleTouch passes touches that land on the panel to
 * updateDirection, which sets direction to -1 or 1 and picks the matching style that OnGUI draws.
 * Other code reads direction and calls setDirectionNone to return it to 0.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour {
	public Rect relativeFrame;
	Rect backRect;
	GUIStyle backStyle;
	Rect toRightRect;
	Rect toLeftRect;
	
	public GUIStyle styleToLeft;
	public GUIStyle styleToRight;
	public GUIStyle styleDefault;
	
	public float direction = 0f;
	
	// Use this for initialization
	void Start () {
		backRect = new Rect(
			relativeFrame.x * Screen.width, 
			relativeFrame.y * Screen.height, 
			relativeFrame.width * Screen.width, 
			relativeFrame.height * Screen.height);
		
		toLeftRect = new Rect(
			backRect.x, 
			backRect.y, 
			backRect.width/2,
			backRect.height);
		
		toRightRect = new Rect(
			backRect.x + backRect.width/2,
			backRect.y,
			backRect.width/2,
			backRect.height);
		
		backStyle = styleDefault;
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public bool handleTouch (Touch touch)
	{
		Vector3 touchPos = touch.position;
		// Touch positions count y from the bottom of the screen while GUI rectangles count from
		// the top, so y is flipped before testing.
		touchPos.y = Screen.height - touchPos.y;
		if (hitTest(touchPos)) {
			updateDirection(touchPos);
			return true;
		} else {
			// A touch that misses the panel leaves direction and style as they were.
			return false;
		}
	}
	
	void OnGUI () {
		if (Configuration.isDialogShown)
			return;
		GUI.BeginGroup(backRect,string.Empty,backStyle);
		GUI.EndGroup();
	}
	
	void updateDirection(Vector3 position)
	{
		if (toLeftRect.Contains(position))
		{
			direction = -1;
			backStyle = styleToLeft;
		} else if (toRightRect.Contains(position))
		{
			direction = 1;
			backStyle = styleToRight;
		} else 
		{
			setDirectionNone();
		}
	}
	
	public void setDirectionNone()
	{
		direction = 0;
		backStyle = styleDefault;
	}
	
	public bool hitTest (Vector3 position)
	{
		return backRect.Contains(position);
	}
}
