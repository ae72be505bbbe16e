/*
 * Shows a modal dialog with the player's rank: an icon, a title image, a bonus image and a
 * progress bar with a "count / requirement" label read from PlayerParameters. Start sizes the
 * dialog from the screen height, picks the rank textures once and lays out every rectangle at zero
 * size. show pauses the game, claims the shared Configuration.isDialogShown flag and runs
 * animateAppear, which grows the dialog by calling initFrames at each step. OnGUI draws only while
 * isShown is true, and close restores the time scale and releases the shared flag.
 */
using UnityEngine;
using System.Collections;

public class DialogRank : MonoBehaviour {
	
	// STYLES
	private GUIStyle blackout = new GUIStyle();
	/// <summary>
	/// Background of the outer group; the child rectangles are laid out relative to it because they
	/// are drawn inside GUI.BeginGroup.
	/// </summary>
	public GUIStyle dialogBackground;
	public GUIStyle closeButton;
    public GUIStyle rankIconLabel;
    public GUIStyle rankTitleLabel;
    public GUIStyle rankBonusLabel;
    public GUIStyle backLineStyle;
    public GUIStyle frontLineStyle;
    public GUIStyle rankProgressLabel;

	
	// RECTANGLES
	private Rect dialogRect;
	private Rect closeButtonRect;
    private Rect rankIconRect;
    private Rect rankTitleRect;
    private Rect rankBonusRect;
	private Rect screenRect;
    private Rect rankProgressLabelRect;

    private Rect progressIndicatorRect;
    private Rect bodyCountRect;
	
	// VARIABLES
	public bool isShown;
	
	/// <summary>
	/// Full-size dialog dimensions set in Start; animateAppear scales these by factors from 0 to 1.
	/// </summary>
	private float DIALOG_WIDTH;
	private float DIALOG_HEIGHT;

    private string rankBonusText;
	
	private const int FONT_SIZE_BONUS_LABEL = 20;
    private const int FONT_SIZE_PROGRESS_LABEL = 20;

	// Use this for initialization
	void Start () {
        // Example: on a 720-pixel-high screen the dialog is 432 high and 734.4 wide (1.7 × 432).
        DIALOG_HEIGHT = Screen.height * 0.6f;
        DIALOG_WIDTH = DIALOG_HEIGHT * 1.7f;

        // DP must be read before any initFrames call, because the title and progress rectangles
        // add 10 * DP and 5 * DP gaps.
        DP = Configuration.getDP();
		
		// Textures are chosen only here, so a rank change while this component lives shows up only
		// after Start runs again.
		checkPlayerRank();

		isShown = false;
		// Zero-size frames keep the layout defined until show starts the animation.
		initFrames(0, 0);
		screenRect = new Rect(0, 0, Screen.width, Screen.height);
		prepareFontStyle();
	}
	
	// Update is called once per frame
	void Update () {
				
	}
    /// <summary>
    /// Multiplier from Configuration used for the fixed spacing in initFrames.
    /// </summary>
    private float DP;
	
