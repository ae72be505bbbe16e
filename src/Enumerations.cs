/*
 * Declares the shared enumerations for button and touch-control states, counters, creature states,
 * touch events, enemy kinds and player ranks; only PlayerRank has explicit numeric values.
 */
using UnityEngine;

public enum ButtonState
{
	DEFAULT,
	PRESSED
}

public enum CounterType
{
	SNOWBALL_STUN,
	ICE_CUBE,
	HELPER,
	SNOWBALL_STRONG
}

public enum CreatureState
{
 	WALK,
 	STAND,
 	STUN,
 	DEATH,
 	IN_BUILDING
}

public enum CustomEventType
{
	TOUCH_DOWN,
	TOUCH_MOVE,
	TOUCH_UP
}

public enum EnemyType
{
	SNOWMAN,
	ELF,
	SANTA,
	ANGRY_KID,
	NIGGER,
	SNOWMAN_BOSS,
	ELF_BOSS,
	SANTA_BOSS,
	ANGRY_KID_BOSS,
	NIGGER_BOSS,
	SANTOS
}

public enum PlayerRank
{
	/// <summary>
	/// Values 1 to 5 are used as numbers: Shop compares ranks with &gt;=, and Snowball adds the
	/// value as a flat damage bonus.
	/// </summary>
	RECRUIT = 1,
	ICE_GUARD = 2,
	STORM_TROOPER = 3,
	ICE_HUNTER = 4,
	ICE_MASTER = 5
}

public enum TouchControlState
{
	NONE,
	SWITCH_SNOWBALL,
	TAKE_BONUS,
	PAUSE_MENU,
	MOVE_PLAYER_TEAM,
	REPAIR_BUILDING,
	MOVEMENT,
	ATTACK
}
