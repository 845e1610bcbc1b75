/*
 * Drives a character's legacy Animation component from assigned clips. Awake copies each clip's
 * name into a string field. Start then sets wrap modes and layers and stops every clip.
 * PlayAnimation cross-fades to the clip for a requested state. Awake runs before Start, so the
 * names are set when InitAnimations looks clips up by them.
 */
using UnityEngine;

public class AIAnimations : MonoBehaviour {	
	public AnimationClip idleAnimationClip;
	public AnimationClip walkAnimationClip;
	public AnimationClip runAnimationClip;
	public AnimationClip fightAnimationClip;
	public AnimationClip hitAnimationClip;
	public AnimationClip dieAnimationClip;
	
	public string idleAnimation;
	public string walkAnimation;
	public string runAnimation;
	public string fightAnimation;
	public string hitAnimation;
	public string dieAnimation;
	
	/// <summary>
	/// Idle, walk, run and fight clips must be assigned. Hit and die are optional, and their name
	/// fields keep their prior value when no clip is set.
	/// </summary>
	void Awake()
	{
		idleAnimation = idleAnimationClip.name;
		walkAnimation = walkAnimationClip.name;
		runAnimation = runAnimationClip.name;
		fightAnimation = fightAnimationClip.name;
		
		if(hitAnimationClip != null)
		{
			hitAnimation = hitAnimationClip.name;
		}
		
		if(dieAnimationClip != null)
		{
			dieAnimation = dieAnimationClip.name;
		}
	}
	
	void InitAnimations()
	{
		animation.wrapMode = WrapMode.Loop;
		// Higher layers override lower ones, so die (4) beats hit (3), fight (2) and locomotion
		// (1). Empty names skip their block.
		if(dieAnimation != string.Empty)
		{
			animation[dieAnimation].wrapMode = WrapMode.ClampForever;
			animation[dieAnimation].layer = 4;
			animation.Stop(dieAnimation);
		}
		if(hitAnimation != string.Empty)
		{
			animation[hitAnimation].wrapMode = WrapMode.Once;
			animation[hitAnimation].layer = 3;
			animation.Stop(hitAnimation);
		}
		
		animation[fightAnimation].wrapMode = WrapMode.Once;
		animation[fightAnimation].layer = 2;
		animation.Stop(fightAnimation);
		
		animation[idleAnimation].layer = 1;			
		animation.Stop(idleAnimation);
		
		animation[walkAnimation].layer = 1;		
		animation.Stop(walkAnimation);
		
		animation[runAnimation].layer = 1;
		animation.Stop(runAnimation);		
	}
	
	public void PlayAnimation(AIController.AnimateState aState)
	{
		// Any state without a case here leaves the current animation playing unchanged.
		switch(aState)
		{
		case AIController.AnimateState.idle:
			animation.wrapMode = WrapMode.Loop;
			animation.CrossFade(idleAnimation);						
			break;
		case AIController.AnimateState.move:
			animation.wrapMode = WrapMode.Loop;
			animation.CrossFade(walkAnimation);
			break;
		case AIController.AnimateState.run:
			animation.wrapMode = WrapMode.Loop;
			animation.CrossFade(runAnimation);
			break;
		case AIController.AnimateState.die:
			animation.wrapMode = WrapMode.ClampForever;
			animation.CrossFade(dieAnimation);
			break;
		}		
	}
	
	void Start () {
		InitAnimations();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
