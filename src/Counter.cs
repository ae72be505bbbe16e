/*
 * Draws a number label beside a resource icon in the game scene. The resource type is chosen once
 * in Start from the GameObject's name. Each GUI pass reads the current count from
 * PlayerParameters. Strong and stun snowballs show "closed" until the shop reports them available.
 * All counters hide while a dialog is shown.
 */
using UnityEngine;

public class Counter : MonoBehaviour {
	
    public GUISkin guiSkin;
    private const int FONT_SIZE_LABEL = 20;
    public GUIStyle counterStyle;    

	private CounterType objectType;    
    
    private Rect rectForCount;    
        
	private PlayerParameters playerParam;
	        
    // Use this for initialization
    void Start () {
        // The position is computed once, so the label does not follow the object if it moves
        // later.
        rectForCount = getRectForCount();
        playerParam = PlayerParameters.instance();
        string name = gameObject.name;        
        // Names must match exactly. Any other name only logs, and objectType keeps its default
        // value.
        if (name.Equals("SnowballStrong")) {
			objectType = CounterType.SNOWBALL_STRONG;
        } else if (name.Equals("SnowballStun")) {
			objectType = CounterType.SNOWBALL_STUN;
        } else if (name.Equals("IceCube")) {
			objectType = CounterType.ICE_CUBE;
        } else if (name.Equals("Helper")) {
            objectType = CounterType.HELPER;
        } else {
            Debug.Log("Unsupported type for counter: " + gameObject.name + ", watch Counter script - extend CounterType enum and update 'Start' and 'Update' methods");
        }
		prepareFontStyle ();
	}
	           	
    void OnGUI() {
		if (Configuration.isDialogShown) {
			return;
		}

        GUI.skin = guiSkin;

        switch (objectType) {
			
			case CounterType.SNOWBALL_STUN:
                if (Shop.getInstance().isStunSnowballAvailable())
                {
                    GUI.Label(rectForCount, "" + playerParam.getStunSnowballsHolder().count, counterStyle);
                } else
                {
                    GUI.Label(rectForCount, "closed", counterStyle);
                }
			    break;			
            case CounterType.ICE_CUBE:
			    GUI.Label (rectForCount, "" + playerParam.getIceResourceCount (), counterStyle);
                break;
            case CounterType.HELPER:
                GUI.Label(rectForCount, "" + playerParam.getHelpersResourceCount (), counterStyle);
                break;
            case CounterType.SNOWBALL_STRONG:
			    if (Shop.getInstance ().isStrongSnowballAvailable ()) {
				    GUI.Label (rectForCount, "" + playerParam.getStrongSnowballsHolder ().count, counterStyle);
                } else {
				    GUI.Label (rectForCount, "closed", counterStyle);
			    }
				break;
        }        
	}
	
	/// <summary>
	/// Converts the object's screen point into a GUI rect. GUI y runs top-down, so y =
	/// Screen.height - screen y. The label sits 100 dp to the left and is 120 dp wide but a fixed
	/// 40 px tall. At dp 2 that is x - 200 and 240 px wide.
	/// </summary>
	Rect getRectForCount() {
		Vector3 realWorldPosition = Camera.mainCamera.WorldToScreenPoint(transform.position);
        return new Rect(realWorldPosition.x - 100 * Configuration.getDP(), Screen.height - realWorldPosition.y, 120 * Configuration.getDP(), 40);
    }
    
    void prepareFontStyle() {
        counterStyle.normal.textColor = Configuration.COLOR_TEXT_COUNTER_GAME;
	    counterStyle.fontSize = (int)(FONT_SIZE_LABEL * Configuration.getFontSizeModifier());
    }
}
