/*
 * Shows a centred modal notice with a title, a message and a dismiss button, scaling it up from
 * nearly zero about the screen centre while the blackout fades to 60%. show claims the shared
 * Configuration.isDialogShown flag and enables the component; close disables it, which stops
 * OnGUI, and releases the flag. title and message are public fields read each frame.
 */
using UnityEngine;
using System.Collections;

public class NotificationDialog : MonoBehaviour {
	private Rect screenRect;
	
	// STYLES
	private GUIStyle blackout = new GUIStyle();
	public GUIStyle dialogBackgroundStyle;
	public GUIStyle titleLabelStyle;
	public GUIStyle messageLabelStyle;
    /// <summary>
    /// Created in code with no background, so the dismiss button is an invisible hit area in the
    /// top-right corner.
    /// </summary>
    private GUIStyle dismissButtonStyle = new GUIStyle();
	
	// RECTANGLES
	private Rect dialogRect;
	private Rect titleRect;
	private Rect messageRect;
    private Rect dismissButtonRect;

    private float currentScale;
	
	public string title;
	// Holding message for dialog message label
	public string message;

	// Use this for initialization
	void Start () {
		// Scales the inspector font sizes in place, once per Start.
		titleLabelStyle.fontSize = (int)(titleLabelStyle.fontSize * Configuration.getFontSizeModifier());
		messageLabelStyle.fontSize = (int)(messageLabelStyle.fontSize * Configuration.getFontSizeModifier());
		initFrames();
		titleLabelStyle.normal.textColor = Configuration.COLOR_TEXT_HIGH_SCORE_DIALOG;
        messageLabelStyle.normal.textColor = Configuration.COLOR_TEXT_HIGH_SCORE_DIALOG;
	}
	
	private void initFrames() {
        screenRect = new Rect(0, 0, Screen.width, Screen.height);
        // The dialog covers the middle 35% of each screen dimension.
        dialogRect = new Rect(Screen.width * 0.325f, Screen.height * 0.325f, Screen.width * 0.35f, Screen.height * 0.35f);
		// Title is on the top of dialog
		titleRect = new Rect(0,0,dialogRect.width, dialogRect.height * 0.25f);
		// Message is under the title
		messageRect = new Rect(0,titleRect.y + titleRect.height + dialogRect.height * 0.05f,dialogRect.width, dialogRect.height * 0.55f);
        // Button
        dismissButtonRect = new Rect(dialogRect.width * 0.85f, 0, dialogRect.width * 0.15f, dialogRect.height * 0.15f);
	}
	
	// Update is called once per frame
	void Update () {
				
	}
	
	void OnGUI() {
        GUI.depth = 0;
		GUI.Box(screenRect, string.Empty, blackout);
		
        if (currentScale < 1) {
            // The offset keeps the scaled dialog centre on the screen centre. Example: scale 0.5,
            // centre x 640 on a 1280-wide screen gives diffX = 640 - 320 = 320, and 320 + 0.5 ×
            // 640 = 640.
            float diffX = Screen.width / 2 - (dialogRect.x + dialogRect.width / 2) * currentScale;
            float diffY = Screen.height / 2 - (dialogRect.y + dialogRect.height / 2) * currentScale;
            GUI.matrix = Matrix4x4.TRS(
                    new Vector3(diffX, diffY, 0),
                    Quaternion.identity,
                    new Vector3(currentScale, currentScale, 1)
            );
        }

        GUI.BeginGroup(dialogRect, string.Empty, dialogBackgroundStyle);
        {
	        GUI.Label(titleRect, title, titleLabelStyle);
	        GUI.Label(messageRect, message, messageLabelStyle);
	        if (GUI.Button(dismissButtonRect, string.Empty, dismissButtonStyle)) {
	            close();
	        }
        }
        GUI.EndGroup();
	}
	
	public void show() {
		Configuration.isDialogShown = true;
		enabled = true;
        StartCoroutine(animateAppear(0.1f));
	}
	
	public void close() {
        enabled = false;
		Configuration.isDialogShown = false;
	}
	public IEnumerator animateAppear(float animationTime) {
		// Starting one step in keeps the first blackout alpha nonzero; with 0.1 s the scale runs
		// 0.01, 0.2, 0.3 … up to 1 after about nine waits.
		float passedTime = 0.01f;
	    const float deltaTime = 0.01f;

	    currentScale = 0.01f;
		do {
			blackout.normal.background = Configuration.getBlackout(0.6f * passedTime / animationTime);
			// The wait length is multiplied by timeScale, so it shrinks when the game is slowed.
			yield return new WaitForSeconds(deltaTime * Time.timeScale);
			passedTime += deltaTime;
            currentScale = passedTime / animationTime;
		} while (passedTime < animationTime);
	}
}
