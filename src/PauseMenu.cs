/*
 * Draws an in-game pause button and, when it is pressed, a side menu that slides in from the left
 * over a darkening overlay, with resume, replay, volume and main-menu buttons and the current wave
 * number. show pauses the game and starts the slide coroutine; close runs the reverse slide and
 * then restores normal speed. Configuration.isDialogShown is shared with other screens: show does
 * nothing while it is set, and every menu exit clears it. Level loads run asynchronously while
 * Configuration.progressFlag is raised.
 */
using UnityEngine;
using System.Collections;

public class PauseMenu : MonoBehaviour 
{
	private const int FONT_SIZE_LABEL = 22;
	public GUIStyle background;
	public GUIStyle resumeButton;
	public GUIStyle pauseButton;
	public GUIStyle replayButton;
	public GUIStyle volumeOnButton;
	public GUIStyle volumeOffButton;
	public GUIStyle waveLabel;
	public GUIStyle menuButton;
	private Rect[] buttonFrames = new Rect[6];
	private Rect menuFrame;
	private Rect currentFrame;
	private GUIStyle blackout = new GUIStyle();
	public bool isShown;
	
	private Rect screenRect;
	
	void Start () 
	{	
		initFrames();
		
		currentFrame = menuFrame;
		isShown = false;	
		
		screenRect = new Rect(0,0,Screen.width, Screen.height);
		prepareFontStyle();
	}

	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnGUI()
	{
		if (isShown) 
		{
			GUI.Box(screenRect, string.Empty, blackout);
			
			GUI.BeginGroup(currentFrame,string.Empty,background);
			
			if (GUI.Button (buttonFrames[0],string.Empty,resumeButton)) {
				close();
			}	
			if (GUI.Button (buttonFrames[1],string.Empty,replayButton)) {
				PlayerParameters.instance().checkMaxValues();
				Configuration.isDialogShown = false;
				Configuration.loadGameLevel();
			}
			if (GUI.Button (buttonFrames[4],string.Empty,menuButton)) {
				// Time is restored before loading because the menu leaves timeScale at 0, and the
				// loading coroutine's WaitForSeconds counts scaled time.
				Time.timeScale = 1;
				PlayerParameters.instance().checkMaxValues();
				Configuration.isDialogShown = false;
				loadLevel("main_menu");
			}
			
			if(Configuration.getVolume()){
				if (GUI.Button (buttonFrames[2],string.Empty,volumeOnButton)) {
					Configuration.setVolume(false);
				}	
			}else{
				if (GUI.Button (buttonFrames[2],string.Empty,volumeOffButton)) 
				{
					Configuration.setVolume(true);
				}	
			}
			
			GUI.Box(buttonFrames[3],"Wave "+SurvivalLevelManager.getWaveNumber(),waveLabel);

			
			GUI.EndGroup();
		}
		else 
		{
			if (GUI.Button (buttonFrames[5],string.Empty,pauseButton)) 
			{
				show();
			}
		}
	}
	
	
	public void show()
	{
		if (Configuration.isDialogShown) return;
		
		Configuration.isDialogShown = true;
		isShown = !isShown;
		
		Time.timeScale = 0;
		
		
		// Starts the menu one full width off the left edge; the slide then moves it right toward x
		// = 0.
		currentFrame.x = -currentFrame.width;
		StartCoroutine(slidingAnimation(0.07f, 1));
	}	
	
	IEnumerator slidingAnimation(float animationTime, int xDirection)
	{
		float oldTimeScale = Time.timeScale;
		// WaitForSeconds counts scaled time, so the slide cannot advance at timeScale 0. At 0.01,
		// a wait of 0.01 × 0.01 scaled seconds lasts about 0.01 real seconds.
		Time.timeScale = 0.01f;
		
		float passedTime = 0;
		float deltaTime = 0;
		do{
			// Each step moves width × step / duration. The first pass moves nothing because
			// deltaTime starts at 0.
			currentFrame.x += xDirection*(currentFrame.width*deltaTime/animationTime);
			if (xDirection > 0) {
				blackout.normal.background = Configuration.getBlackout(0.6f*passedTime/animationTime);
			} else {
				blackout.normal.background = Configuration.getBlackout(0.6f*(1-passedTime/animationTime));
			}
				
			deltaTime = 0.01f;
			yield return new WaitForSeconds(deltaTime * Time.timeScale);
			passedTime += deltaTime;
		} while(passedTime < animationTime);
		
		// For show this restores the 0 set before the coroutine started, so the game stays paused
		// while the menu is open.
		Time.timeScale = oldTimeScale;
	}
	
	public void close()
	{
		StartCoroutine(closeThread());
	}	
	IEnumerator closeThread()
	{
		yield return StartCoroutine(slidingAnimation(0.1f, -1));
	
		isShown = false;
		Configuration.isDialogShown = false;
		Time.timeScale = 1;
	}
	
	private void initFrames() 
	{
		// Example on a 1000×600 screen: the menu is 200 wide, buttons are 90 with x = 55 and
		// spacing 18. Replay sits at y 210, volume at 318, main menu at 426, and the wave label at
		// 318 / 2.3 ≈ 138.
		float menuWidth = Screen.width*0.2f;
		float buttonSize = menuWidth*0.45f;
		
		menuFrame = new Rect(0,0,menuWidth,Screen.height);		
		float x = (menuFrame.width/2-buttonSize/2);
		float distanceButtonsOffset = buttonSize*0.2f;
		
		
		buttonFrames[0] = new Rect(x,0.05f*menuFrame.height,buttonSize,buttonSize);
		buttonFrames[0].y = Screen.height*0.1f;
		buttonFrames[1] = new Rect(x,menuFrame.height*0.35f,buttonSize,buttonSize);
		buttonFrames[2] = new Rect(x,buttonFrames[1].y + buttonSize + distanceButtonsOffset,buttonSize,buttonSize);
		buttonFrames[3] = new Rect(x,buttonFrames[2].y/2.3f,buttonSize,buttonFrames[0].height);
		buttonFrames[4] = new Rect(x,buttonFrames[2].y+buttonSize + distanceButtonsOffset,buttonSize,buttonSize);
		// The pause button uses screen coordinates because it is drawn outside the menu group.
		buttonFrames[5] = new Rect( Screen.width*0.02f, Screen.height*0.15f , Screen.height*0.09f, Screen.height*0.09f);
	}
	
	private void prepareFontStyle() {
		waveLabel.normal.textColor = Configuration.COLOR_TEXT_HIGH_SCORE_DIALOG;
		waveLabel.fontSize = (int) (FONT_SIZE_LABEL * Configuration.getFontSizeModifier());
	}
	
	public void loadLevel(string level){
		AsyncOperation async = Application.LoadLevelAsync(level);
		StartCoroutine(loadLevelCourutine(async));
	}
	
	public IEnumerator loadLevelCourutine(AsyncOperation async){
		Configuration.progressFlag = true;
		
		while(!async.isDone)
			yield return new WaitForSeconds(0.01f);
			
		Configuration.progressFlag = false;
	}
}
