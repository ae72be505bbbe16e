/*
 * Drives the main menu. Start reloads the scene once per process, sets up ads, volume, screen
 * metrics and the rank badge, and unlocks snowballs by rank. Update sends the back key to quit and
 * the first touch or mouse click to handleTouch, which hit-tests world-space CustomButton objects
 * and loads a level or opens the highscore dialog. OnGUI draws the sound toggle and the rank badge
 * that opens DialogRank; touches and the badge are ignored while Configuration.isDialogShown is
 * set.
 */
using UnityEngine;
using System.Collections;

public class MainMenuGraphic : MonoBehaviour {
	
	public GUIStyle customStyleButtonPlay;
	public GUIStyle customStyleButtonAnim;
	public GUIStyle customStyleButtonSoundOn;
	public GUIStyle customStyleButtonSoundOff;
	public GUIStyle customStyleButtonHighScore;
	public GUIStyle customStyleButtonShop;
    public GUIStyle customStylePlayerRank;

    /// <summary>
    /// Public static screen metrics filled in Start; screenDPI is replaced by 170 off Android and
    /// iPhone.
    /// </summary>
    public static int screenHeight;
    public static int screenWidth;
    public static float screenDPI;

    private Rect soundBtnRect;
    private Rect playerRankRect;
	
	/// <summary>
	/// Order matters: index 0 play, 1 chapters, 2 shop, 3 highscore, each needing a CustomButton
	/// component.
	/// </summary>
	public GameObject[] buttons;
	private CustomButton playButton;
	private CustomButton chaptersButton;
	private CustomButton shopButton;
	private CustomButton highscoreButton;
	
	public AudioClip mainTheme;
    private Rect currentFrame;

    private DialogHighscore dialogHighscore;
    private DialogInfo dialogInfo;
    private DialogRank dialogRank;

    /// <summary>
    /// Static, so it keeps its value across the scene reload below and the reload happens only on
    /// the first Start in the process.
    /// </summary>
    private static bool isFirstStart = false;
	
	// Use this for initialization
	void Start () {
        if (!isFirstStart)
        {
            // Nothing returns here, so the rest of Start also runs in this first instance.
            Application.LoadLevel("main_menu");
            isFirstStart = true;
        }

        AdBannerObserver.Initialize("YOUR_AD_APP_ID", string.Empty, 30);
        // The coroutine that raised the loading flag ended with the scene it was started in.
        Configuration.progressFlag = false;

        dialogHighscore = (DialogHighscore) GetComponent(typeof(DialogHighscore));
        dialogInfo = (DialogInfo) GetComponent(typeof(DialogInfo));
        dialogRank = (DialogRank) GetComponent(typeof(DialogRank));
		
        // Re-applies the stored volume setting on entry.
        Configuration.setVolume(Configuration.getVolume());

        // Example: a 720-high screen gives 72, so the sound button is 86.4 square, 108 from the
        // right edge and 36 from the top; the rank badge is 90 square at (36, 36).
        float buttonSize = Screen.height * 0.1f;

        screenHeight = Screen.height;
        screenWidth = Screen.width;
		screenDPI = Screen.dpi;
		
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
			screenDPI = 170;
		}
        soundBtnRect = new Rect(Screen.width - 1.5f * buttonSize, buttonSize / 2, buttonSize * 1.2f, buttonSize * 1.2f);
        playerRankRect = new Rect(0.5f * buttonSize, 0.5f * buttonSize, buttonSize * 1.25f, buttonSize * 1.25f);
		
		openSnowballIfRankAchieved();
		setStyleForPlayerRank();

