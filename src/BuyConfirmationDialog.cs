/*
 * Shows a modal "open chapter" prompt over a dimmed screen, and the prompt grows from a point to
 * full size when it appears. The chapter screen fills in chapter, title and message, then calls
 * show, which raises the global dialog flag, enables the component so OnGUI runs, and starts the
 * appear coroutine. The OK button hands the chapter back to dialogDelegate.openChapter and then
 * closes. The dismiss button only closes. Closing disables the component and clears the flag,
 * which the chapter screen and counters check before taking input.
 */
using UnityEngine;
using System.Collections;

public class BuyConfirmationDialog : MonoBehaviour {

    /// <summary>
    /// Gets the chosen chapter when OK is pressed. The chapter screen assigns itself here in its
    /// Start.
    /// </summary>
    public ChaptersGraphic dialogDelegate;
    public int chapter;

    public string title;
    public string message;
    public GUIStyle dialogBackgroundStyle;
    public GUIStyle titleLabelStyle;
    public GUIStyle messageLabelStyle;
    public GUIStyle okButtonStyle;

    Rect screenRect;
    private Rect dialogRect;
    private Rect titleRect;
    private Rect messageRect;
    private Rect dismissButtonRect;
    private Rect okButtonRect;

    GUIStyle blackout = new GUIStyle();
    GUIStyle dismissButtonStyle = new GUIStyle();
    float currentScale;

    void Start()
    {
	    // Scales fonts against a 1024x768 baseline. For example, at 1280x720 the modifier is
	    // min(1.25, 0.9375) = 0.9375, so a 32 pt title becomes 30.
	    titleLabelStyle.fontSize = (int)(titleLabelStyle.fontSize * Configuration.getFontSizeModifier());
        messageLabelStyle.fontSize = (int)(messageLabelStyle.fontSize * Configuration.getFontSizeModifier());
        initFrames();
        titleLabelStyle.normal.textColor = Configuration.COLOR_TEXT_HIGH_SCORE_DIALOG;
        messageLabelStyle.normal.textColor = Configuration.COLOR_TEXT_HIGH_SCORE_DIALOG;
    }

    void initFrames()
    {
        // Child rects below are relative to dialogRect, because OnGUI draws them inside
        // GUI.BeginGroup.
        float dialogWidth = Screen.width * 0.35f;
        float dialogHeight = Screen.height * 0.35f;
        screenRect = new Rect(0, 0, Screen.width, Screen.height);
        // The dialog is 35% of each screen side and starts at 32.5%, so its centre is exactly the
        // screen centre (0.325 + 0.35 / 2 = 0.5).
        dialogRect = new Rect(Screen.width * 0.325f, Screen.height * 0.325f, Screen.width * 0.35f, Screen.height * 0.35f);
        // The dismiss button is a small hit area in the top-right corner, drawn with an empty
        // default style.
        dismissButtonRect = new Rect(dialogWidth * 0.85f, 0, dialogWidth * 0.15f, dialogHeight * 0.15f);
        titleRect = new Rect(0, 0, dialogWidth, dialogHeight * 0.25f);
        // Vertical layout as fractions of dialog height: title 0–25%, a 5% gap, message 30–70%,
        // another 5% gap, then the OK button at 75–95%.
        messageRect = new Rect(0, titleRect.y + titleRect.height + dialogHeight * 0.05f, dialogWidth, dialogHeight * 0.4f);

        // The OK button spans 40% to 80% of the dialog width.
        okButtonRect = new Rect(dialogWidth * 0.4f, messageRect.y + messageRect.height + dialogHeight * 0.05f, dialogWidth * 0.4f, dialogHeight * 0.2f);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnGUI()
    {
        GUI.depth = 0;

        // The blackout is drawn before the scale matrix is set, so it always covers the full
        // screen unscaled.
        GUI.Box(screenRect, "", blackout);
        
        // While the appear animation runs, the whole dialog is scaled around the screen centre.
        if (currentScale < 1)
        {

            // The translation keeps the dialog centre fixed. For a 1000 px wide screen at scale
            // 0.5: translateX = 500 - 500 * 0.5 = 250, and the centre 500 maps to 250 + 500 * 0.5
            // = 500.
            float translateX = Screen.width / 2 - (dialogRect.x + dialogRect.width / 2) * (currentScale);
            float translateY = Screen.height / 2 - (dialogRect.y + dialogRect.height / 2) * (currentScale);
            GUI.matrix = Matrix4x4.TRS(new Vector3(translateX, translateY, 0), Quaternion.identity,
                                        new Vector3(currentScale, currentScale, 1));
        }

        GUI.BeginGroup(dialogRect, "", dialogBackgroundStyle);
        
        GUI.Label(titleRect, title, titleLabelStyle);
        GUI.Label(messageRect, message, messageLabelStyle);

        if (GUI.Button(dismissButtonRect, "", dismissButtonStyle))
        {
            close();
        }

        if (GUI.Button(okButtonRect, "", okButtonStyle))
        {
            // The delegate is called before close. openChapter charges the coins and stores the
            // unlock while the dialog is still flagged as shown.
            if (dialogDelegate != null)
            {
                dialogDelegate.openChapter(chapter);
            }
            close();
        }

        GUI.EndGroup();
    }

    public void show()
    {
        // The flag must be set before the next GUI pass so the screens underneath ignore their own
        // buttons.
        Configuration.isDialogShown = true;
        this.enabled = true;
        StartCoroutine(animateAppear(0.1f));
    }

    public void close()
    {
        this.enabled = false;
        Configuration.isDialogShown = false;
    }

    /// <summary>
    /// Steps in increments of 0.01 s. With animationTime 0.1 this is about ten steps: blackout
    /// alpha ramps from 0.06 toward 0.6, and currentScale ramps from 0.1 toward 1. Each step builds
    /// a new blackout texture.
    /// </summary>
    public IEnumerator animateAppear(float animationTime)
    {
        float passedTime = 0.01f;
        currentScale = 0.01f;
        do
        {
            blackout.normal.background = Configuration.getBlackout(0.6f * passedTime / animationTime);

            // The wait is multiplied by Time.timeScale.
            yield return new WaitForSeconds(0.01f * Time.timeScale);
            passedTime += 0.01f;
            currentScale = passedTime / animationTime;
        } while (passedTime < animationTime);
    }
}
