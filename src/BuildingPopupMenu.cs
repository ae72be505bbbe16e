/*
 * Repair button tied to one building. It is hidden at Start and shown when the building is hit;
 * while shown, it is enabled only if ice is in stock. Each accepted touch-up repairs 10 strength
 * for one ice.
 */
using UnityEngine;

public class BuildingPopupMenu : CustomButton
{
	Rect repairBtnRect;
	public Building building;
	PlayerParameters playerParams;
	/// <summary>
	/// Starts true so that the hide call in Start passes its guard and unregisters the button.
	/// </summary>
	bool isShown = true;
	Game game;
	
	public override void Start ()
	{
		base.Start();
		
		playerParams = PlayerParameters.instance();
		
		game = Game.sharedInstance();
		
		hide();
	}

	void Update ()
	{
		if (isShown)
		{
			setEnabled(playerParams.getIceResourceCount() > 0);
		}
	}
	
	public void show()
	{
		if (isShown)
			return;
		
		enabled = true;
		renderer.enabled = true;
		game.addRepairButton(this);
		isShown = true;
	}
	
	public void hide()
	{
		if (!isShown)
			return;
		
		enabled = false;
		renderer.enabled = false;
		game.removeRepairButton(this);
		isShown = false;
	}
	
	public override bool interceptTouchEvent (Vector2 position, CustomEventType eventType)
	{
		bool touchResult = base.interceptTouchEvent (position, eventType);
		
		if (touchResult && eventType == CustomEventType.TOUCH_UP)
		{
			building.repair(10);
			playerParams.reduceIceResource(1);
		}
		
		return touchResult;
	}
}
