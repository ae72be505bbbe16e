/*
 * Shows a short centred "WAVE n" banner for survival mode. show claims the shared
 * Configuration.isDialogShown flag, pauses the game and starts two coroutines: animateAppear,
 * which grows the banner with an overshoot, and closeAfterDelay, which closes it after 3 real
 * seconds. OnGUI draws it only while neither the completed dialog nor the pause menu on the same
 * object is showing, and those do not stop the close timer.
 */
using UnityEngine;
using System.Collections;

public class DialogWave : MonoBehaviour {

	// STYLES
	private GUIStyle blackout = new GUIStyle();
	public GUIStyle dialogBackground;
    public GUIStyle waveNumberLabel;
	
	// RECTANGLES
	private Rect dialogRect;
	private Rect screenRect;
	private Rect contentRect;
	
	// VARIABLES
	private bool isShown;
	private float DIALOG_WIDTH;
	private float DIALOG_HEIGHT;

    public string waveString;

	private const string WAVE_STRING = "WAVE  ";
    private const int FONT_SIZE_LABEL = 95;

    /// <summary>
    /// Sibling components fetched in Start; OnGUI reads their isShown flags each frame, so both
    /// must be on the same GameObject.
    /// </summary>
    private DialogCompleted dialogCompleted;
    private PauseMenu dialogPause;

	// Use this for initialization
	void Start () {
        DIALOG_HEIGHT = Screen.height * 0.5f;
        DIALOG_WIDTH = DIALOG_HEIGHT * 1.6f;

        dialogCompleted = (DialogCompleted) GetComponent(typeof(DialogCompleted));
        dialogPause = (PauseMenu) GetComponent(typeof(PauseMenu));

		isShown = false;
		initFrames(0, 0);
		screenRect = new Rect(0, 0, Screen.width, Screen.height);
		prepareFontStyle();
	}
	
	// Update is called once per frame
	void Update () {
				
	}
	
	void OnGUI() {
		// The banner yields to the completed and pause dialogs while staying open underneath, with
		// its timer still running.
		if (isShown
            && !dialogCompleted.isShown
            && !dialogPause.isShown
            ) {
			GUI.Box(screenRect, string.Empty, blackout);
	        GUI.BeginGroup(dialogRect, string.Empty, dialogBackground);
			// The wave number is read live each frame rather than from waveString.
			GUI.Box(contentRect, WAVE_STRING + SurvivalLevelManager.getWaveNumber(), waveNumberLabel);
			GUI.EndGroup();
		}
	}
	
	public void show() {
		if (Configuration.isDialogShown) {
			return;
		}
		Configuration.isDialogShown = true;
        isShown = !isShown;
        Time.timeScale = 0;
		// The two coroutines run independently, so the banner closes 3 seconds after show whatever
		// stage the animation reached.
		StartCoroutine(animateAppear(0.15f));
		StartCoroutine(closeAfterDelay(3));
	}

	public void close() {
		Time.timeScale = 1;
		isShown = false;
		Configuration.isDialogShown = false;
	}

	private IEnumerator closeAfterDelay(float delay) {
		// Uses real time because the game is paused at timeScale 0, where scaled waits would not
		// advance.
		float pauseEndTime = Time.realtimeSinceStartup + delay;
		while (Time.realtimeSinceStartup < pauseEndTime) {
			yield return 0;
		}
		close();
	}
	
	private void initFrames(float width, float height) {
		float dialogWidth = width;
		float dialogHeight = height; 
		dialogRect = new Rect(Screen.width / 2 - dialogWidth / 2, Screen.height / 2 - dialogHeight / 2, dialogWidth, dialogHeight);
        // The label spans the middle 60% of the width, starting 14% down and 25% of the height
        // tall.
        contentRect = new Rect(dialogRect.width * 0.2f, 0.14f * dialogHeight, dialogRect.width * 0.6f, dialogHeight * 0.25f);
	}

	public IEnumerator animateAppear(float animationTime) {
		float oldTimeScale = Time.timeScale;
	    Time.timeScale = 0.01f;
		float passedTime = 0;
		// Factors 0 → 1.25 → 0.85 → 1 give a pop-in that overshoots, shrinks back and settles.
		// With 0.15 s: 125% at 0.0975, 85% at 0.1305, 100% at 0.15.
		float[] sizes = {0, 1.25f, 0.85f, 1};// width and height factors
	    float[] times = {0, 0.65f * animationTime, 0.87f * animationTime, 1 * animationTime};

        int currentState = 0;

        initFrames(sizes[currentState] * DIALOG_WIDTH, sizes[currentState] * DIALOG_HEIGHT);

        currentState = 1;
        float deltaTime = 0.01f;
		do {
	        Rect destRect = interpolateSize(
	                sizes[currentState - 1] * DIALOG_WIDTH,
	                sizes[currentState - 1] * DIALOG_HEIGHT,
	                sizes[currentState] * DIALOG_WIDTH,
	                sizes[currentState] * DIALOG_HEIGHT,
	                (passedTime - times[currentState - 1]) / (times[currentState] - times[currentState - 1])
	        );

			initFrames(destRect.width, destRect.height);
			blackout.normal.background = Configuration.getBlackout(0.6f * passedTime / animationTime);

			yield return new WaitForSeconds(deltaTime * Time.timeScale);
			passedTime += deltaTime;

	        // Each segment is longer than the 0.01 step, so one step moves at most one segment;
	        // passing the last one also ends the loop.
	        if (passedTime > times[currentState]) {
	            currentState++;
	        }
		} while (passedTime < animationTime);

        // Set after the animation; OnGUI builds its own text and does not read this field.
        waveString = string.Empty + SurvivalLevelManager.getWaveNumber();

		// Restores 0 when started from show; the later close sets timeScale back to 1.
		Time.timeScale = oldTimeScale;
	}
	
    private Rect interpolateSize(
            float origWidth,
            float origHeight,
            float destWidth,
            float destHeight,
            float passedTime
    ) {
        Rect interpolatedRect = new Rect(0, 0,
                origWidth + (destWidth - origWidth) * passedTime,
                origHeight + (destHeight - origHeight) * passedTime);
        return interpolatedRect;
    }

    private void prepareFontStyle() {
        waveNumberLabel.normal.textColor = Configuration.COLOR_TEXT_HIGH_SCORE_DIALOG;
        waveNumberLabel.fontSize = (int)(FONT_SIZE_LABEL * Configuration.getFontSizeModifier());
    }
}
