/*
 * On entering its animator state, sets the named integer parameter to a random value from 0 to
 * maxValue inclusive, since the integer Random.Range excludes its upper bound.
 */
using UnityEngine;

public class AnimationTransitionController : StateMachineBehaviour
{
	public string parameterName;
	public int maxValue;
	
	override public void OnStateEnter (Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
		animator.SetInteger(parameterName, Random.Range(0, maxValue + 1));
	}
}
