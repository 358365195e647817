/*
 * Moves this object smoothly onto a target RectTransform's position over about half a second, then
 * destroys it.
 */
using UnityEngine;
using System.Collections;

public class CurtainCloudBehaviour : MonoBehaviour
{
    [SerializeField] private RectTransform targetPositionTransform;
    
    private const float TRAVEL_TIME = 0.5f;

    private void Start ()
    {
        StartCoroutine(SmoothMoveToTransformPosition(targetPositionTransform, TRAVEL_TIME));
    }

    private IEnumerator SmoothMoveToTransformPosition(RectTransform targetTransform, float travelTime)
    {
        var velocity = Vector3.zero;
        // Damping stops within 0.1 units because SmoothDamp only approaches its target. The
        // position is then snapped to the exact target before the object is destroyed.
        while (Vector3.Distance(transform.position, targetTransform.position) > 0.1)
        {
            transform.position = Vector3.SmoothDamp(transform.position, targetTransform.position, ref velocity, travelTime);
            yield return null;
        }

        transform.position = targetTransform.position;
        Destroy(gameObject);
    }
}
