/*
 * Lets the player switch between simple, stun and strong snowball holders using touch buttons
 * whose order in buttonObjects matches holder indexes 0, 1 and 2. Touch events are passed in from
 * outside. A button release selects its holder and hands it to the Player, and Update falls back
 * to the simple holder whenever the active one runs empty. setPlayer must run before Start, which
 * selects holder 0 on the player.
 */
using UnityEngine;

public class SnowballSelector : MonoBehaviour {

	public GameObject[] buttonObjects;
	private CustomButton[] buttons;
	
	private SnowballHolder simpleSnowballHolder;
	private SnowballHolder stunSnowballHolder;
	private SnowballHolder strongSnowballHolder;
	private SnowballHolder activeHolder;

	private Player player;
	
	private GUIStyle stunSnowballTexture = new GUIStyle();
	private GUIStyle simpleSnowballTexture = new GUIStyle();
	private GUIStyle strongSnowballTexture = new GUIStyle();
	
	
	public void setPlayer(Player player){
		this.player = player;
	}
	
	void Start () {
		
		stunSnowballTexture.normal.background =(Texture2D)Resources.Load("Textures/Common/stun_snowball_trackball");

		
		simpleSnowballTexture.normal.background =(Texture2D)Resources.Load("Textures/Common/simple_snowball_trackball");

		
		strongSnowballTexture.normal.background =(Texture2D)Resources.Load("Textures/Common/strong_snowball_trackball");

		
		buttons = new CustomButton[buttonObjects.Length];
		int index = 0;
		foreach(GameObject gameObj in buttonObjects){
			buttons[index] = gameObj.GetComponent<CustomButton>();
			index++;
		}
		
		
		// Buttons for trackballs not yet available start disabled. From the first Update on, their
		// state follows only the holder counts.
		if(!Shop.getInstance().isStunSnowballAvailable()){
			buttons[1].setEnabled(false);
		}
		
		if(!Shop.getInstance().isStrongSnowballAvailable()){
			buttons[2].setEnabled(false);
		}
		
		
		simpleSnowballHolder = PlayerParameters.instance().getSimpleSnowballsHolder();
		stunSnowballHolder = PlayerParameters.instance().getStunSnowballsHolder();
		strongSnowballHolder = PlayerParameters.instance().getStrongSnowballsHolder();
		
		selectHolder(0);
	}
	
	void Update () {
		
		// If the simple holder is itself empty, this reselects it every frame.
		if(activeHolder.count <= 0){
			//ACTIVE HOLDER IS EMPTY - CHANGE
			selectHolder(0);
		}
		snowballHolderState(stunSnowballHolder.count,1);
		snowballHolderState(strongSnowballHolder.count,2);
	}
	
	private void snowballHolderState(double snowballsCount,int btnIndex){
		if(snowballsCount <= 0){
			buttons[btnIndex].setEnabled(false);
			
		}else{
			buttons[btnIndex].setEnabled(true);
		}
	}
	
	public void update(Vector2 position){
		foreach(CustomButton btn in buttons){
			btn.update(position);
		}
	}
	
	private void selectHolder(int i){
		Debug.Log("Select holder: "+i);
		// Values other than 0–2 leave the active holder unchanged.
		switch(i){
		case 0:
			player.setActiveHolder(simpleSnowballHolder);
			activeHolder = simpleSnowballHolder;
			break;
		case 1:
			player.setActiveHolder(stunSnowballHolder);
			activeHolder = stunSnowballHolder;
			break;
		case 2:
			player.setActiveHolder(strongSnowballHolder);
			activeHolder = strongSnowballHolder;
			break;
		}
	}
	
	public bool interceptTouchEvent(Vector2 position, CustomEventType eventType){
		int index = 0;
		foreach(CustomButton btn in buttons){
			// The first button that claims the touch consumes it. Its position in the array
			// becomes the holder index, and only TOUCH_UP changes the selection.
			if(btn.interceptTouchEvent(position, eventType)){
				
				if(eventType == CustomEventType.TOUCH_UP){
					selectHolder(index);
				}
				
				return true;
			}
			index++;
		}
		return false;
	}
}
