/*
 * Scene entry point for input. Start hands the bonus prefabs to Game for enemy drops, picks touch
 * input on Android and iPhone or mouse input elsewhere, and moves the snowball selector. Update
 * forwards each frame to that delegate unless a dialog is shown.
 */
using UnityEngine;

public abstract class InputControlDelegate {
	public abstract void handleInput();
	
	public abstract void abort();
}

public class GameInputControl : MonoBehaviour {
	
	public const string TAG = "GameController";
	
	public Player player;
	
	public ResourcePointersStruct resources;
	
	public GameObject snowballSelector;
	
	InputControlDelegate controlDelegate;
	
	public GameObject[] bonuses;
	
	void Start () {
		Game.sharedInstance().bonusPrefabs = bonuses;
		
		if ((Application.platform == RuntimePlatform.Android)||(Application.platform == RuntimePlatform.IPhonePlayer))
		{
			controlDelegate = new InputTouchControl(this);
		} else {
			controlDelegate = new InputMouseControl(this);
		}
		setUIPositions();
	}
	
	void Update () {
		if (Configuration.isDialogShown)
			return;
		
		controlDelegate.handleInput();
	}
	
	void setUIPositions()
	{
		// The shift is VisibleArea.bottom plus 1, so a bottom of -1.5 moves the selector by -0.5
		// in z.
		float z = VisibleArea.bottom - (-1);
		Vector3 snowballSelectorPos = snowballSelector.transform.position;
		snowballSelectorPos.z = snowballSelectorPos.z + z;
		snowballSelector.transform.position = snowballSelectorPos;
	}
}
