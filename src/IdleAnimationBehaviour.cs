/*
 * Every 3.5 to 5 seconds, sets the animator's IdleTransition to a random value from 1 to 6, which
 * picks an idle variant.
 */
using UnityEngine;

public class IdleAnimationBehaviour : MonoBehaviour {

	[SerializeField]
	private Animator animator;
	private RandomGenerator randomGenerator;

	private void Start() {
		randomGenerator = new RandomGenerator ();
		ExecuteRandomIdleAnimation();
	}

	private void ExecuteRandomIdleAnimation() {
		if (gameObject.activeInHierarchy) {
			animator.SetInteger ("IdleTransition", randomGenerator.RandomFromRange(1, 6));
		}
		// The rescheduling happens even while the object is inactive, so the loop never stops.
		// Invoke looks the method up by name, so renaming the method breaks the loop.
		Invoke ("ExecuteRandomIdleAnimation", randomGenerator.RandomFromRange (3.5f, 5));
	}

	private void ResetIdleAnimation() {
		animator.SetInteger ("IdleTransition", 0);
	}
}
