/*
 * Runs the chapter-select screen, which draws a back button and a 2x2 grid of four chapters, each
 * with a title and a coin price for chapters 2–4. Chapter 0 is always open. Each other chapter is
 * open when PlayerPrefs holds 1 under "Chapter" plus its index. Pressing an open chapter sets the
 * survival start wave and loads the game scene. Pressing a locked one shows either the buy dialog
 * or the "not enough coins" notification, depending on the player's coins. Both dialogs are read
 * from this GameObject in Start. The buy dialog calls openChapter back, which charges the price,
 * stores the unlock and restyles the buttons.
 */
using UnityEngine;
using System.Collections;

public class ChaptersGraphic : MonoBehaviour {
	
	/// <summary>
	/// Index 0 is the back button. Each chapter then takes three slots in order: button, title
	/// label and price label (1–3, 4–6, 7–9, 10–12).
	/// </summary>
	Rect[] contentRects = new Rect[13];
    /// <summary>
    /// Coin icons, indexed by chapter. Only entries 1–3 are assigned, because chapter 0 has no
    /// price.
    /// </summary>
    Rect[] coinsRects = new Rect[4];
    
    public GUIStyle styleBackButton;
    public GUIStyle styleFirstChapter;
    public GUIStyle styleSecondChapter;
    public GUIStyle styleThirdChapter;
    public GUIStyle styleFouthChapter;

    public GUIStyle styleChapterText;
    public GUIStyle styleCoinsText;
    public GUIStyle styleCoins;
    
    Texture2D FIRST_CHAPTER;
    Texture2D SECOND_CHAPTER;
    Texture2D THIRD_CHAPTER;
    Texture2D FOUTH_CHAPTER;
        
    public static int screenWidth;
	public static int screenHeight = 0;
    public static float screenDPI;

    public static int guiDepth;

	NotificationDialog notificationDialog;
    BuyConfirmationDialog buyDialog;
    /// <summary>
    /// Coin price per chapter index. This is also the amount deducted by openChapter.
    /// </summary>
    int[] chapterRequirements = new int[] { 0, 500, 1200, 2300 };
	
	// Use this for initialization
	void Start () {
        FIRST_CHAPTER = (Texture2D)Resources.Load("Textures/Chapters/chapter_1");
        SECOND_CHAPTER = (Texture2D)Resources.Load("Textures/Chapters/chapter_2");
        THIRD_CHAPTER = (Texture2D)Resources.Load("Textures/Chapters/chapter_3");
        FOUTH_CHAPTER = (Texture2D)Resources.Load("Textures/Chapters/chapter_4");
        Configuration.setVolume(Configuration.getVolume());
		screenHeight = Screen.height;
		screenWidth = Screen.width;
        screenDPI = Screen.dpi;
        // Off Android and iPhone, a fixed DPI of 170 is used in place of Screen.dpi.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
            screenDPI = 170;
        }
        // Unlocked chapters are restyled before the first OnGUI pass, so they appear open from the
        // first frame.
        PrepareChapters();
        PrepareFontStyle();		
		InitFrames ();	
		
