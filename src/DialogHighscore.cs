/*
 * Shows the player's best results as label and value rows in an animated dialog, with buttons that
 * open share pages on Facebook, Twitter and Weibo, plus a close button. Start reads the maximum
 * values from PlayerParameters into static fields, which the static share methods read to append
 * the highscore to the shared text. show checks and sets the shared Configuration.isDialogShown
 * flag, pauses with a timescale of 0 and starts animateAppear. That coroutine grows the dialog
 * through initFrames and leaves the timescale at 1. close clears isShown and the shared flag.
 */
using UnityEngine;
using System.Collections;

public class DialogHighscore : MonoBehaviour {
	public GUIStyle dialogBackground, facebookButton, twitterButton,weiboButton, closeButton, countLabel;
	private Rect dialogRect;
	private Rect screenRect;
	public bool isShown;
	private Rect closeButtonRect;
	private const int FONT_SIZE_LABEL =45;
	private const string MAX_WAVE_STRING="MAX WAVE";
	private const string HIGHSCORE_STRING="HIGHSCORE";
	private const string MAX_HELPERS_STRING="MAX HELPERS";
	private const string MAX_ICECUBES_STRING="MAX ICE CUBES";
	const string twitterShareURL = "http://twitter.com/intent/tweet";
	private const string facebookShareURL="http://www.facebook.com/dialog/feed";

	private const string weiboShareURL="http://service.weibo.com/share/share.php";

    const string twitterAccount = "example_studio";
	private const string facebookAppID = "YOUR_FACEBOOK_APP_ID";
	private const string yourScore="The Snowball Highscore: ";
	
	private const string alvivelStdURL = "http://studio.example";
	private const string pathTopicture="http://images.example/icon.gif";
	private const string msgName="iPad Epic Showball Fight game";
	
	
	private float DIALOG_WIDTH;
	private float DIALOG_HEIGHT;
	
	
	private GUIStyle blackout=new GUIStyle();
	private Rect[] contentRects=new Rect[12];
	private string scoreString="000";
	
	/// <summary>
	/// Static so the static share methods can append it; each Start overwrites it from
	/// PlayerParameters.
	/// </summary>
	private static int highscore=0;
	private static int maxWave;
	private static int maxHelpers;
	private static int maxIceCubes;

	// Use this for initialization
	void Start () {
		// The dialog is 80% of the screen height tall and 80% of that wide, for example 614.4 by
		// 491.52 on a 768-pixel-high screen.
		DIALOG_HEIGHT=Screen.height*0.8f;
		DIALOG_WIDTH=DIALOG_HEIGHT*0.8f;
		highscore=PlayerParameters.instance().getMaxValue("MaxScore");
		maxWave=PlayerParameters.instance().getMaxValue("MaxWave");
		maxHelpers=PlayerParameters.instance().getMaxValue("MaxHelpers");
		maxIceCubes=PlayerParameters.instance().getMaxValue("MaxIceCubes");

		isShown=false;
		initFrames(0,0);
		screenRect=new Rect(0,0,Screen.width,Screen.height);
		prepareFontStyle();
	}
	
