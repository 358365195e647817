/*
 * Reveals a rope path by activating its object and then firing the Animator's Appear trigger.
 */
using UnityEngine;

public class RopePathBehaviour : MonoBehaviour
{
    public void AnimateUnlock()
    {
        gameObject.SetActive(true);
        GetComponent<Animator>().SetTrigger("Appear");
    }
}
