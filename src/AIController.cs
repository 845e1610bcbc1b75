/*
 * Drives one prey. In Update it wanders between random points around a home position, idles 2 to 5
 * seconds at each point, and runs to a flee point when hurt. On death it notifies listeners
 * through a static delegate and removes itself. SetAI must be called to choose the home position.
 * ApplyDamage is the only way in from gunfire, and it records the kill on the Player that fired.
 */
using UnityEngine;

public class AIController : MonoBehaviour
{
	public enum AnimateState { idle, move, run, die }
	public enum PreyType { Beginning, Beginning_Ad, Allosaurus, Allosaurus_Ad, Stegosaurus, Stegosaurus_Ad, Triceratops, Triceratops_Ad, Special, Special_Ad }
	public enum AIMoveType { range, way_range }

	public delegate void OnIsDead(AIEventArgs e);
	public static OnIsDead onIsDead;

	public PreyType m_type;
	public float Health = 100f;
	public int Income = 100;
	public float WalkSpeed = 2f;
	public float RunSpeed = 8f;
	public float WanderRange = 20f;
	public Transform FleeTargetPoint;

	AnimateState m_State;
	/// <summary>
	/// This starts at -1, which no state equals, so the first Update always plays the current
	/// state's animation.
	/// </summary>
	int m_PlayedState = -1;
	Vector3 m_Home;
	Vector3 m_Target;
	float m_WaitTime;

	public static string GetIconName(PreyType aType)
	{
		// Young and adult share an icon; for example, Allosaurus_Ad becomes IconAllosaurus.
		return "Icon" + aType.ToString().Replace("_Ad", "");
	}

	public void SetAI(AIMoveType aType, Transform aPoint)
	{
		// way_range first walks to aPoint and then wanders around it. range wanders around
		// wherever the prey already stands.
		if(aType == AIMoveType.way_range)
		{
			m_Home = aPoint.position;
			MoveTo(m_Home, AnimateState.move);
		}
		else
		{
			m_Home = transform.position;
			Idle();
		}
	}

	void MoveTo(Vector3 aTarget, AnimateState aState)
	{
		m_Target = aTarget;
		m_State = aState;
	}

	void Idle()
	{
		m_State = AnimateState.idle;
		m_WaitTime = Random.Range(2f, 5f);
	}

	void Update()
	{
		// The animation is restarted only when the state changes, not every frame.
		if((int)m_State != m_PlayedState)
		{
			m_PlayedState = (int)m_State;
			GetComponent<AIAnimations>().PlayAnimation(m_State);
		}

		if(m_State == AnimateState.die)
		{
			return;
		}

		if(m_State == AnimateState.idle)
		{
			m_WaitTime -= Time.deltaTime;
			if(m_WaitTime <= 0f)
			{
				float tAngle = Random.Range(0f, 2f * Mathf.PI);
				float tDis = Random.Range(0f, WanderRange);
				// The new target is a random angle and distance up to WanderRange from home, kept
				// on the same height.
				MoveTo(m_Home + new Vector3(Mathf.Cos(tAngle) * tDis, 0, Mathf.Sin(tAngle) * tDis), AnimateState.move);
			}
			return;
		}

		Vector3 tDir = m_Target - transform.position;
		// Height is ignored, so prey move only in the horizontal plane.
		tDir.y = 0;
		float tStep = (m_State == AnimateState.run ? RunSpeed : WalkSpeed) * Time.deltaTime;
		// If the target is within one frame's step, the prey snaps onto it and keeps its own
		// height. This avoids overshooting and jittering around the point.
		if(tDir.magnitude <= tStep)
		{
			transform.position = new Vector3(m_Target.x, transform.position.y, m_Target.z);
			Idle();
		}
		else
		{
			transform.rotation = Quaternion.LookRotation(tDir);
			transform.position += tDir.normalized * tStep;
		}
	}

	public void ApplyDamage(Player aPlayer, float aDamage, Collider aPart)
	{
		// Once dead, further hits are ignored, so a kill is counted and reported only once.
		if(m_State == AnimateState.die)
		{
			return;
		}

		Health -= aDamage;
		if(Health > 0f)
		{
			if(FleeTargetPoint != null)
			{
				// The flee point becomes the new home, so after arriving the prey wanders around
				// it.
				m_Home = FleeTargetPoint.position;
				MoveTo(m_Home, AnimateState.run);
			}
			return;
		}

		// The state is set to die before listeners run, so damage arriving during the callback is
		// ignored.
		m_State = AnimateState.die;
		aPlayer.m_HuntingResult.Add(m_type);
		if(onIsDead != null)
		{
			onIsDead(new AIEventArgs { income = Income, tag = aPart.tag, type = m_type });
		}
		// The body stays five seconds before the object is destroyed.
		Destroy(gameObject, 5f);
	}
}
