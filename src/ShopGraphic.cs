/*
 * Runs the shop screen with Unity's immediate-mode GUI. Five item buttons choose the selected
 * ShopItem and update the preview icon, title and quantity. A buy button, active only when the
 * purchase is allowed, hands the item's name to buyContentId, which calls the matching Shop method
 * with the player's current coins. GUIStyle textures double as selection state: onStateChanged and
 * onStateChangedTrack swap a style's normal background between its alternate slots and remember
 * the last selected style. Layout rectangles are computed once in InitFrames; the back button and
 * Escape leave the screen.
 */
using UnityEngine;
using System.Collections;

public class ShopGraphic : MonoBehaviour {
	
	private const int FONT_SIZE_LABEL = 35;
	private const int FONT_SIZE_MESSAGE = 23;
	/// <summary>
	/// Quantity passed to the Shop add methods for every ammunition purchase, matching the "50"
	/// shown for those items.
	/// </summary>
	private const int amount = 50;
	
	public GUIStyle styleBackButton;
	public GUIStyle styleButtonStunSnowballs;
	public GUIStyle styleButtonStrongSnowballs;
	public GUIStyle styleButtonIceCubes;
	
	public GUIStyle styleButtonStunSnowballTrack;
	public GUIStyle styleButtonStrongSnowballTrack;
	
	public GUIStyle styleButtonHandfulOfCoins;
	public GUIStyle styleButtonChestOfCoins;
	
	public GUIStyle styleLabelMessage;
	
	public GUIStyle styleButtonBuy;
	public GUIStyle styleButtonBuyDisabled;
	public GUIStyle styleLabelPrice;
	public GUIStyle styleLabelPriceText;
	public GUIStyle styleLabelGoods;
	
	public GUIStyle styleButtonBuyMore;
	public GUIStyle styleLabelPriceMore;
	public GUIStyle styleLabelGoodsMore;
	
	public GUIStyle styleLabelItemTitle;
	
	public GUIStyle styleLabelCoins;
	public GUIStyle styleCoin;
	
	private GUIStyle styleGood;
	private GUIStyle priceTexture = new GUIStyle();
	
	public static int screenHeight;
	public static int screenWidth;
	public static float screenDPI;
	
	private Shop ShopInstance;
	private string coinsAmount;
	public AudioClip shopTheme;
	
	private ShopItem selectedItem;
	
//BUTTONS FRAME INDEXES
// 0 - Stun snowballs button
// 1 - Strong snowballs button
// 2 - Ice Cubes button
// 3 - Stun snowball trackball button
// 4 - Strong snowball trackball button
	
	//BACKBUTTON
// 14 - back button

//TEXTS, SYMBOLS and OTHER STUFF 

// 10- window for message
	
// 11 - the name of item
	
// 15 -  the item in shop for price
	
// 18 - rect for the amount
// 16 - rect for the price text
// 8  - rect for the coin 
// 7  - rect for button Buy
	
// 17 - rect for the amount of player coins
// 9  - rect for the player's coin
	
	private Rect[] contentRects = new Rect[19];
	private string itemTitle = string.Empty;
	private string itemAmount = "50";
	/// <summary>
	/// Style whose normal background is restored when another item is picked. It starts as an empty
	/// style, so the first restore only touches this placeholder.
	/// </summary>
	private GUIStyle prevSelectedTexture = new GUIStyle();
	
	void Start () 
	{
		// Calls the setter with the current value, so whatever setVolume applies is applied again
		// on entering the shop.
		Configuration.setVolume(Configuration.getVolume());
		
		screenHeight = Screen.height;
		screenWidth = Screen.width;
		screenDPI = Screen.dpi;
		ShopInstance = Shop.getInstance();

		// Every platform other than Android and iPhone gets a fixed 170; those two keep
		// Screen.dpi.
		if ((Application.platform != RuntimePlatform.Android)&&(Application.platform != RuntimePlatform.IPhonePlayer))
			screenDPI = 170;
		
		InitFrames();
		
		trackballsInitStyle();
		
		// Stun snowballs are the default selection, so the title, the item, the preview texture
		// and the highlighted button all start on them.
		itemTitle = ShopInstance.Stun.getTitle();
		selectedItem = ShopInstance.Stun;
		
		styleGood = new GUIStyle();
			styleGood.normal.background =(Texture2D)Resources.Load("Textures/Snowballs/snowball_stan");
			
		onStateChanged(styleButtonStunSnowballs);
		
		prepareFontStyle();
	}
	