		playButton = buttons[0].GetComponent<CustomButton>();
        chaptersButton = buttons[1].GetComponent<CustomButton>();
		shopButton = buttons[2].GetComponent<CustomButton>();
		highscoreButton = buttons[3].GetComponent<CustomButton>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
            Configuration.onQuitPressed();
		}
		// Only the Began phase of the first touch counts; mouse clicks are read only when no touch
		// is present.
		if (Input.touches.Length > 0) {
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began) {
				handleTouch(touch.position);
			}
		} else if (Input.GetMouseButtonDown(0)) {
			handleTouch(Input.mousePosition);
		}
	}

	private void handleTouch(Vector3 position) {
		if (Configuration.isDialogShown) {
			return;
		}
		Debug.Log("Handle touch");
		// The hit test uses world x and z, dropping y.
		Vector3 worldPos = Camera.main.ScreenToWorldPoint(position);
		Vector2 worldPosCorrected = new Vector2(worldPos.x, worldPos.z);
		// Buttons are tested in order and the first that accepts the touch wins.
		if (playButton.interceptTouchEvent(worldPosCorrected, CustomEventType.TOUCH_DOWN)) {
            // Play starts the survival run from wave 1.
            SurvivalLevelManager.startFromWave = 1;
			StartCoroutine(loadLevelCourutine(Configuration.loadGameLevel()));
		} else if (chaptersButton.interceptTouchEvent(worldPosCorrected, CustomEventType.TOUCH_DOWN)) {
			loadLevel("chapters");
		} else if (highscoreButton.interceptTouchEvent(worldPosCorrected, CustomEventType.TOUCH_DOWN)) {
            dialogHighscore.show();
		} else if (shopButton.interceptTouchEvent(worldPosCorrected, CustomEventType.TOUCH_DOWN)) {
			loadLevel("shop");
		}
	}

    void OnGUI() {
        // The style follows the current volume flag and a click flips it; this button works even
        // while a dialog is shown.
        if (GUI.Button(soundBtnRect, string.Empty, Configuration.getVolume() ? customStyleButtonSoundOn : customStyleButtonSoundOff)) {
            Configuration.setVolume(!Configuration.getVolume());
        }
        
        // The short-circuit skips drawing the badge entirely while a dialog is open.
        if (!Configuration.isDialogShown && GUI.Button(playerRankRect, string.Empty, customStylePlayerRank)) {
            dialogRank.show();
        }
    }
	
	/// <summary>
	/// ICE_GUARD opens the stun snowball and ICE_MASTER the strong one; every other rank opens
	/// nothing here.
	/// </summary>
	private void openSnowballIfRankAchieved() {
		switch (PlayerParameters.instance().getPlayerRank()) {
		case PlayerRank.ICE_GUARD:
			Shop.getInstance().openStunSnowball();
			break;
		case PlayerRank.ICE_MASTER:
			Shop.getInstance().openStrongSnowball();
			break;
		default:
			Debug.Log("All snowballs closed according current rank");
			break;
		}
	}

	private void setStyleForPlayerRank() {
		switch (PlayerParameters.instance().getPlayerRank()) {
		case PlayerRank.RECRUIT:
			customStylePlayerRank.normal.background = (Texture2D) Resources.Load("Textures/Common/rank_recruit");
			break;
		case PlayerRank.ICE_GUARD:
			customStylePlayerRank.normal.background = (Texture2D) Resources.Load("Textures/Common/rank_ice_guard");
			break;
		case PlayerRank.STORM_TROOPER:
			customStylePlayerRank.normal.background = (Texture2D) Resources.Load("Textures/Common/rank_storm_trooper");
			break;
		case PlayerRank.ICE_HUNTER:
			customStylePlayerRank.normal.background = (Texture2D) Resources.Load("Textures/Common/rank_snow_hunter");
			break;
		case PlayerRank.ICE_MASTER:
			customStylePlayerRank.normal.background = (Texture2D) Resources.Load("Textures/Common/rank_ice_master");
			break;
		default:
			Debug.Log("No rank");
			break;
		}
	}

	/// <summary>
	/// Starts from the sound button's rect moved up by half its height, then slides it open.
	/// </summary>
	public void show() {
        currentFrame = soundBtnRect;
        currentFrame.y -= currentFrame.height / 2;
        StartCoroutine(slidingAnimation(0.07f, 1));
	}

    public void close() {
        StartCoroutine(closeThread());
	}

	private IEnumerator closeThread() {
		yield return StartCoroutine(slidingAnimation(0.1f, -1));
	}
	
	/// <summary>
	/// Each step changes height by 1.7 × width × step / animationTime, times the direction, and
	/// moves y by the opposite, so 1 grows the frame upward and -1 shrinks it. The first pass uses
	/// deltaTime 0, so change begins on the second. Example: width 86.4 and 0.07 s give about 20.98
	/// per step.
	/// </summary>
	private IEnumerator slidingAnimation(float animationTime, int xDirection) {
		float passedTime = 0;
        float deltaTime = 0;
		do {
            currentFrame.height += 1.7f * (xDirection * (currentFrame.width * deltaTime / animationTime));
            currentFrame.y -= 1.7f * (xDirection * (currentFrame.width * deltaTime / animationTime)); 
            deltaTime = 0.01f;
            yield return new WaitForSeconds(deltaTime * Time.timeScale);
			passedTime += deltaTime;
		} while (passedTime < animationTime);
    }

	public void loadLevel(string level) {
		AsyncOperation async = Application.LoadLevelAsync(level);
		StartCoroutine(loadLevelCourutine(async));
	}

	/// <summary>
	/// Raises the loading flag and waits for the load but never lowers the flag itself.
	/// </summary>
	public IEnumerator loadLevelCourutine(AsyncOperation async) {
		
		Configuration.progressFlag = true;
		
		while (!async.isDone) {
			yield return new WaitForSeconds(0.01f);
		}
	}
}
