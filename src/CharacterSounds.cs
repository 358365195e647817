/*
 * Plays character sound effects on request. Each method plays one AudioSource that is assigned in
 * the Inspector. Only the splash and unlock-obstacle sources are checked for null, so only those
 * two may be left empty. Every other source must be assigned, or its Play call fails.
 */
using UnityEngine;

public class CharacterSounds : MonoBehaviour {

	[SerializeField]
	private AudioSource walkSound;
	[SerializeField]
	private AudioSource jumpSound;
	[SerializeField]
	private AudioSource winSound;
	[SerializeField]
	private AudioSource loseSound;
	[SerializeField]
	private AudioSource interaction1Sound;
	[SerializeField]
	private AudioSource interaction2Sound;
	[SerializeField]
	private AudioSource splashSound;
	[SerializeField]
	private AudioSource teleportInSound;
	[SerializeField]
	private AudioSource teleportOutSound;
	[SerializeField]
	private AudioSource unlockObstacleSound;
	
	public void PlayWalkSound() {
		walkSound.Play ();
	}

	public void PlayJumpSound() {
		jumpSound.Play ();
	}

	public void PlayWinSound() {
		winSound.Play ();
	}

	public void PlayLoseSound() {
		loseSound.Play ();
	}

	public void PlayInteraction1Sound() {
		interaction1Sound.Play ();
	}

	public void PlayInteraction2Sound() {
		interaction2Sound.Play ();
	}

	public void PlaySplashSound() {
		// When no splash source is assigned, this call does nothing.
		if (splashSound != null) {
			splashSound.Play ();
		}
	}

	public void PlayTeleportInSound() {
		teleportInSound.Play ();
	}

	public void PlayTeleportOutSound() {
		teleportOutSound.Play ();
	}

	public void PlayUnlockObstacleSound() {
		if (unlockObstacleSound != null) {
			unlockObstacleSound.Play ();
		}
	}
}
