/*
 * Parameters and behaviour for a destructible building. Start registers it with Game by tag, fills
 * its health bar and links its popup repair menu. harm and repair change strength, and each change
 * recomputes a damage state that selects a tile of the texture atlas. Damage shows the repair menu
 * and full health hides it; zero strength removes the building from Game and destroys it.
 */
using UnityEngine;
using System;

[Serializable]
public class BuildingParameters {
	public float maxStrenght;
	public float damage;
	public float attackSpeed;
	public float damageResist;
	public float armor;
}

public class Building : MonoBehaviour {
	public int statesCount;
	public Vector2 statesSize;
	public BuildingParameters parameters;
	public Place[] places;
	public GameObject popupMenuObj;
	
	private float currentStrenght;
	private HealthBar healthBar;
	private int currentState;
	private Rect rect;
	private Vector2 textureOffset = Vector2.zero;
	
	private BuildingPopupMenu popupMenu;
	
	void Start () {
		// Footprint on the x/z plane centred on the object, matched against world touch points in
		// isTouched.
		rect = new Rect(transform.position.x - 0.5f * renderer.bounds.size.x, transform.position.z - 0.5f * renderer.bounds.size.z, renderer.bounds.size.x, renderer.bounds.size.z);
		
		Game.sharedInstance().addBuilding(this);
		
		healthBar = GetComponent<HealthBar>();
		currentStrenght = parameters.maxStrenght;
		
		healthBar.setMaxHealth(parameters.maxStrenght);
		
		updateState();
		
		popupMenu = popupMenuObj.GetComponent<BuildingPopupMenu>();
		
		popupMenu.building = this;
	}
	
	void Update () {
		
	}
	
	void updateTexOffset() {
		// States run left to right, then row by row. With statesSize (4, 2), state 5 gives column
		// 1 and row 1, so x = 0.25 and y = 1 - 2/2 = 0, with rows counting down from the top of
		// the texture.
		Vector2 offset = new Vector2(currentState % (int)statesSize.x, currentState / (int)statesSize.x);
		offset.x /= statesSize.x;
		offset.y = 1 - (offset.y + 1) / statesSize.y;
		
		textureOffset = offset;
		renderer.material.SetTextureOffset("_MainTex", textureOffset);
	}
	
	/// <summary>
	/// Example: damage 20, resist 0.25 and armor 5 cost 20 * 0.75 - 5 = 10 strength.
	/// </summary>
	public void harm(float damage) {
		// Resist scales damage, then armor subtracts a flat amount; a hit weaker than armor does nothing.
		currentStrenght -= Mathf.Max(0, damage * (1 - parameters.damageResist) - parameters.armor);
		healthBar.setCurrentHealth(currentStrenght);
		
		updateState();
		
		if (currentStrenght <= 0) {
			onDestroy();
		} else {
			popupMenu.show();
		}
	}
	
	public void repair(float v)
	{
		// The lower bound is the current strength, so a negative amount changes nothing; the upper
		// bound caps at maximum.
		currentStrenght = Mathf.Clamp(currentStrenght + v, currentStrenght, parameters.maxStrenght);
		updateState();
		healthBar.setCurrentHealth(currentStrenght);
		
		if (isHealthy())
		{
			popupMenu.hide();
		}
	}
	
	public bool isHealthy()
	{
		return currentStrenght >= parameters.maxStrenght;
	}
	
	private void updateState() {
		// Full strength gives state 0 and zero strength gives statesCount - 1; with 4 states and
		// 50 of 100 strength, 3 - (int)1.5 = 2.
		currentState = statesCount - 1 - (int)((statesCount-1) * currentStrenght / parameters.maxStrenght);
		updateTexOffset();
	}
	
	private void onDestroy() {
		Game.sharedInstance().removeBuilding(this);
		popupMenu.hide();
		
		Destroy(gameObject);
	}
	
	public Place[] getPlaces() {
		return places;
	}
	
	public void addPlace(Place place, int position) {
		places[position] = place;
	}
	
	public bool isTouched(Vector2 worldCoords) {
		return rect.Contains(worldCoords);
	}
}
