/*
 * Serializable stat block for a creature, editable in the Unity inspector, where attackRange
 * defaults to 10 and decides when a helper drops its target.
 */
using UnityEngine;

[System.Serializable]
public class Parameters {
	public float moveSpeed;
    public float maxHealth;
	
    public float attackRange = 10;
    
	public float reloadTimeModifier;
	public float baseDamage;
	public float resist;
	public float armor;
	public int exp;
    public float throwDispersion;
	
}
