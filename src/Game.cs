/*
 * Shared match state held in a lazily created singleton. Creatures, buildings, bonuses and repair
 * buttons add and remove themselves, and other code queries these sets for targets. reset drops
 * the instance, so the next sharedInstance call starts with empty sets. player, manager and
 * bonusPrefabs are assigned from outside, and playerDidDie hands the loss to manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game  {
	public const string TAG_TEAM_PLAYER = "PlayerTeam";
	public const string TAG_TEAM_ENEMIES = "EnemiesTeam";
	
	public const string TAG_BUILDING_PLAYER = "PlayerBuilding";
	public const string TAG_BUILDING_ENEMY = "EnemyBuilding";
	
	public Player player;
	
	public SurvivalLevelManager manager;
	
	public GameObject[] bonusPrefabs;
	
	HashSet<Creature> enemies = new HashSet<Creature>();
	HashSet<Creature> playerTeam = new HashSet<Creature>();
	
	HashSet<Building> enemyBuildings = new HashSet<Building>();
	HashSet<Building> playerBuildings = new HashSet<Building>();
	
	public HashSet<Bonus> bonuses = new HashSet<Bonus>();
	
	public HashSet<BuildingPopupMenu> repairButtons = new HashSet<BuildingPopupMenu>();
	
	private static Game instance = null;
	
	public static Game sharedInstance() {
		if (instance == null) 
		{
			instance = new Game();
		}
		
		return instance;
	}
	
	public static void reset() {
		instance = null;
	}

	public HashSet<Creature> getEnemies() {
		return enemies;
	}
	
	public HashSet<Creature> getPlayerTeam() {
		return playerTeam;
	}
	
	public HashSet<Building> getEnemyBuildings() {
		return enemyBuildings;
	}
	
	public HashSet<Building> getPlayerTeamBuildings() {
		return playerBuildings;
	}
	
	public void addRepairButton(BuildingPopupMenu repairButton)
	{
		repairButtons.Add(repairButton);
	}
	
	public void removeRepairButton(BuildingPopupMenu repairButton)
	{
		repairButtons.Remove(repairButton);
	}
	
	public void addBonus(Bonus bonus)
	{
		bonuses.Add(bonus);
	}
	
	public void removeBonus(Bonus bonus)
	{
		bonuses.Remove(bonus);
	}
	
	public void addBuilding(Building building) {
		// Any tag other than the player building tag counts as an enemy building.
		if (building.tag.Equals(TAG_BUILDING_PLAYER))
		{
			playerBuildings.Add(building);
		}
		else
		{
			enemyBuildings.Add(building);
		}
	}
	
	public void removeBuilding(Building building) {
		if (building.tag.Equals(TAG_BUILDING_PLAYER))
		{
			playerBuildings.Remove(building);
		}
		else
		{
			enemyBuildings.Remove(building);
		}
	}
	
	public void addEnemy(Creature enemy)
	{
		enemies.Add(enemy);
		Debug.Log("Add enemy + "+ enemies.Count);
	}
	
	public void removeEnemy(Creature enemy)
	{
		enemies.Remove(enemy);
	}
	
	public Creature getNearestEnemy(Vector3 fromPoint)
	{
		Creature nearestEnemy = null;
		
		// Enemies farther away than 100000 units are never picked, and with no enemies the result
		// is null.
		float minDistance = 100000;
		
		foreach (Creature enemy in enemies)
		{
			// Copying each enemy's height onto the point measures distance on the horizontal plane
			// only.
			fromPoint.y = enemy.transform.position.y;
			
			float enemyDistance = (fromPoint - enemy.transform.position).magnitude;
			
			if (enemyDistance < minDistance)
			{
				nearestEnemy = enemy;
				minDistance = enemyDistance;
			}
		}
		
		return nearestEnemy;
	}
	
	public void addPlayerTeamMember(Creature teamMember)
	{
		playerTeam.Add(teamMember);
	}
	
	public void removePlayerTeamMember(Creature teamMember)
	{
		playerTeam.Remove(teamMember);
	}
	
	public Creature getRandomPlayerTeamMember()
	{
		// Integer Random.Range excludes the count, so the index is in range. An empty set gives 0,
		// the loop finds nothing and null is returned.
		int randomIndex = Random.Range(0, playerTeam.Count);
		
		int currentIndex = 0;
		foreach (Creature teamMember in playerTeam)
		{
			if (currentIndex == randomIndex)
			{
				return teamMember;
			}
			
			currentIndex++;
		}
		
		return null;
	}
	
	public Creature getRandomHelper()
	{
		// Starting at 1 never picks the first member in enumeration order. With one member,
		// Range(1, 1) yields 1 and null is returned.
		int randomIndex = Random.Range(1, playerTeam.Count);
		
		int currentIndex = 0;
		foreach (Creature teamMember in playerTeam)
		{
			if (currentIndex == randomIndex)
			{
				return teamMember;
			}
			
			currentIndex++;
		}
		
		return null;
	}

	
	public void playerDidDie()
	{
		manager.lose();
	}
}
