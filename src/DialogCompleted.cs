/*
 * Shows the end-of-game dialog over a dimmed backdrop, with main-menu and replay buttons and rows
 * for score, wave and coins. show removes the PauseMenu component, pauses with a timescale of 0,
 * sets isShown and the shared Configuration.isDialogShown flag, and starts animateAppear. That
 * coroutine resizes the dialog through initFrames in small steps, then counts the score row up.
 * OnGUI draws only while isShown is set, using the rectangles initFrames last laid out.
 */
using UnityEngine;
using System.Collections;

public class DialogCompleted : MonoBehaviour {	
	public GUIStyle dialogBackground, replayButton, mainMenuButton, counterLabel;
	private Rect dialogRect;
	private Rect screenRect;
	public bool isShown;
		
	
	private const int FONT_SIZE_LABEL =55;
	private const string WAVE_STRING="WAVE      ";
	private const string SCORE_STRING="SCORE     ";
	private const string COINS_STRING="COINS     ";


	private int score;
	
	
	private float DIALOG_WIDTH;
	private float DIALOG_HEIGHT;
	
	private int highscore;
	private GUIStyle blackout=new GUIStyle();
	private Rect[] contentRects=new Rect[6];
	private string scoreString="000";
	// Use this for initialization
	void Start () {
		DIALOG_HEIGHT=Screen.height*0.8f;
		DIALOG_WIDTH=DIALOG_HEIGHT*0.8f;
		score=getScore();
		isShown=false;
		initFrames(0,0);
		screenRect=new Rect(0,0,Screen.width,Screen.height);
		prepareFontStyle();
	}
	