	/*
	 * Check if already have trackballs for default appearance
	 */
	private void trackballsInitStyle(){
		if(Shop.getInstance().isStunSnowballAvailable()){
			styleButtonStunSnowballTrack.normal.background = styleButtonStunSnowballTrack.onActive.background;
		}
		
		if(Shop.getInstance().isStrongSnowballAvailable()){
			styleButtonStrongSnowballTrack.normal.background = styleButtonStrongSnowballTrack.onActive.background;
		}
	}
	
	
	void Update () 
	{
		
		// Reloads the price icon every frame: coin packs are priced with the dollar texture,
		// everything else with the coin texture.
		if( ( selectedItem.Equals(ShopInstance.ChestCoins)) || ( selectedItem.Equals(ShopInstance.HandfulCoins) ) )
		{
			styleLabelPrice.normal.background = (Texture2D) Resources.Load("Textures/Common/dollar");
			
		}
		else
		{
			styleLabelPrice.normal.background = (Texture2D) Resources.Load("Textures/Common/coin");
			
		}
		if (Input.GetKeyDown(KeyCode.Escape)){
			Configuration.onBackPressed();
		}
	}
	
	private void onStateChanged(GUIStyle currentStyle){
		// Returns the previously selected button to its idle texture (onNormal) before
		// highlighting the new one with onActive.
		prevSelectedTexture.normal.background = prevSelectedTexture.onNormal.background;
		prevSelectedTexture = currentStyle;
		currentStyle.normal.background = currentStyle.onActive.background;
	}
	
	private void onStateChangedTrack(GUIStyle currentStyle, bool isAvailable){
		prevSelectedTexture.normal.background = prevSelectedTexture.onNormal.background;
		prevSelectedTexture = currentStyle;
		// Trackball buttons show onFocused when that trackball is already available and onHover
		// when it is not.
		if(isAvailable){
			currentStyle.normal.background = currentStyle.onFocused.background;
		} else {
			currentStyle.normal.background = currentStyle.onHover.background;
		}
	}
	
	void OnGUI() 
	{
		if( GUI.Button( contentRects[0],"",styleButtonStunSnowballs) )
		{
			styleGood.normal.background =(Texture2D)Resources.Load("Textures/Snowballs/snowball_stan");
			itemTitle = ShopInstance.Stun.getTitle();
			itemAmount = "50";
			selectedItem = ShopInstance.Stun;
			
			onStateChanged(styleButtonStunSnowballs);
		}
		

		if( GUI.Button( contentRects[1],"",styleButtonStrongSnowballs) )
		{
			styleGood.normal.background =(Texture2D)Resources.Load("Textures/Snowballs/snowball_strong");
			itemTitle = ShopInstance.Strong.getTitle();
			itemAmount = "50";
			selectedItem = ShopInstance.Strong;
			
			onStateChanged(styleButtonStrongSnowballs);
		}
		
				
		if( GUI.Button( contentRects[2],"",styleButtonIceCubes) )
		{
			styleGood.normal.background =(Texture2D)Resources.Load("Textures/Snowballs/ice_cube");
			itemTitle = ShopInstance.IceCube.getTitle();
			itemAmount = "50";
			selectedItem = ShopInstance.IceCube;
			
			onStateChanged(styleButtonIceCubes);
		}
		
		if( GUI.Button( contentRects[3],"",styleButtonStunSnowballTrack) )
		{
			styleGood.normal.background =(Texture2D)Resources.Load("Textures/Common/stun_snowball_trackball");
			itemTitle = ShopInstance.StunTrackball.getTitle();
			// Trackballs are sold singly, so the quantity label reads 1.
			itemAmount = "1";
			selectedItem = ShopInstance.StunTrackball;
			
			onStateChangedTrack(styleButtonStunSnowballTrack,Shop.getInstance().isStunSnowballAvailable());
		}
		
		if( GUI.Button( contentRects[4],"",styleButtonStrongSnowballTrack) )
		{
			styleGood.normal.background =(Texture2D)Resources.Load("Textures/Common/strong_snowball_trackball");
			itemTitle = ShopInstance.StrongTrackball.getTitle();
			itemAmount = "1";
			selectedItem = ShopInstance.StrongTrackball;
			
			onStateChangedTrack(styleButtonStrongSnowballTrack,Shop.getInstance().isStrongSnowballAvailable());
		}
		
		GUI.Box( contentRects[10],string.Empty ,styleLabelMessage);
		
		// Coin packs are always purchasable; other items need at least getPriceSmall coins.
		// Example: with 40 coins and a price of 50, the button is disabled.
		bool isEnoughCoins = PlayerParameters.instance().getPlayerCoins() >= selectedItem.getPriceSmall() || ( (object)selectedItem == (object)ShopInstance.ChestCoins ) || ( (object)selectedItem == (object)ShopInstance.HandfulCoins );
		
		// Ammunition for stun or strong snowballs also stays disabled until its trackball is
		// available, whatever the coin balance.
		if((object)selectedItem == (object)Shop.getInstance().Stun && !Shop.getInstance().isStunSnowballAvailable()) isEnoughCoins = false; 
		if((object)selectedItem == (object)Shop.getInstance().Strong && !Shop.getInstance().isStrongSnowballAvailable()) isEnoughCoins = false; 
		
		if( isEnoughCoins ){
			if( GUI.Button( contentRects[7], string.Empty ,styleButtonBuy) )
			{
				buyContentId( selectedItem.getName() );
			}
		} else {
			GUI.Box( contentRects[7],string.Empty,styleButtonBuyDisabled);
		}
		
		// Price row, left to right: item icon, quantity, price text, then this price icon (coin or
		// dollar, as set in Update).
		GUI.Box( contentRects[8],string.Empty,styleLabelPrice);
		GUI.Box( contentRects[16], string.Empty+selectedItem.getPriceSmall(),styleLabelPriceText);

		GUI.Box( contentRects[15],string.Empty, styleGood );
		GUI.Box( contentRects[18], string.Empty+itemAmount, styleLabelGoods);
		
		GUI.Box( contentRects[9],string.Empty ,styleCoin);
		// The player's coin balance is read on every GUI pass rather than cached.
		GUI.Box( contentRects[17],string.Empty+PlayerParameters.instance().getPlayerCoins(),styleLabelCoins);

		GUI.Label( contentRects[11],itemTitle,styleLabelItemTitle );
		
		if( GUI.Button( contentRects[14],string.Empty ,styleBackButton ) )
		{
			loadLevel("main_menu");
		}
	}
	
