/*
 * Shows a full-screen help overlay only on the first run: a PlayerPrefs key records that it was
 * shown, and on later starts the component destroys itself. While shown it holds the game paused
 * each frame and claims the shared dialog flag until the close button is pressed.
 */
using UnityEngine;

public class HelpDialog : MonoBehaviour {
    public const string HELP_IS_ALREADY_SHOW = "HELP_IS_ALREADY_SHOW";

    public GUIStyle closeBtnStyle;
    public GUIStyle helpStyle;
    private GUIStyle blackout = new GUIStyle();

    private Rect screenRect;
    private Rect closeBtnRect;

    private int isShow;

    // Use this for initialization
	void Start () {
        screenRect = new Rect(0, 0, Screen.width, Screen.height);
        closeBtnRect = new Rect(Screen.width * 0.65f, Screen.height * 0.7f, Screen.width * 0.3f, Screen.height * 0.2f);

        blackout.normal.background = Configuration.getBlackout(0.5f);

        // GetInt returns 0 for a missing key, so the first run takes the else branch.
        isShow = PlayerPrefs.GetInt(HelpDialog.HELP_IS_ALREADY_SHOW);

        if (isShow != 0) {
            Destroy(this);
        } else {
            Configuration.isDialogShown = true;
            // The key is written when the help opens, so quitting before pressing close still
            // counts as shown.
            PlayerPrefs.SetInt(HelpDialog.HELP_IS_ALREADY_SHOW, 1);
        }
	}
    
    void Update() {
        if (isShow == 0) {
            // Re-applied every frame, so the game stays paused even if other code changes
            // timeScale meanwhile.
            Time.timeScale = 0;
        }
    }

    void OnGUI() {
        if (isShow == 0) {
            GUI.Box(screenRect, string.Empty, blackout);
            GUI.Box(screenRect, string.Empty, helpStyle);
            
            if (GUI.Button(closeBtnRect, string.Empty, closeBtnStyle)) {
                Time.timeScale = 1;
                close();
            }
        }
    }

    private void close() {
        Time.timeScale = 1;
        Configuration.isDialogShown = false;
        isShow = 0;
        Destroy(this);
    }
}