	private void prepareFontStyle(){
		counterLabel.normal.textColor=Configuration.COLOR_TEXT_HIGH_SCORE_DIALOG;
		counterLabel.fontSize=(int)(FONT_SIZE_LABEL*Configuration.getFontSizeModifier());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI(){
		if(isShown){
			GUI.Box(screenRect,string.Empty,blackout);
			
			GUI.BeginGroup(dialogRect,string.Empty,dialogBackground);

			// Both buttons save max values and clear the shared dialog flag before loading another
			// scene.
			if(GUI.Button(contentRects[1],string.Empty,mainMenuButton)){
				PlayerParameters.instance().checkMaxValues();				
				Configuration.isDialogShown=false;
				Application.LoadLevel("main_menu");
			}
			
			if(GUI.Button(contentRects[2],string.Empty,replayButton)){
				PlayerParameters.instance().checkMaxValues();
				Configuration.isDialogShown=false;
				Configuration.loadGameLevel();
			}	
			
			
			GUI.Box(contentRects[3],scoreString,counterLabel);
			GUI.Box(contentRects[4],WAVE_STRING+SurvivalLevelManager.getWaveNumber(),counterLabel);
			GUI.Box(contentRects[5],COINS_STRING+SurvivalLevelManager.COINS_THIS_GAME,counterLabel);
			
			GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// Gets the score from player parameters
	/// </summary>
	/// <returns>
	/// The score for this player
	/// </returns>
	private int getScore(){
		return PlayerParameters.instance().getPlayerScore();
	}
	
	public void show(){
		if(isShown==true){
			return;
		}
		Destroy(GetComponent(typeof(PauseMenu)));
		Time.timeScale=0;
		isShown=true;
		Configuration.isDialogShown=true;
		StartCoroutine(animateAppear(0.15f));
	}
	
	private void initFrames(float width, float height){
		float dlgWidth=width;
		float dlgHeight=height;
		// contentRects are relative to this centered rectangle because OnGUI draws them inside its
		// group. On a 768-pixel-high screen the full dialog is 614.4 by 491.52, so iconSize is
		// 98.3.
		dialogRect=new Rect(Screen.width/2-dlgWidth/2f,Screen.height/2-dlgHeight/2f,dlgWidth,dlgHeight);
		
		contentRects[0]=new Rect(0,0.05f*dlgHeight,dlgWidth,0.1f*dlgHeight);
		float iconSize=dlgWidth/5f;
		
		float oneLineOffset=dialogRect.height-1.1f*iconSize;
		// The buttons span 1.3 to 0.3 icons left of center and 0.3 to 1.3 icons right of it, 1.1
		// icons above the bottom. The text rows sit 2, 1.4 and 0.8 icon heights above them.
		contentRects[1]=new Rect(dlgWidth/2f-1.3f*iconSize,oneLineOffset,iconSize,iconSize);
		contentRects[2]=new Rect(dlgWidth/2f+0.3f*iconSize,oneLineOffset,iconSize,iconSize);
		
		
		contentRects[3]=new Rect(dlgWidth/6f,contentRects[2].y-2f*contentRects[2].height,dialogRect.width,dialogRect.height*0.17f);
		contentRects[4]=new Rect(dlgWidth/6f,contentRects[2].y-1.4f*contentRects[2].height,dialogRect.width,dialogRect.height*0.17f);
		contentRects[5]=new Rect(dlgWidth/6f,contentRects[2].y-0.8f*contentRects[2].height,dialogRect.width,dialogRect.height*0.17f);
	}
	
	public IEnumerator animateAppear(float animationTime){
		// When called from show this captures 0, so restoring it at the end leaves the game paused
		// behind the dialog.
		float oldTimeScale=Time.timeScale;
		// At a timescale of 0.01, each WaitForSeconds(0.0001) lasts about 0.01 real seconds,
		// matching the 0.01 added to passedTime. At a timescale of 0 the wait would not finish.
		Time.timeScale=0.01f;
		float passedTime=0;
		float[] sizes=new float[]{0, 1.15f, 0.9f, 1.0f};
		// Keyframes scale the dialog from 0 to 1.15 to 0.9 to 1.0. For 0.15 seconds they fall at
		// 0, 0.105, 0.135 and 0.15, so at passedTime 0.05 the size is 1.15*0.05/0.105, about 0.55.
		float[] times=new float[]{0,0.7f*animationTime, 0.9f*animationTime, 1.0f*animationTime}; 
		int currentState=0;
		initFrames(sizes[currentState]*DIALOG_WIDTH, sizes[currentState]*DIALOG_HEIGHT);
		currentState=1;
		float deltaTime=0.01f;
		do {
			Rect destRect=interpolateSize(sizes[currentState-1]*DIALOG_WIDTH,sizes[currentState-1]*DIALOG_HEIGHT,sizes[currentState]*DIALOG_WIDTH,sizes[currentState]*DIALOG_HEIGHT,(passedTime-times[currentState-1])/(times[currentState]-times[currentState-1]));
			initFrames(destRect.width,destRect.height);
			blackout.normal.background=Configuration.getBlackout(0.6f*passedTime/animationTime);
			yield return new WaitForSeconds(deltaTime*Time.timeScale);
			passedTime+=deltaTime;
			if(passedTime>times[currentState]){
				currentState++;
			}
		} while (passedTime<animationTime);
		
		
		//score count animation
		
		passedTime=0;
		float scoreCounter=0;
		// scoreCounter reaches the score when passedTime reaches 1, after about 100 steps. A score
		// of 0 skips the loop, and the line after it sets the exact value.
		while(scoreCounter<getScore()){
			scoreCounter=getScore()*passedTime/1f;
			scoreString=SCORE_STRING+(int)scoreCounter;
			yield return new WaitForSeconds(deltaTime*Time.timeScale);
			passedTime+=deltaTime;
		}
		scoreString=SCORE_STRING+getScore();
		
		Time.timeScale=oldTimeScale;
	}
	
	
	private Rect interpolateSize(float origWidth, float origHeight, float destWidth, float destHeight, float passedTime){
		Rect destRect=new Rect(0,0,origWidth+(destWidth-origWidth)*passedTime,origHeight+(destHeight-origHeight)*passedTime);
		
		return destRect;
	}
}
