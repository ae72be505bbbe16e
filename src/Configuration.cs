/*
 * Holds static settings shared across scenes: text colours, the game font, density helpers, a
 * blackout texture builder, the persisted volume switch, scene names and scene-loading helpers.
 * isDialogShown is raised by dialogs and read by screens and counters to suppress their GUI input.
 * progressFlag is raised during scene loads and read by ProgressBar.
 */
using UnityEngine;

public class Configuration {

    public static Color32 COLOR_TEXT_SHOP = new Color32(27, 71, 128, 255);
    public static Color32 COLOR_TEXT_RANK_DIALOG = new Color32(255, 255, 255, 255);
    public static Color32 COLOR_TEXT_HIGH_SCORE_DIALOG = new Color32(255, 255, 255, 255);
    public static Color32 COLOR_TEXT_COUNTER_GAME = new Color32(27, 71, 128, 255);
    public static Font FONT = (Font)Resources.Load("Fonts/Survivant", typeof(Font));
    
    private const string VOLUME_KEY = "volume";

    /// <summary>
    /// Both density values are computed lazily. Zero means not computed yet.
    /// </summary>
    private static float dpi;
    private static float dp;

    public static bool isDialogShown = false;

    public static bool progressFlag;

	public static float getDP()
    {
        if (dp == 0)
        {
            // Density-independent pixel scale against 160 dpi. For example, a 320 dpi screen gives
            // 2.
            dp = getDpi() / 160;
        }
        return dp;
    }

    public static float getDpi()
    {
        if (dpi == 0)
        {
            // Desktop and editor builds use 160 dpi, so getDP returns 1 there.
            dpi = (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) ? Screen.dpi : 160;
        }
        return dpi;
    }

    /// <summary>
    /// Returns a new 2x2 texture of uniform black at the given alpha, for stretching over the
    /// screen. Each call allocates a new texture.
    /// </summary>
    public static Texture2D getBlackout(float alpha) {
        Texture2D blackoutTexture = new Texture2D(2, 2);
        
        for (int i = 0; i < blackoutTexture.width; i++) {
            for (int j = 0; j < blackoutTexture.height; j++) {
                Color color = new Color(0, 0, 0, alpha);
                blackoutTexture.SetPixel(i, j, color);
            }
        }
        blackoutTexture.Apply();
        return blackoutTexture;
    }

    public static void setVolume(bool volumeOn) {        
        // Persists the choice and applies it to all audio at once through the global listener.
        PlayerPrefs.SetInt(VOLUME_KEY, volumeOn ? 1 : 0);
        AudioListener.volume = volumeOn ? 1 : 0;
    }
    
    public static bool getVolume() {
        // A missing key reads as 0, so volume is off until it has been stored as on.
        return PlayerPrefs.GetInt(VOLUME_KEY) == 1;
    }
        
    public const string LEVEL_CHAPTERS = "chapters";
    public const string LEVEL_MAIN_MENU = "main_menu";
    public const string LEVEL_SHOP = "shop";
    private const string LEVEL_GAME = "game";
    public const string LEVEL_QUIT = "quit";
    
    public static AsyncOperation loadGameLevel() {
        Debug.Log("Load game level");
        // Stops the running game's manager before the static game and player state are reset, so
        // it does not act on cleared data during the load.
        if (Game.sharedInstance() != null && (Game.sharedInstance().manager != null)) {                
            Game.sharedInstance().manager.enabled = false;            
        }
        Game.reset();
        PlayerParameters.reset();
        return Application.LoadLevelAsync(LEVEL_GAME);
    }
    
    public static AsyncOperation onBackPressed() {
        return Application.LoadLevelAsync(LEVEL_MAIN_MENU);             
    }

    public static void onQuitPressed() {
        Application.Quit();
    }

	public static float getFontSizeModifier() {
		// Takes the smaller of the width and height ratios to 1024x768, so text fits both
		// dimensions. For example, 2048x1536 gives 2.
		float fontSizeModifier = Mathf.Min (Screen.width / 1024f, Screen.height / 768f);
		Debug.Log ("Font size modifier: " + fontSizeModifier);
		return fontSizeModifier;
	}
}
