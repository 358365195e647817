/*
 * Fires a trigger on the attached Animator, then yields every frame until OnAnimationEnd clears
 * the running flag, so a coroutine can wait for the animation to finish.
 */
using System.Collections;
using UnityEngine;

public class BaseAnimationBehaviour : MonoBehaviourView 
{
	[SerializeField] string animationKey;

	private bool animationRunning=false;

	public IEnumerator StartAnimationAndHold()
	{
		animationRunning = true;
		gameObject.GetComponent<Animator>().SetTrigger(animationKey);
		while (animationRunning)
		{
			yield return null;
		}
	}

	public virtual void OnAnimationEnd()
	{
		animationRunning = false;
	}
}
