using UnityEngine;
using System.Collections.Generic;

/////////////////////////////////////////////////////////////////////////////////
// this script is attached to the BulletPrefab in the scene. it is responsible for
// cast a long 'bullet ray', calculating impact normal and distance, aligning
// the impact to the surface properly, and instantiate the impact prefab.
// this script also handles:
// - damaging animals according to the body part that was hit
// - giving visual feedback on the surface impact using decals
// - pushing physics objects when shooting them
// - playing surface related impact sounds
/////////////////////////////////////////////////////////////////////////////////

[RequireComponent (typeof(AudioSource))]
public class vp_Bullet : MonoBehaviour 
{
	

	// the impact prefab, may be overridden in inspector
	public GameObject m_ImpactPrefab = null;
	public GameObject m_DustPrefab = null;
	public GameObject m_SparkPrefab = null;
	public GameObject m_DebrisPrefab = null;
	public GameObject m_SputterPrefab;
	public Material m_BloodDecal;
	
	public GameObject m_BloodSplatter;

	public Player m_player;
	
	public float Range = 100f;		// bullet range
	public float Force = 100f;		// bullet hit force
	
	public float Damager = 100f;
	
	// chance of instantiating sparks
	public float m_SparkFactor = 0.5f;

	// list of impact sounds to randomly pick from
	public List<AudioClip> m_ImpactSounds = new List<AudioClip>(); 
	// min and max pitch for the impact sounds
	public Vector2 SoundImpactPitch = new Vector2(1.0f, 1.5f);

#region Unity Callbacks (overridden funcs only)