	void OnGUI() {
		if (isShown) {
			// Full-screen dimming box whose texture alpha animateAppear ramps up.
			GUI.Box(screenRect, string.Empty, blackout);
	        GUI.BeginGroup(dialogRect, string.Empty, dialogBackground);
            GUI.Box(rankIconRect, string.Empty, rankIconLabel);
            GUI.Box(rankTitleRect, string.Empty, rankTitleLabel);
            
            GUI.Box(rankBonusRect, string.Empty, rankBonusLabel);

            // Nested group: bodyCountRect and rankProgressLabelRect are relative to the progress
            // bar, not to the dialog.
            GUI.BeginGroup(progressIndicatorRect, string.Empty, backLineStyle);
            
            GUI.Box(bodyCountRect, string.Empty, frontLineStyle);
			// The label reads the count and requirement every frame, while the filled width is
			// computed only in initFrames, so the bar follows the values only when the frames are
			// recomputed.
			GUI.Label(rankProgressLabelRect, string.Empty + PlayerParameters.instance().getPlayerBodyCount() + " / " + PlayerParameters.instance().getNextRankRequirements(), rankProgressLabel);
            
            GUI.EndGroup();
		
			// Drawn last inside the outer group so it sits over the other elements.
			if (GUI.Button(closeButtonRect, string.Empty, closeButton)) {
				close();
			}
			GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// Sets the three rank textures on the inspector styles; for a rank outside the five cases the
	/// styles keep the backgrounds they already had.
	/// </summary>
	private void checkPlayerRank() {
		switch (PlayerParameters.instance().getPlayerRank()) {
		case PlayerRank.RECRUIT:
			rankIconLabel.normal.background = (Texture2D) Resources.Load("Textures/Common/rank_recruit");
            rankTitleLabel.normal.background = (Texture2D)Resources.Load("Textures/Texts/recruit_white");
		    rankBonusLabel.normal.background = (Texture2D) Resources.Load("Textures/Rank/recruit");
			break;
		case PlayerRank.ICE_GUARD:
			rankIconLabel.normal.background = (Texture2D) Resources.Load("Textures/Common/rank_ice_guard");
            rankTitleLabel.normal.background = (Texture2D)Resources.Load("Textures/Texts/ice_guard_white");
            rankBonusLabel.normal.background = (Texture2D)Resources.Load("Textures/Rank/ice_guard");
			break;
		case PlayerRank.STORM_TROOPER:
			rankIconLabel.normal.background = (Texture2D) Resources.Load("Textures/Common/rank_storm_trooper");
            rankTitleLabel.normal.background = (Texture2D)Resources.Load("Textures/Texts/storm_trooper_white");
            rankBonusLabel.normal.background = (Texture2D)Resources.Load("Textures/Rank/storm_trooper");
			break;
		case PlayerRank.ICE_HUNTER:
			rankIconLabel.normal.background = (Texture2D) Resources.Load("Textures/Common/rank_snow_hunter");
            rankTitleLabel.normal.background = (Texture2D)Resources.Load("Textures/Texts/snow_hunter_white");
            rankBonusLabel.normal.background = (Texture2D)Resources.Load("Textures/Rank/snow_hunter");
			break;
		case PlayerRank.ICE_MASTER:
			rankIconLabel.normal.background = (Texture2D) Resources.Load("Textures/Common/rank_ice_master");
			rankTitleLabel.normal.background = (Texture2D)Resources.Load("Textures/Texts/ice_master_white");
            rankBonusLabel.normal.background = (Texture2D)Resources.Load("Textures/Rank/ice_master");
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Returns without effect while any dialog holds the shared flag.
	/// </summary>
	public void show() {
		if (Configuration.isDialogShown) {
			return;
		}
		Configuration.isDialogShown = true;
		// Toggles rather than sets; because close clears it, a show after a close makes it true.
		isShown = !isShown;
		// Pauses the game; animateAppear briefly sets 0.01 and at its end restores the 0 it saw on
		// entry.
		Time.timeScale = 0;
		StartCoroutine(animateAppear(0.05f));
	}

	/// <summary>
	/// Releasing the shared flag lets MainMenuGraphic accept touches and the rank button again.
	/// </summary>
	public void close() {
		Time.timeScale = 1;
		isShown = false;
		Configuration.isDialogShown = false;
	}
	
	/// <summary>
	/// Recomputes every rectangle from one dialog size: the dialog is centred and children are
	/// proportional, so calling it with the animated size scales the whole layout.
	/// </summary>
	private void initFrames(float width, float height) {
		float dialogWidth = width;
		float dialogHeight = height;
		dialogRect = new Rect(Screen.width / 2 - dialogWidth / 2, Screen.height / 2 - dialogHeight / 2, dialogWidth, dialogHeight);

        float buttonSize = dialogWidth * 0.4f;
        // The close button is a square 40% of the dialog width in the top-right corner.
        closeButtonRect = new Rect(dialogWidth - buttonSize, 0, buttonSize, buttonSize);

        float maxIconSize = dialogHeight * 0.24f;
        rankIconRect = new Rect(0.1f * dialogWidth, 0.26f * dialogHeight, maxIconSize, maxIconSize);

        // The title starts right of the icon after a 10 * DP gap and is raised by 10% of the icon
        // height.
        rankTitleRect = new Rect(rankIconRect.x + rankIconRect.width + 10 * DP, rankIconRect.y - rankIconRect.height * 0.1f, dialogWidth * 0.55f, rankIconRect.height);

        float rankTitleWidth = rankTitleRect.width;
        // The progress bar sits 5 * DP below the title, with the title's width and a height of 20%
        // of that width.
        progressIndicatorRect = new Rect(rankTitleRect.x, rankTitleRect.y + rankTitleRect.height + 5 * DP, rankTitleWidth, rankTitleWidth * 0.2f);
        rankBonusRect = new Rect(progressIndicatorRect.x + progressIndicatorRect.width * 0.13f, progressIndicatorRect.y + progressIndicatorRect.height * 0.5f, progressIndicatorRect.width * 0.69f, dialogHeight * 0.3f);

        // Inner fill is inset by 15% of the bar height on the left and 10% on top.
        bodyCountRect = new Rect(progressIndicatorRect.height * 0.15f, progressIndicatorRect.height * 0.1f, progressIndicatorRect.width, progressIndicatorRect.height * 0.42f);
        // Rect is a struct, so the label keeps this full-width copy while only bodyCountRect is
        // narrowed on the next line.
        rankProgressLabelRect = bodyCountRect;
        // Fill width is the inner width (bar width minus 30% of bar height) times count /
        // requirement. Example: bar 200 × 40, count 30, requirement 60 gives (200 - 12) * 30 / 60
        // = 94. The left operand is a float, so a requirement of 0 gives a float division by zero,
        // not an exception.
        bodyCountRect.width = (progressIndicatorRect.width - progressIndicatorRect.height * 0.3f) * PlayerParameters.instance().getPlayerBodyCount() / PlayerParameters.instance().getNextRankRequirements();
	}

	/// <summary>
	/// Grows the dialog from 0 to full size, advancing passedTime by a fixed 0.01 per step rather
	/// than by measured time.
	/// </summary>
	public IEnumerator animateAppear(float animationTime) {
		float oldTimeScale = Time.timeScale;
	    // At timeScale 0 a scaled WaitForSeconds would not finish; at 0.01 each wait of deltaTime
	    // * timeScale = 0.0001 scaled seconds lasts about 0.01 real seconds.
	    Time.timeScale = 0.01f;
		float passedTime = 0;
		// One segment, from factor 0 at time 0 to factor 1 at animationTime.
		float[] sizes = {0, 1f};// width and height factors
	    float[] times = {0, 1 * animationTime};

        int currentState = 0;

        initFrames(sizes[currentState] * DIALOG_WIDTH, sizes[currentState] * DIALOG_HEIGHT);

        currentState = 1;
        float deltaTime = 0.01f;
		do {
	        // Example: animationTime 0.05 and passedTime 0.02 give a fraction of 0.4, so 40% of
	        // the full width and height.
	        Rect destRect = interpolateSize(
	                sizes[currentState - 1] * DIALOG_WIDTH,
	                sizes[currentState - 1] * DIALOG_HEIGHT,
	                sizes[currentState] * DIALOG_WIDTH,
	                sizes[currentState] * DIALOG_HEIGHT,
	                (passedTime - times[currentState - 1]) / (times[currentState] - times[currentState - 1])
	        );

			initFrames(destRect.width, destRect.height);
			// Blackout alpha rises to 0.6 together with the growth.
			blackout.normal.background = Configuration.getBlackout(0.6f * passedTime / animationTime);

			yield return new WaitForSeconds(deltaTime * Time.timeScale);
			passedTime += deltaTime;

	        // currentState passes the last entry only once passedTime exceeds animationTime, which
	        // also ends the loop, so sizes[2] is never read.
	        if (passedTime > times[currentState]) {
	            currentState++;
	        }
		} while (passedTime < animationTime);

		// Restores the scale seen on entry, 0 when started from show, so the game stays paused
		// until close.
		Time.timeScale = oldTimeScale;
	}
	
    /// <summary>
    /// Interpolates size only; position is left at 0 because initFrames re-centres the dialog.
    /// </summary>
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

    /// <summary>
    /// Scales the base font sizes by Configuration's modifier, e.g. modifier 1.5 gives 30.
    /// </summary>
    private void prepareFontStyle() {
        rankBonusLabel.normal.textColor = Configuration.COLOR_TEXT_RANK_DIALOG;
        rankBonusLabel.fontSize = (int)(FONT_SIZE_BONUS_LABEL * Configuration.getFontSizeModifier());
        rankProgressLabel.normal.textColor = Configuration.COLOR_TEXT_RANK_DIALOG;
        rankProgressLabel.fontSize = (int)(FONT_SIZE_PROGRESS_LABEL * Configuration.getFontSizeModifier());
    }
}
