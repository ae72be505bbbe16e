/*
 * Draws the in-game health bar, the coin count with a coin icon, and the score. Coins and score
 * are read from the PlayerParameters singleton on every GUI pass, and the health bar is hidden
 * while any dialog is shown. Layout is computed once in Start from the screen size; updateHealth
 * resizes the bar from a supplied value against maxHealth.
 */
using UnityEngine;

public class PlayerStatsIndicator : MonoBehaviour
{
	private const int FONT_SIZE_LABEL = 37;
	public GUIStyle backLineStyle;
	public GUIStyle healthLineStyle;
	public GUIStyle coinsLabelStyle;
	public GUIStyle coinStyle;
	public GUIStyle scoreLabelStyle;
	private Rect coinsLabelRect;
	private Rect coinRect;
	private Rect scoreLabelRect;
	private Rect helathIndicatorRect;
	private Rect healthRect;	
	public float maxHealth;
	private float maxIndicatorWidth;
	
	private PlayerParameters playerParams;
	
	
	void Start () 
	{
		playerParams = PlayerParameters.instance();
		float dp = Configuration.getDP();
		
		float x = Screen.width*0.02f;
		helathIndicatorRect = new Rect(x, Screen.height*0.02f,Screen.width*0.3f,Screen.height*0.1f);
		// The fill rect is relative to the indicator group, inset 13% from its left. Its width
		// here is remembered as the full-health length.
		healthRect = new Rect(helathIndicatorRect.width*0.13f,helathIndicatorRect.height*0.20f,helathIndicatorRect.width*0.85f,helathIndicatorRect.height*0.38f);
		maxIndicatorWidth = healthRect.width;
		
		
		x = Screen.width*0.6f;
		float width = Screen.width*0.95f-x;
		scoreLabelRect = new Rect(x,helathIndicatorRect.y,width,Screen.height*0.06f);
		
		float height = Screen.height*0.06f;
		// The coin icon is a square at the right end of the score column, 5 dp below the score
		// label. The coin count fills the space to its left, minus a 5 dp gap.
		coinRect = new Rect(x + width - height,scoreLabelRect.y+scoreLabelRect.height + 5*dp, height, height);
		coinsLabelRect = new Rect(x, coinRect.y, width-height-5*dp, coinRect.height);
		
		prepareFontStyle();
	}

	// Update is called once per frame
	void Update () 
	{

	}	
	
	public void updateHealth(float health) 
	{
		// Keeps a 5-pixel minimum. With a full width of 255 and maxHealth 100, health 50 gives 5 +
		// 250 × 0.5 = 130, and health 0 gives 5.
		healthRect.width = 5 + (maxIndicatorWidth-5)*health/maxHealth;
	}
	
	
	void OnGUI() 
	{
		if (!Configuration.isDialogShown) 
		{
			GUI.BeginGroup(helathIndicatorRect,string.Empty,backLineStyle);
			GUI.Box(healthRect,string.Empty,healthLineStyle);
			GUI.EndGroup();
		}
		
		GUI.Box(coinsLabelRect,""+playerParams.getPlayerCoins(),coinsLabelStyle);
		GUI.Box(coinRect,string.Empty,coinStyle);
		
		GUI.Box(scoreLabelRect, "Score: "+playerParams.getPlayerScore(),scoreLabelStyle);
	}
	
	private void prepareFontStyle() {
		coinsLabelStyle.normal.textColor = Configuration.COLOR_TEXT_COUNTER_GAME;
		coinsLabelStyle.fontSize = (int) (FONT_SIZE_LABEL * Configuration.getFontSizeModifier());
		
		scoreLabelStyle.normal.textColor = Configuration.COLOR_TEXT_COUNTER_GAME;
		scoreLabelStyle.fontSize = (int) (FONT_SIZE_LABEL * Configuration.getFontSizeModifier());
	}
}
