// Stand-in for NGUI's TweenTransform: tweens position, rotation and scale from one transform to another.
using UnityEngine;

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	protected override void OnUpdate(float aFactor)
	{
		if(from == null || to == null)
			return;
		transform.position = from.position * (1f - aFactor) + to.position * aFactor;
		transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, aFactor);
		transform.localScale = from.localScale * (1f - aFactor) + to.localScale * aFactor;
	}
}
