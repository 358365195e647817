/*
 * Fires the "appear" trigger on this object's Animator.
 */
using UnityEngine;

public class CharacterSignBehavior : MonoBehaviour {
	public void StartAnimation() {
		GetComponent<Animator> ().SetTrigger ("appear");
	}
}