	void Start()
	{
		// build a ray that matches the bullet prefab's
		// position and heading
		Ray r = new Ray(transform.position, transform.forward);

		// hit everything except layers 29 and 30
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(r, out hit, Range, ~((1 << 29) | (1 << 30))))
		{
			// store local scale (because it will be reset
			// when setting parent of this object to the
			// collider transform)
			Vector3 localScale = transform.localScale;
			
			// set the impact (muzzle flash) parent to the surface
			transform.parent = hit.transform;
			
			// set the impact position to the raycast hit position
			transform.localPosition = hit.transform.InverseTransformPoint(hit.point);
	
			// set impact align to surface normal
			transform.rotation = Quaternion.LookRotation(hit.normal);
			
			// set impact rotation to aligned normal, z-axis random
			if (hit.transform.lossyScale == Vector3.one)
				transform.Rotate(Vector3.forward,  Random.Range(0, 360), Space.Self);
			else
			{
				// restore local scale (see commentary above)
				transform.parent = null;
				// Unparenting first makes the stored scale a world scale, and reparenting keeps
				// that world size, so the hole is not stretched by a scaled parent. Only
				// unit-scale parents get the random spin.
				transform.localScale = localScale;
				transform.parent = hit.transform;
			}
			
			// HIT AI
			
			AIController ai = hit.transform.gameObject.GetComponent<AIController>();
			if (ai != null)
			{
				
				// spawn blood decal
				if(m_BloodDecal != null)
				{
					// The bullet object itself becomes the blood decal; without a decal material
					// it is destroyed, but only at the end of the frame, so the code below still
					// runs.
					gameObject.renderer.material = m_BloodDecal;
					// The float overload gives a size from 4 to 6.5; the flat z keeps it a thin
					// decal.
					float randScale = Random.Range(4, 6.5f);
					transform.localScale = new Vector3(randScale, randScale, 0.25f);
					// The int overload gives -180 to 179 degrees.
					gameObject.transform.Rotate(new Vector3(0f, 0f, Random.Range(-180, 180)));
					// Parenting to the collider rather than hit.transform keeps the decal on the
					// struck body part, since hit.transform can be the rigidbody's root.
					transform.parent = hit.collider.gameObject.transform;
				}
				else
					Destroy(gameObject);
				
				
				// spawn blood splatter
				if(m_BloodSplatter != null)
				{
					GameObject clone;
					clone = (GameObject)Instantiate(m_BloodSplatter, transform.position, transform.rotation);
					clone.transform.parent = hit.collider.gameObject.transform;
					// Set after parenting, so the splatter takes the parent's scale.
					clone.transform.localScale = new Vector3(1f,1f,1f);
				}
				
				float multiplier = 0.1f;
				
				// Damage is Damager times this part multiplier, e.g. 100 on "Vital" deals 200, a
				// Triceratops head 105, and an untagged collider 10.
				if(hit.collider.tag == "Vital")
					multiplier = 2f;
				else if(hit.collider.tag == "Head")
				{
					// Adult (_Ad) variants share their species' multipliers.
					if(ai.m_type == AIController.PreyType.Stegosaurus || ai.m_type == AIController.PreyType.Stegosaurus_Ad)
						multiplier = 1.5f;
					else if(ai.m_type == AIController.PreyType.Triceratops || ai.m_type == AIController.PreyType.Triceratops_Ad)
						multiplier = 1.05f;
					else if(ai.m_type == AIController.PreyType.Special || ai.m_type == AIController.PreyType.Special_Ad)
						multiplier = 1.1f;				
					else
						multiplier = 1.2f;				
				}
				else if(hit.collider.tag == "Neck")
					multiplier = 0.8f;				
				else if(hit.collider.tag == "Body")
				{
					if(ai.m_type == AIController.PreyType.Stegosaurus || ai.m_type == AIController.PreyType.Stegosaurus_Ad)
						multiplier = 0.65f;
					else if(ai.m_type == AIController.PreyType.Triceratops || ai.m_type == AIController.PreyType.Triceratops_Ad)
						multiplier = 0.55f;
					else
						multiplier = 0.6f;				
				}
				else if(hit.collider.tag == "Arm")
				{
					if(ai.m_type == AIController.PreyType.Stegosaurus || ai.m_type == AIController.PreyType.Stegosaurus_Ad)
						multiplier = 0.3f;
					else
						multiplier = 0.2f;				
				}
				else if(hit.collider.tag == "Leg")
				{
					if(ai.m_type == AIController.PreyType.Special || ai.m_type == AIController.PreyType.Special_Ad)
						multiplier = 0.4f;
					else
						multiplier = 0.3f;				
				}
				else if(hit.collider.tag == "Tail")
					multiplier = 0.14f;				
				
				
				// pass the bullet damage to the AI
				ai.ApplyDamage(m_player, Damager * multiplier, hit.collider);
				
				if(m_SputterPrefab != null)
					Instantiate(m_SputterPrefab, transform.position, transform.rotation);
	
				// Only an animal hit keeps the combo; any other outcome cancels it.
				m_player.SetCombo();
				
			}
			else	// anywhere else in the world
			{
				vp_DecalManager.Add(gameObject);	// instantiates bullet holes

				Rigidbody rb;
				if ((rb = hit.collider.attachedRigidbody) != null && !rb.isKinematic)
				{
					// calculate bullet physics impact force
					Vector3 force = r.direction * Force;

					// apply bullet force to the rigidbody that was hit
					// (only if it doesn't have the 'isKinematic' flag set)
					rb.AddForceAtPosition(force, hit.point);
				}		
				
				// spawn impact prefab if set
				if (m_ImpactPrefab != null)
					Instantiate(m_ImpactPrefab, transform.position, transform.rotation);
				if (m_DustPrefab != null)
					Instantiate(m_DustPrefab, transform.position, transform.rotation);
				// With the default factor 0.5, sparks appear on about half the hits.
				if (m_SparkPrefab != null && (Random.value < m_SparkFactor))
					Instantiate(m_SparkPrefab, transform.position, transform.rotation);
				if (m_DebrisPrefab != null)
					Instantiate(m_DebrisPrefab, transform.position, transform.rotation);

				// play surface hit sound, if set
				if (PlayerInfo.Sound)
				{
					// Random.Range with ints excludes its max, so an empty list would index out of
					// range.
					if (m_ImpactSounds.Count > 0)
					{
						audio.playOnAwake = false;
						audio.minDistance = 3.0f;
						audio.maxDistance = 100.0f;
						audio.dopplerLevel = 0.0f;
						audio.pitch = Random.Range(SoundImpactPitch.x, SoundImpactPitch.y);
						audio.PlayOneShot(m_ImpactSounds[Random.Range(0, m_ImpactSounds.Count)]);
					}
				}
				
				m_player.CancelCombo();
			}
		}
		else	// hit nothing! destroy without falling to the ground
		{
			// m_player must be assigned before Start, because every branch calls it.
			Destroy(gameObject);
			m_player.CancelCombo();
		}
		
	}

#endregion

	
}
