/*
 * Turns a rendered object into a tappable button. Start fixes a hit rectangle from the renderer's
 * world bounds. Callers then feed positions to update or interceptTouchEvent, which grow the
 * object by 10% while pressed.
 */
using UnityEngine;

public class CustomButton : MonoBehaviour {
	private Rect myRect;
	private Vector3 pressedScale;
	public Material enabledMaterial,disabledMaterial;
	private Vector3 initialScale;
	private bool isEnabled=true;
	
	public virtual void Start () {
		// The rectangle spans the bounds in world x and z, so input positions must be in that
		// plane. It is built once, so later moves of the object are not followed.
		myRect= new Rect(transform.position.x-0.5f*renderer.bounds.size.x,transform.position.z-0.5f*renderer.bounds.size.z,renderer.bounds.size.x,renderer.bounds.size.z);
		initialScale=transform.localScale;
		pressedScale=initialScale*1.1f;
	}

	// Update is called once per frame
	void Update () {
	}
	
	public void setEnabled(bool enabled){
		if(isEnabled==enabled){
			return;
		}
		isEnabled=enabled;
		if(isEnabled){
			if(enabledMaterial!=null){
				renderer.material=enabledMaterial;
			}
		}else{
			if(disabledMaterial!=null){
				renderer.material=disabledMaterial;
			}
		}
	}

	public bool update(Vector2 position){
		if(myRect.Contains(position)){
			transform.localScale=pressedScale;
			return true;
		}else{
			transform.localScale=initialScale;
			return false;
		}
	}
	
	/// <summary>
	/// Returns true for any event inside the rectangle, but only TOUCH_DOWN and TOUCH_UP change the
	/// scale.
	/// </summary>
	public virtual bool interceptTouchEvent(Vector2 position, CustomEventType eventType){
		if(isEnabled==false){
			return false;
		}
		if(myRect.Contains(position)){
			if(eventType==CustomEventType.TOUCH_DOWN){
				transform.localScale=pressedScale;
			}else if(eventType==CustomEventType.TOUCH_UP){
				transform.localScale=initialScale;
			}
			return true;
		}
		return false;
	}
}
