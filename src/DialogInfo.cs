/*
 * Shows an animated dialog whose Facebook, Twitter and Weibo buttons open fixed profile pages in
 * the browser, plus a close button. show checks and sets the shared Configuration.isDialogShown
 * flag, pauses with a timescale of 0 and starts animateAppear. That coroutine resizes the dialog
 * through initFrames in steps and sets the timescale back to 1. OnGUI draws the dimmed backdrop
 * and buttons only while isShown is set, and close clears it along with the shared flag.
 */
using UnityEngine;
using System.Collections;

public class DialogInfo : MonoBehaviour {
	public GUIStyle dialogBackground, facebookButton, twitterButton,weiboButton, closeButton;
	private Rect dialogRect;
	private Rect screenRect;
	public bool isShown;
	
	
	private float DIALOG_WIDTH;
	private float DIALOG_HEIGHT;
	
	
	private GUIStyle blackout=new GUIStyle();
	private Rect[] contentRects=new Rect[5];
	private const string twitterURL="http://twitter.com/example_studio";
	private const string facebookURL="http://www.facebook.com/pages/Example-Studio/100000000000000";
	private const string weiboURL="http://weibo.com/1000000000";	
	// Use this for initialization
	void Start () {
		DIALOG_HEIGHT=Screen.height*0.8f;
		DIALOG_WIDTH=DIALOG_HEIGHT*0.8f;
		isShown=false;
		// A zero size keeps the dialog collapsed until animateAppear grows it.
		initFrames(0,0);
		screenRect=new Rect(0,0,Screen.width,Screen.height);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI(){
		if(isShown){
			GUI.Box(screenRect,string.Empty,blackout);
			
			GUI.BeginGroup(dialogRect,string.Empty,dialogBackground);

			if(GUI.Button(contentRects[1],string.Empty,facebookButton))
			{
				followOnSocialNet(facebookURL);
			}
			
			if(GUI.Button(contentRects[2],string.Empty,twitterButton)){
				followOnSocialNet(twitterURL);
	        }	
			
			if(GUI.Button(contentRects[3],string.Empty,weiboButton)){
				followOnSocialNet(weiboURL);
	        }				
			if(GUI.Button(contentRects[4],string.Empty,closeButton)){
				close();
			}
			
			GUI.EndGroup();
		}
	}
	 /// <summary>
     /// Followon social net.
    /// </summary>
    /// <param name="socialURL">Social URL.</param>
    public static void followOnSocialNet(string socialURL)
    {
       
            Application.OpenURL(socialURL);
        
       
    }
	public void show(){
		if(Configuration.isDialogShown==true){
			return;
		}
		Configuration.isDialogShown=true;
		isShown=!isShown;
		Time.timeScale=0;
		StartCoroutine(animateAppear(0.15f));
	}
	
	public void close()
	{
		isShown=false;
		Configuration.isDialogShown=false;
	}
	private void initFrames(float width, float height){
		float dlgWidth=width;
		float dlgHeight=height;
		dialogRect=new Rect(Screen.width/2-dlgWidth/2f,Screen.height/2-dlgHeight/2f,dlgWidth,dlgHeight);
		
		contentRects[0]=new Rect(0,0.05f*dlgHeight,dlgWidth,0.1f*dlgHeight);
		// Icons are the width divided by 5.5, and the three share buttons sit 1.4 icons above the
		// bottom, centered with 1.3-icon steps. The close button's x is 2*(width/1.8 -
		// iconSize/2), that is width/0.9 - iconSize: 456.8 for a 491.52-wide dialog with iconSize
		// 89.4.
		float iconSize=dlgWidth/5.5f;
		
		float oneLineOffset=dialogRect.height-1.4f*iconSize;
		float leftOffset=dlgWidth/1.8f-0.5f*iconSize;
		contentRects[2]=new Rect(dlgWidth/2f-0.5f*iconSize,oneLineOffset,iconSize,iconSize);
		contentRects[1]=new Rect(contentRects[2].x-1.3f*iconSize,oneLineOffset,iconSize,iconSize);
		contentRects[3]=new Rect(contentRects[2].x+1.3f*iconSize,oneLineOffset,iconSize,iconSize);
		contentRects[4]=new Rect(leftOffset*2,0,iconSize,iconSize);
	}
	
	public IEnumerator animateAppear(float animationTime){
		// A timescale of 0.01 lets WaitForSeconds(0.0001) take about 0.01 real seconds while the
		// game is otherwise paused.
		Time.timeScale=0.01f;
		float passedTime=0;
		float[] sizes=new float[]{0, 1.15f, 0.9f, 1.0f};
		float[] times=new float[]{0,0.7f*animationTime, 0.9f*animationTime, 1.0f*animationTime}; 
		int currentState=0;
		initFrames(sizes[currentState]*DIALOG_WIDTH, sizes[currentState]*DIALOG_HEIGHT);
		currentState=1;
		float deltaTime=0.01f;
		do {
			// Interpolates between the keyframe sizes 0, 1.15, 0.9 and 1.0 at 0, 70%, 90% and 100%
			// of animationTime, moving to the next stage once passedTime passes the current
			// stage's end.
			Rect destRect=interpolateSize(sizes[currentState-1]*DIALOG_WIDTH,sizes[currentState-1]*DIALOG_HEIGHT,sizes[currentState]*DIALOG_WIDTH,sizes[currentState]*DIALOG_HEIGHT,(passedTime-times[currentState-1])/(times[currentState]-times[currentState-1]));
			initFrames(destRect.width,destRect.height);
			blackout.normal.background=Configuration.getBlackout(0.6f*passedTime/animationTime);
			yield return new WaitForSeconds(deltaTime*Time.timeScale);
			passedTime+=deltaTime;
			if(passedTime>times[currentState]){
				currentState++;
			}
		} while (passedTime<animationTime);
		
		// Game time runs normally again once the dialog has appeared.
		Time.timeScale=1f;
	}
	
	
	private Rect interpolateSize(float origWidth, float origHeight, float destWidth, float destHeight, float passedTime){
		Rect destRect=new Rect(0,0,origWidth+(destWidth-origWidth)*passedTime,origHeight+(destHeight-origHeight)*passedTime);
		
		return destRect;
	}
}