	private void buyContentId( string ID ) 
	{		
		// The coin balance is read fresh and passed to the Shop method. Names with no match, such
		// as the coin packs, buy nothing here.
		int mCoins = PlayerParameters.instance ().getPlayerCoins ();
		if(ID.Equals (ShopInstance.Stun.getName()) ) {
			ShopInstance.addStunSnowballs (mCoins, amount, false);
		} else if(ID.Equals (ShopInstance.Strong.getName()) ) {
			ShopInstance.addStrongSnowballs (mCoins, amount, false);
		} else if(ID.Equals (ShopInstance.IceCube.getName()) ) {
			ShopInstance.addIceCube (mCoins, amount, false);
		} else if(ID.Equals (ShopInstance.StunTrackball.getName()) ){
			ShopInstance.buyStunSnowball(mCoins);
		} else if(ID.Equals (ShopInstance.StrongTrackball.getName()) ){
			ShopInstance.buyStrongSnowball(mCoins);
		}
	}
	
	private void buyMoreContentId( string ID ) 
	{
		int mCoins = PlayerParameters.instance ().getPlayerCoins ();
		if(ID.Equals (ShopInstance.Stun.getName()) ) {
			// Buys quantity 2 with the flag true, instead of 50 and false. Each name is tested
			// separately rather than as an else-if chain.
			ShopInstance.addStunSnowballs (mCoins, 2, true);
		}
		if(ID.Equals (ShopInstance.Strong.getName()) ) {
			ShopInstance.addStrongSnowballs (mCoins, 2, true);
		}
		if(ID.Equals (ShopInstance.IceCube.getName()) ) {
			ShopInstance.addIceCube (mCoins, 2, true);
		}
	}
	
