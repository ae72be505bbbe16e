/*
 * Holds a goal's description and amount; achieved marks it done, and nothing here unmarks it.
 */
using UnityEngine;

public class Requirement  {
	string description;
	int amount;
	bool isAchieved;
	
	public Requirement(string description, int amount) {
		this.description = description;
		this.amount = amount;
	}
	
	public bool IsAchieved() {
		return isAchieved;
	}
	
	public void achieved() {
		isAchieved = true;
	}
	
	public int getAmount() {
		return amount;
	}
	
	public string detDescription() {
		return description;
	}
	
}
