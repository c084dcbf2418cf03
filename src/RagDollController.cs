/*
 * Switches a character between animation and ragdoll physics. Start makes every child Rigidbody
 * kinematic so the Animator drives the pose. ApplyRagdoll turns the Animator off, releases the
 * bodies and pushes the hips. DisableRagdoll reverses the first two steps.
 */
using UnityEngine;

public class RagDollController : MonoBehaviour
{
	public Animator anim;
	public Rigidbody playerHips;
	Component[] rigidBodyComponents;
	float impact = 0f;

	void Start ()
	{
		SetKinematic (true);
	}

	private void SetKinematic(bool newValue)
	{
		if (rigidBodyComponents == null)
		{
			// Looked up once and then cached. Unity's GetComponentsInChildren also includes a
			// Rigidbody on this object itself.
			rigidBodyComponents = GetComponentsInChildren(typeof(Rigidbody));
		}
		foreach (Component c in rigidBodyComponents)
		{
			(c as Rigidbody).isKinematic = newValue;
		}
	}

	public void ApplyRagdoll(bool isTorn)
	{
		anim.enabled = false;
		SetKinematic (false);
		if (!isTorn) {
			ApplyForceImpact ();
		} else {
			ApplyDownForceImpact ();
		}
	}

	void ApplyForceImpact ()
	{
		// The integer Random.Range(5000, 5000) returns 5000, so the speed scale is fixed. The
		// direction is mostly up (y 0.7 to 0.8) and forward (z 0.2 to 0.5).
		playerHips.AddForce (new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(0.7f, 0.8f), Random.Range(0.2f,0.5f)) * Random.Range (5000, 5000), ForceMode.VelocityChange);
	}

	void ApplyDownForceImpact()
	{
		// y is 0, so the torn case pushes only sideways and forward, scaled by a fixed 10000.
		playerHips.AddForce (new Vector3(Random.Range(-0.05f, 0.05f), 0,  Random.Range(0f, 0.05f)) * Random.Range (10000, 10000), ForceMode.VelocityChange);
	}

	/// <summary>
	/// The animator is switched back on and the rigidbodies go kinematic again.
	/// </summary>
	public void DisableRagdoll()
	{
		anim.enabled = true;
		SetKinematic (true);
	}
}
