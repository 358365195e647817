/*
 * Relays animation-event calls from this object to the IAnimationCallbacks component on
 * characterParent, which is looked up once in Start.
 */
using UnityEngine;

public class CharacterAnimationEvents : MonoBehaviour {
	
	[SerializeField]
	private GameObject characterParent;
	
	private IAnimationCallbacks callback;
	
	public void Start() {
		// If an event arrives before Start has run, callback is still null.
		callback = characterParent.GetComponent <IAnimationCallbacks> ();
	}

	public void OnWinAnimationEnd() {
		callback.OnWinAnimationEnd ();
	}

	public void OnLoseAnimationEnd() {
		callback.OnLoseAnimationEnd ();
	}

	public void OnDeathAnimationEnd() {
		callback.OnDeathAnimationEnd ();
	}

	public void OnSpawnAnimationEnd() {
		callback.OnSpawnAnimationEnd ();
	}

	public void OnUnlockAnimationEnd() {
		callback.OnUnlockAnimationEnd ();
	}
}