		notificationDialog = GetComponent<NotificationDialog>();
        buyDialog = GetComponent<BuyConfirmationDialog>();
        // Lets the buy dialog call openChapter on this screen.
        buyDialog.dialogDelegate = this;
	}
	
    
	void OnGUI()
    {
	    // The back button is neither clickable nor drawn while any dialog is up. Chapter buttons
	    // are still drawn, but chapterPressed ignores them.
	    if (!Configuration.isDialogShown && GUI.Button(contentRects[0], "", styleBackButton))
        {
            loadLevel(Configuration.LEVEL_MAIN_MENU);
        }
        
        if (GUI.Button(contentRects[1], "", styleFirstChapter))
        {            
            chapterPressed(0);    
        }
        GUI.Box(contentRects[2], "Chapter 1", styleChapterText);
        
        if (GUI.Button(contentRects[4], "", styleSecondChapter))
        {
            chapterPressed(1);  
        }
        GUI.Box(contentRects[5], "Chapter 2", styleChapterText);
        GUI.Box(contentRects[6], "" + chapterRequirements[1], styleCoinsText);
        GUI.Box(coinsRects[1], "", styleCoins);
        
        if (GUI.Button(contentRects[7], "", styleThirdChapter))
        {
            chapterPressed(2);  
        }
        GUI.Box(contentRects[8], "Chapter 3", styleChapterText);
        GUI.Box(contentRects[9], "" + chapterRequirements[2], styleCoinsText);
        GUI.Box(coinsRects[2], "", styleCoins);
        
        if (GUI.Button(contentRects[10], "", styleFouthChapter))
        {
            chapterPressed(3);  
        }
        GUI.Box(contentRects[11], "Chapter 4", styleChapterText);
        GUI.Box(contentRects[12], "" + chapterRequirements[3], styleCoinsText);
        GUI.Box(coinsRects[3], "", styleCoins);        
        
        // Escape loads the main menu without the progress coroutine; it is checked here and in
        // Update, so one press can start a load from each.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Configuration.onBackPressed();
        }
    }

    void chapterPressed(int chapter)
    {
        // Input is blocked while a dialog is open, so pressing a chapter behind the buy prompt
        // cannot stack a second dialog.
        if (Configuration.isDialogShown)
        {
            return;
        }
        if (isChapterOpened(chapter))
        {
            // Chapter n starts at wave 10n + 1, so chapter 2 begins at wave 21.
            switch (chapter)
            {
                case 0:
                    SurvivalLevelManager.startFromWave = 1;
                    break;
                case 1:
                    SurvivalLevelManager.startFromWave = 11;
                    break;
                case 2:
                    SurvivalLevelManager.startFromWave = 21;
                    break;
                case 3:
                    SurvivalLevelManager.startFromWave = 31;
                    break;
            }
            // loadGameLevel resets the game state and starts the async load. The coroutine raises
            // the progress flag until the load finishes.
            StartCoroutine(loadLevelCourutine(Configuration.loadGameLevel()));
        } else
        {
            int playerCoins = PlayerParameters.instance().getPlayerCoins();
            // Equal coins are enough: with exactly 500 coins, chapter 1 offers the purchase.
            if (playerCoins >= chapterRequirements[chapter])
            {
                buyDialog.chapter = chapter;
                buyDialog.title = "Open chapter";
                buyDialog.message = "Open this chapter for\n" + chapterRequirements[chapter] + " coins";
                buyDialog.show();
            } else
            {
                notificationDialog.title = "Not enough coins";                
                notificationDialog.message = "You need " + chapterRequirements[chapter] + " coins\nto unlock this chapter";
                notificationDialog.show();
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Configuration.onBackPressed();
        }
    }
    
    void InitFrames() {
        // Every size is derived from screen height, so the grid keeps its proportions on different
        // aspect ratios.
        float bottomMarginGUI = Screen.height * 0.13f;
        float buttonSize = Screen.height * 0.11f;
        
		contentRects[0] = new Rect(Screen.height * 0.03f, Screen.height - bottomMarginGUI, buttonSize, buttonSize);
        
        float chapterSize = Screen.height * 0.4f;
		float chapterMarginLeft = Screen.height * 0.05f;
		// Centres the grid horizontally with a 4-margin gap between columns. At 1024x768: size =
		// 307.2, margin = 38.4, left = 512 - 76.8 - 307.2 = 128. The right column then starts at
		// 128 + 307.2 + 153.6 = 588.8.
		float marginChapterLeft = Screen.width / 2 - chapterMarginLeft * 2 - chapterSize;
		// The top row ends one margin above mid-height. At 768 px high, top = 384 - 38.4 - 307.2 =
		// 38.4, so chapter 1's title strip starts at y = 0.
		float marginChapterTop = Screen.height / 2 - chapterMarginLeft - chapterSize;    
        float coinsSize = chapterMarginLeft * 0.75f;
        
		contentRects[1] = new Rect(marginChapterLeft, marginChapterTop, chapterSize, chapterSize);
		// Title strip, one margin tall, directly above the button.
		contentRects[2] = new Rect(contentRects[1].xMin, contentRects[1].yMin - chapterMarginLeft, chapterSize, chapterMarginLeft);
		// Price strip, covering the left half of the button's bottom margin-high band.
		contentRects[3] = new Rect(contentRects[1].xMin, contentRects[1].yMax - chapterMarginLeft, chapterSize / 2, chapterMarginLeft);        
        
		contentRects[4] = new Rect(contentRects[1].xMax + chapterMarginLeft * 4, contentRects[1].yMin, chapterSize, chapterSize);
		contentRects[5] = new Rect(contentRects[4].xMin, contentRects[4].yMin - chapterMarginLeft, chapterSize, chapterMarginLeft);
		contentRects[6] = new Rect(contentRects[4].xMin, contentRects[4].yMax - chapterMarginLeft, chapterSize / 2, chapterMarginLeft);
		// The coin icon starts at the button's horizontal midpoint, just right of the price text,
		// and is 0.75 of a margin square.
		coinsRects[1] = new Rect(contentRects[4].xMax - chapterSize / 2, contentRects[4].yMax - chapterMarginLeft, coinsSize, coinsSize);
        
		// The second row starts two margins below the first, leaving room for its title strip.
		contentRects[7] = new Rect(marginChapterLeft, contentRects[1].yMax + chapterMarginLeft * 2, chapterSize, chapterSize);
		contentRects[8] = new Rect(contentRects[7].xMin, contentRects[7].yMin - chapterMarginLeft, chapterSize, chapterMarginLeft);
		contentRects[9] = new Rect(contentRects[7].xMin, contentRects[7].yMax - chapterMarginLeft, chapterSize / 2, chapterMarginLeft);
		coinsRects[2] = new Rect(contentRects[7].xMax - chapterSize / 2, contentRects[7].yMax - chapterMarginLeft, coinsSize, coinsSize);
        
		contentRects[10] = new Rect(contentRects[4].xMin, contentRects[7].yMin, chapterSize, chapterSize);
		contentRects[11] = new Rect(contentRects[10].xMin, contentRects[10].yMin - chapterMarginLeft, chapterSize, chapterMarginLeft);
		contentRects[12] = new Rect(contentRects[10].xMin, contentRects[10].yMax - chapterMarginLeft, chapterSize / 2, chapterMarginLeft);
		coinsRects[3] = new Rect(contentRects[10].xMax - chapterSize / 2, contentRects[10].yMax - chapterMarginLeft, coinsSize, coinsSize);
	}
	
	void PrepareChapters() {
        if (isChapterOpened(1))
        {
            // Swaps in the onActive background as the unlocked look. Nothing here switches it
            // back.
            styleSecondChapter.normal.background = styleSecondChapter.onActive.background;
        }
        if (isChapterOpened(2))
        {
            styleThirdChapter.normal.background = styleThirdChapter.onActive.background;
        }
        if (isChapterOpened(3))
        {
            styleFouthChapter.normal.background = styleFouthChapter.onActive.background;
        }                        

    }

    bool isChapterOpened(int chapter)
    {
        if (chapter == 0) {
            return true;
        }
        // A missing key reads as 0, so a chapter never bought stays locked.
        bool isOpened = PlayerPrefs.GetInt("Chapter" + chapter) == 1;
        return isOpened;
    }

	public void openChapter(int chapter)
	{
		// The balance check happens in chapterPressed before the buy dialog is shown.
		PlayerParameters.instance().decreaseCoins(chapterRequirements[chapter]);
        PlayerPrefs.SetInt("Chapter" + chapter, 1);
		// Re-running the restyle makes the newly bought chapter look open immediately.
		PrepareChapters();
	}
	
	void PrepareFontStyle() {
        
	    styleChapterText.fontSize = (int)(styleChapterText.fontSize * Configuration.getFontSizeModifier());
        styleChapterText.normal.textColor = Configuration.COLOR_TEXT_SHOP;
        
        styleCoinsText.fontSize = (int)(styleCoinsText.fontSize * Configuration.getFontSizeModifier());
	}

	public void loadLevel(string level)
    {
  		// Used by the back button.
  		AsyncOperation async =  Application.LoadLevelAsync(level);
		StartCoroutine(loadLevelCourutine(async));  
    }
    
	/// <summary>
	/// Polls every 0.01 s. The progress flag drives ProgressBar while the scene loads.
	/// </summary>
	public IEnumerator loadLevelCourutine(AsyncOperation async)
    {
 		Configuration.progressFlag = true;
        while (!async.isDone) {
            yield return new WaitForSeconds(0.01f);
        }
        Configuration.progressFlag = false;
	}
}
