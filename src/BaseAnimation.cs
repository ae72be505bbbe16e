/*
 * Plays a creature's sprite animation at a fixed frame rate by moving the creature's material
 * texture offset to frames of a sprite sheet. handleAnimation counts down Time.deltaTime; when a
 * frame is due, processAnimation picks the frame range from the creature's attack flag and state.
 * setCreature must be called first.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseAnimation {
	
	public SpriteSheet spriteSheet;
	
	public float animationFrameRate;
	private Creature creature;
	
	private int currentFrame;
	private float animationTime;
	
	private bool isAttackAnimation;
	
	
	public void setCreature(Creature creature){
		this.creature = creature;
	}
	
	public void handleAnimation(){
		animationTime -= Time.deltaTime;
		if (animationTime <= 0) {
			processAnimation();
			animationTime += 1/animationFrameRate;
			creature.renderer.material.SetTextureOffset("_MainTex",spriteSheet.calcOffset(currentFrame));
		}
	}
	
	private void processAnimation(){
		CreatureState state = creature.getState();
		
		if(isAttackAnimation || creature.isAttack()){
			//Play attack animation ignoring other states (move/stay/in building)
			currentFrame = clampAnimationFrame(currentFrame, spriteSheet.animationMelee.x, spriteSheet.animationMelee.y);
			
			// The latch keeps the melee range playing after the creature stops attacking, until
			// the last melee frame is reached.
			if(!creature.isAttack() && currentFrame == spriteSheet.animationMelee.y){
				isAttackAnimation = false;
			} else {
				isAttackAnimation = true;
			}
		
		} else if(state == CreatureState.WALK){
			currentFrame = clampAnimationFrame(currentFrame, spriteSheet.animationWalk.x, spriteSheet.animationWalk.y);
		} else if(state == CreatureState.STAND || state == CreatureState.IN_BUILDING || state == CreatureState.STUN){
			currentFrame = clampAnimationFrame(currentFrame, spriteSheet.animationStand.x, spriteSheet.animationStand.y);
		} else if(state == CreatureState.DEATH){
			// Death does not wrap: it stops on the last death frame and holds it.
			currentFrame = (int) Mathf.Clamp((++currentFrame), spriteSheet.animationDeath.x, spriteSheet.animationDeath.y);
		}
	}
	
	private int clampAnimationFrame(float frameIndex,float minFrame, float maxFrame){
		// Advances one frame and wraps. With range 4..7, frame 7 becomes 8, which is past 7, so 4
		// is returned. A frame left over from another range below 4 jumps to 4.
		int currentFrame = (int) Mathf.Clamp(++frameIndex, minFrame, maxFrame+1);
		return currentFrame <= maxFrame ? currentFrame : (int) minFrame;
	}
	

}