	private void prepareFontStyle(){
		countLabel.normal.textColor=Configuration.COLOR_TEXT_HIGH_SCORE_DIALOG;
		countLabel.fontSize=(int)(FONT_SIZE_LABEL*Configuration.getFontSizeModifier());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI(){
		if(isShown){
			GUI.Box(screenRect,string.Empty,blackout);
			GUI.BeginGroup(dialogRect,string.Empty,dialogBackground);

			// Each value rectangle pairs with the label rectangle four indices later, from 4 with
			// 8 up to 7 with 11, on the same row.
			GUI.Box(contentRects[4],string.Empty+highscore,countLabel);
			GUI.Box(contentRects[8],HIGHSCORE_STRING,countLabel);
			
			GUI.Box(contentRects[5],string.Empty+maxWave,countLabel);
			GUI.Box(contentRects[9],MAX_WAVE_STRING,countLabel);
			
			GUI.Box(contentRects[6],string.Empty+maxHelpers,countLabel);
			GUI.Box(contentRects[10],MAX_HELPERS_STRING,countLabel);
			
			GUI.Box(contentRects[7],string.Empty+maxIceCubes,countLabel);
			GUI.Box(contentRects[11],MAX_ICECUBES_STRING,countLabel);
			

			if(GUI.Button(contentRects[1],string.Empty,facebookButton))
			{
           		ShareInFacebook(facebookShareURL, alvivelStdURL, pathTopicture,msgName,msgName,yourScore, alvivelStdURL);
			}
			
			if(GUI.Button(contentRects[2],string.Empty,twitterButton)){
				Debug.Log("SHARE");
                ShareInTwitter(yourScore,twitterShareURL, alvivelStdURL, twitterAccount, "en");          
	        }	
			
			if(GUI.Button(contentRects[3],string.Empty,weiboButton)){
				ShareInWeibo(alvivelStdURL,yourScore,pathTopicture, "zh_cn");
	        }				
			if(GUI.Button(closeButtonRect,string.Empty,closeButton)){
				close();
			}
			
			GUI.EndGroup();
		}
	}
	public void  close()
	{
		isShown=false;
		Configuration.isDialogShown=false;
	}
	  /// <summary>
     /// Shares the high score on twitter.
     /// </summary>
     /// <param name="text">Text.</param>
     /// <param name="Address">Share URL.</param>
     /// <param name="url">URL.</param>
     /// <param name="related">Related.</param>
     /// <param name="lang">Lang.</param>
     public  static void ShareInTwitter(string text,string Address, string url, string related, string lang = "en")
     {
        Debug.Log("Share twitter");
      // Parameters are URL-escaped, then the highscore digits are appended right after the escaped
      // text, so the tweet text reads the prefix followed by the number.
      Application.OpenURL(Address  + "?text=" + WWW.EscapeURL(text)+highscore+"&url=" + WWW.EscapeURL(url) + "&related=" + WWW.EscapeURL(related) + "&lang=" + WWW.EscapeURL(lang));
     }
    /// <summary>
     /// Facebooks the share.
     /// </summary>
     /// <param name="ShareUrl">Share URL.</param>
     /// <param name="link">Link.</param>
     /// <param name="pictureLink">Picture link.</param>
     /// <param name="name">Name.</param>
     /// <param name="caption">Caption.</param>
     /// <param name="description">Description.</param>
     /// <param name="redirectUri">Redirect URI.</param>
    
    public static void ShareInFacebook(string ShareUrl, string link, string pictureLink, string name, string caption, string description, string redirectUri)
     {
      

        // name and caption both get msgName, and link and redirect_uri both get alvivelStdURL. The
        // highscore follows the escaped description.
        Application.OpenURL(ShareUrl + "?app_id=" + facebookAppID + "&link=" + WWW.EscapeURL(link) + "&picture=" +WWW.EscapeURL(pictureLink) + "&name=" +WWW.EscapeURL(name) + "&caption=" + WWW.EscapeURL(caption) + "&description=" + WWW.EscapeURL(description)+highscore + "&redirect_uri=" + WWW.EscapeURL(redirectUri));
     }
    /// <summary>
     /// weibo
     /// </summary>
     /// <param name="url">URL.</param>
     /// <param name="title">Title.</param>
      /// <param name="pic">pictureLink.</param>
     /// <param name="lang">Lang.</param>
     public  static void ShareInWeibo(string url,string title,string pic, string lang = "zh_cn")
     { 
      // Builds the query on a fixed base address. The highscore follows the escaped title, and the
      // language goes in a language parameter.
      Application.OpenURL("http://service.weibo.com/share/share.php?url=" + WWW.EscapeURL(url) + "&title=" + WWW.EscapeURL(title)+highscore + "&pic=" + WWW.EscapeURL(pic) + "&language=" + WWW.EscapeURL(lang));
     }
	public void show(){

		// This guards on the shared flag rather than on isShown, so the dialog opens only when no
		// dialog holds the flag, and then isShown is toggled.
		if(Configuration.isDialogShown==true){
			return;
		}
		Configuration.isDialogShown=true;
		isShown=!isShown;
		Time.timeScale=0;
		StartCoroutine(animateAppear(0.15f));
	}
	
	private void initFrames(float width, float height){
		float dlgWidth=width;
		float dlgHeight=height;
		dialogRect=new Rect(Screen.width/2-dlgWidth/2f,Screen.height/2-dlgHeight/2f,dlgWidth,dlgHeight);
		
		contentRects[0]=new Rect(0,0.05f*dlgHeight,dlgWidth,0.1f*dlgHeight);
		float iconSize=dlgWidth/5f;
		
		// iconSize is a fifth of the width. The share buttons sit 1.4 icons above the bottom, with
		// the middle one centered and the others 1.3 icons to each side, leaving 0.3-icon gaps.
		float oneLineOffset=dialogRect.height-1.4f*iconSize;
		contentRects[2]=new Rect(dlgWidth/2f-0.5f*iconSize,oneLineOffset,iconSize,iconSize);
		contentRects[1]=new Rect(contentRects[2].x-1.3f*iconSize,oneLineOffset,iconSize,iconSize);
		contentRects[3]=new Rect(contentRects[2].x+1.3f*iconSize,oneLineOffset,iconSize,iconSize);
		
		
		// Values go at width/1.37 (about 0.73 of the width) and labels at width/8, in rows 2.1,
		// 1.7, 1.2 and 0.7 icon heights above the buttons. The last value uses width/1.3.
		contentRects[4]=new Rect(dlgWidth/1.37f,contentRects[3].y-2.1f*contentRects[3].height,dialogRect.width,dialogRect.height*0.17f);
		contentRects[8]=new Rect(dlgWidth/8f,contentRects[3].y-2.1f*contentRects[3].height,dialogRect.width,dialogRect.height*0.17f);


		contentRects[5]=new Rect(dlgWidth/1.37f,contentRects[3].y-1.7f*contentRects[3].height,dialogRect.width,dialogRect.height*0.17f);
		contentRects[9]=new Rect(dlgWidth/8f,contentRects[3].y-1.7f*contentRects[3].height,dialogRect.width,dialogRect.height*0.17f);


		contentRects[6]=new Rect(dlgWidth/1.37f,contentRects[3].y-1.2f*contentRects[3].height,dialogRect.width,dialogRect.height*0.17f);
		contentRects[10]=new Rect(dlgWidth/8f,contentRects[3].y-1.2f*contentRects[3].height,dialogRect.width,dialogRect.height*0.17f);


		contentRects[7]=new Rect(dlgWidth/1.3f,contentRects[3].y-0.7f*contentRects[3].height,dialogRect.width,dialogRect.height*0.17f);
		contentRects[11]=new Rect(dlgWidth/8f,contentRects[3].y-0.7f*contentRects[3].height,dialogRect.width,dialogRect.height*0.17f);
		// Square close button in the top-right corner of the dialog.
		closeButtonRect=new Rect(dlgWidth-iconSize,0,iconSize,iconSize);
	}
	
	public IEnumerator animateAppear(float animationTime){
		// At a timescale of 0.01, each WaitForSeconds(0.0001) below lasts about 0.01 real seconds,
		// matching the 0.01 added to passedTime per step.
		Time.timeScale=0.01f;
		float passedTime=0;
		float[] sizes=new float[]{0, 1.15f, 0.9f, 1.0f};
		// For 0.15 seconds the keyframes fall at 0, 0.105, 0.135 and 0.15, scaling the dialog from
		// 0 to 1.15 to 0.9 to 1.0 for an overshoot and settle.
		float[] times=new float[]{0,0.7f*animationTime, 0.9f*animationTime, 1.0f*animationTime}; 
		int currentState=0;
		initFrames(sizes[currentState]*DIALOG_WIDTH, sizes[currentState]*DIALOG_HEIGHT);
		currentState=1;
		float deltaTime=0.01f;
		do {
			// This is the fraction within the current stage. At passedTime 0.12 in stage 2 it is
			// (0.12-0.105)/0.03 = 0.5, giving 1.15 + (0.9-1.15)*0.5 = 1.025 of full size.
			Rect destRect=interpolateSize(sizes[currentState-1]*DIALOG_WIDTH,sizes[currentState-1]*DIALOG_HEIGHT,sizes[currentState]*DIALOG_WIDTH,sizes[currentState]*DIALOG_HEIGHT,(passedTime-times[currentState-1])/(times[currentState]-times[currentState-1]));
			initFrames(destRect.width,destRect.height);
			// Passes 0.6*passedTime/animationTime to Configuration.getBlackout, so the value rises
			// from 0 toward 0.6.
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
		// scoreString counts up to highscore over about 100 steps and stops once passedTime
		// reaches 1. A highscore of 0 skips the loop.
		while(scoreCounter<highscore){
			scoreCounter=highscore*passedTime/1f;
			scoreString=string.Empty+(int)scoreCounter;
			yield return new WaitForSeconds(deltaTime*Time.timeScale);
			passedTime+=deltaTime;
		}
		scoreString= string.Empty+highscore;
		// Resumes normal time, unlike the 0 set in show.
		Time.timeScale=1f;
	}
	
	
	private Rect interpolateSize(float origWidth, float origHeight, float destWidth, float destHeight, float passedTime){
		Rect destRect=new Rect(0,0,origWidth+(destWidth-origWidth)*passedTime,origHeight+(destHeight-origHeight)*passedTime);
		
		return destRect;
	}
}