	private void InitFrames() 
	{
		// The message panel [10] spans 21%–81% of the width from 74% of the height; the buy button
		// is anchored to it.
		contentRects[10] = new Rect( Screen.width * 0.21f , Screen.height * 0.74f , Screen.width*0.6f , Screen.height*0.20f );	
		
		// Ammunition buttons sit in one row at 27% of the height, 15% of the width apart. Their
		// sizes use the height, so the buttons stay square.
		contentRects[0] = new Rect( Screen.width * 0.30f , Screen.height * 0.27f , Screen.height*0.18f	, Screen.height*0.18f );			
		contentRects[1] = new Rect( Screen.width * 0.45f , Screen.height * 0.27f , Screen.height*0.18f	, Screen.height*0.18f );	
		contentRects[2] = new Rect( Screen.width * 0.60f , Screen.height * 0.27f , Screen.height*0.18f	, Screen.height*0.18f );
		
		contentRects[3] = new Rect( Screen.width * 0.38f , Screen.height * 0.52f , Screen.height*0.18f	, Screen.height*0.18f );
		contentRects[4] = new Rect( Screen.width * 0.52f , Screen.height * 0.52f , Screen.height*0.18f	, Screen.height*0.18f );
		contentRects[5] = new Rect( Screen.width * 0.38f , Screen.height * 0.58f , Screen.width*0.1f	, Screen.height*0.14f );	
		contentRects[6] = new Rect( Screen.width * 0.52f , Screen.height * 0.58f , Screen.width*0.1f	, Screen.height*0.14f );
		
		// The price row is chained from [15]. On 1280×720, [15] is at x 384, y 612, 43.2 square;
		// [18] starts at 427.2 and is 153.6 wide; [16] starts at 585.8; the icon [8] at 744.4.
		contentRects[15] = new Rect( Screen.width * 0.3f , Screen.height * 0.85f, Screen.height*0.06f	, Screen.height*0.06f );		
		contentRects[18] = new Rect( contentRects[15].x + contentRects[15].width , contentRects[15].y , Screen.width*0.12f	, contentRects[15].height );		
		contentRects[16] = new Rect( contentRects[18].x + contentRects[18].width + 5 , contentRects[18].y , Screen.width*0.12f	, contentRects[15].height );		
		contentRects[8] = new Rect( contentRects[16].x + contentRects[16].width + 5 , contentRects[16].y , contentRects[15].height	, contentRects[15].height );
		// On 1280×720 the buy button lands at x 268.8 + 614.4 = 883.2 and y 612 − 72 = 540, and is
		// 130.56 wide and 43.2 tall.
		contentRects[7] = new Rect( contentRects[10].x + contentRects[10].width*0.8f , contentRects[8].y-Screen.height*0.1f , contentRects[10].width*0.17f , Screen.height*0.06f );
		
		contentRects[11] = new Rect( Screen.width * 0.3f , Screen.height * 0.75f , Screen.width*0.5f , Screen.height*0.35f );
		
		contentRects[9] = new Rect( Screen.width*0.5f , Screen.height*0.17f , Screen.height*0.05f	, Screen.height*0.05f );
		// The balance label spans 25%–45% of the width, ending 5% of the width before the coin
		// icon at 50%.
		contentRects[17] = new Rect( Screen.width*0.25f , contentRects[9].y, Screen.width*0.2f, contentRects[9].height );
		
		// Back button in the bottom-left corner, its top 13% of the height above the bottom edge.
		contentRects[14] = new Rect( Screen.height*0.03f , Screen.height - Screen.height * 0.13f	, Screen.height*0.11f	, Screen.height*0.11f ); 
	}
	
	private void prepareFontStyle() {
		styleLabelItemTitle.normal.textColor = Configuration.COLOR_TEXT_SHOP;
		// Item titles use the smaller message base size; all sizes scale by
		// Configuration.getFontSizeModifier.
		styleLabelItemTitle.fontSize = (int) (FONT_SIZE_MESSAGE * Configuration.getFontSizeModifier());
		
		styleLabelCoins.normal.textColor = Configuration.COLOR_TEXT_SHOP;
		styleLabelCoins.fontSize = (int) (FONT_SIZE_LABEL * Configuration.getFontSizeModifier());
		
		styleLabelGoods.normal.textColor = Configuration.COLOR_TEXT_SHOP;
		styleLabelGoods.fontSize = (int) (FONT_SIZE_LABEL * Configuration.getFontSizeModifier());
		
		styleLabelPrice.normal.textColor = Configuration.COLOR_TEXT_SHOP;
		styleLabelPrice.fontSize = (int) (FONT_SIZE_LABEL * Configuration.getFontSizeModifier());
		
		styleLabelPriceText.normal.textColor = Configuration.COLOR_TEXT_SHOP;
		styleLabelPriceText.fontSize = (int) (FONT_SIZE_LABEL * Configuration.getFontSizeModifier());
		
		styleLabelMessage.normal.textColor = Configuration.COLOR_TEXT_SHOP;
		styleLabelMessage.fontSize = (int) (FONT_SIZE_LABEL * Configuration.getFontSizeModifier());
	}
	
	public void loadLevel(string level){
		AsyncOperation async = Application.LoadLevelAsync(level);
		StartCoroutine(loadLevelCourutine(async));
	}
	
	public IEnumerator loadLevelCourutine(AsyncOperation async){
		// progressFlag stays raised until the asynchronous load reports done, polled every 0.01 s.
		Configuration.progressFlag = true;
		
		while(!async.isDone)
			yield return new WaitForSeconds(0.01f);
			
		Configuration.progressFlag = false;
	}
}
