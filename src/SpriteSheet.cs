using System;
using UnityEngine;

[Serializable]
public class SpriteSheet
{

	public Vector2 animationWalk;
	public Vector2 animationStand;
	public Vector2 animationMelee;
	public Vector2 animationDeath;
	
	//Contains specific information about spritesheet.
	//For example, frame width/frame height.
	public Vector2 spriteSheetSize;
	//Contains coordinates for origin of texture sprite sheet texture.
	//From 0 to 1 for both of values.
	public Vector2 spriteSheetOriginOffset;
	
	/// <summary>
	/// Frames are numbered row by row from the top-left; the result is the UV offset of the frame's
	/// lower-left corner. Example with a 4x2 sheet and frame 5: step (1,1), offset (0.25, 0).
	/// </summary>
	public Vector2 calcOffset(int spriteNumber){
		Vector2 step = new Vector2(
			spriteNumber % (int)spriteSheetSize.x,
			spriteNumber / (int)spriteSheetSize.x);
		Vector2 toLowerLeftOrigin = new Vector2(
			step.x/spriteSheetSize.x, 
			1-(step.y+1)/spriteSheetSize.y);
		return toLowerLeftOrigin + spriteSheetOriginOffset;
	}
	
}
