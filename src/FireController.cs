/*
 * A touch slider for throwing. A strip near the lower right of the screen holds a button that
 * follows touches horizontally, and position reports the button's centre as a fraction of the
 * strip's width. OnGUI draws both unless a dialog is open, and changeSnowball swaps the button
 * texture.
 */
using UnityEngine;

public class FireController : MonoBehaviour {
	Rect backRect;
	Rect fireBtnRect;
	public GUIStyle backStyle;
	public GUIStyle fireBtnStyle;
	public float position;
	// Use this for initialization
	void Start () {
		backRect = new Rect(Screen.width * 0.66f, 
							Screen.height * 0.85f, 
							Screen.width * 0.3f,
							Screen.height * 0.11f);
		fireBtnRect = new Rect(0, 0, backRect.height, backRect.height);
		fireBtnRect.center = backRect.center;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public bool handleTouch (Vector3 touchPos)
	{
		Vector3 touchPosTemp = touchPos;
		touchPosTemp.y = Screen.height - touchPosTemp.y;
		// The flipped copy is used only for this hit test; setFireBtnPos reads just x, which needs
		// no flip.
		if (backRect.Contains(touchPosTemp)) {
			setFireBtnPos(touchPos);
			return true;
		} else {
			return false;
		}
	}
	
	public void setFireBtnPos(Vector3 touchPos)
	{
		Vector3 touch = touchPos;
		if (touch.x > backRect.x && touch.x < backRect.x + backRect.width) {
			touch.y = Screen.height - touch.y;
			Vector2 center = fireBtnRect.center;
			center.x = touch.x;
			fireBtnRect.center = center;
			updatePosition();
		}
	}
	
	void updatePosition()
	{
		float full = fireBtnRect.center.x - backRect.x;
		// With the strip at x 660 and 300 wide, a centre at 810 gives 150 / 300 = 0.5.
		position = full / backRect.width;
	}
	
	void OnGUI () {
		if (Configuration.isDialogShown)
			return;
		GUI.Box(backRect, string.Empty, backStyle);
		GUI.Button(fireBtnRect, string.Empty, fireBtnStyle);
	}
	public void changeSnowball(Texture2D tex)
	{
		Debug.Log("Change snowball");
		fireBtnStyle.normal.background = tex;
	}
}
