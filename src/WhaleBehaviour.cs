/*
 * Moves a whale around a closed loop of waypoints at a fixed depth, and plays a geyser with sound
 * when it is tapped. Start flattens every waypoint to the whale's starting height, places the
 * whale at the first waypoint facing the second, and starts an endless coroutine. That coroutine
 * alternates a damped move to the next waypoint with a timed turn toward the one after. The editor
 * gizmo draws the same loop at water level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class WhaleBehaviour : MonoBehaviour, IPointerDownHandler {
    public Transform[] waypoints;
    public float timeToReachWaypoint;
    /// <summary>
    /// The lower bound keeps the turn duration positive, which RotateTowards divides by.
    /// </summary>
    [Range (1.1f, 10)] public float waitTimeOnCheckpoint;
    public ParticleSystem geyser;

    /// <summary>
    /// Grows without bound and is taken modulo the waypoint count; with 3 waypoints, the values 1,
    /// 2, 3 and 4 map to 1, 2, 0 and 1.
    /// </summary>
    private int currentTarget;
    private float whaleDepth;
    // Start is called before the first frame update
    private void Start () {
        // Two waypoints are needed so the initial facing has a direction.
        if (waypoints.Length < 2) {
            throw new Exception ("Not enough waypoints for the whale. Add at least 2.");
        }

        whaleDepth = transform.localPosition.y;

        Array.ForEach (waypoints, waypoint => {
            // Uses the whale's own starting local height, so every waypoint sits at the same
            // depth.
            waypoint.localPosition = new Vector3 (waypoint.localPosition.x, whaleDepth, waypoint.localPosition.z);
        });

        transform.localPosition = waypoints[0].localPosition;
        transform.localRotation = Quaternion.LookRotation (waypoints[1].localPosition - waypoints[0].localPosition);
        currentTarget = 1;
        StartCoroutine (DiveThroughoutWaypoints ());
    }

    private IEnumerator DiveThroughoutWaypoints () {
        while (true) {
            Vector3 target = waypoints[currentTarget % waypoints.Length].localPosition;
            Vector3 nextTarget = waypoints[(currentTarget + 1) % waypoints.Length].localPosition;

            yield return MoveToPositionSubmerged (target, timeToReachWaypoint);

            yield return RotateTowards (nextTarget, waitTimeOnCheckpoint);

            currentTarget++;
        }
    }

    private IEnumerator RotateTowards (Vector3 targetPosition, float duration) {
        float initialTime = Time.time;
        float progression = 0;
        Quaternion targetRotation = Quaternion.LookRotation (targetPosition - transform.localPosition);
        Quaternion initialRotation = transform.localRotation;

        // Progress is elapsed time divided by duration; the rotation is applied before each
        // update, so it ends at the last fraction up to 1 rather than exactly at the target.
        while (progression <= 1) {
            transform.localRotation = Quaternion.Lerp (initialRotation, targetRotation, progression);
            yield return null;
            progression = (Time.time - initialTime) / duration;
        }
    }

    private IEnumerator MoveToPositionSubmerged (Vector3 target, float smoothTime) {
        float relativeDistance = 1f;
        Vector3 initial = transform.localPosition;
        Vector3 velocity = Vector3.zero;

        // Stops once the remaining distance, measured before each step, falls to 5% of the
        // starting distance. If the whale starts on the target, 0/0 gives NaN, the test fails and
        // the loop ends after one frame.
        while (relativeDistance > 0.05f) {
            relativeDistance = Vector3.Distance (transform.localPosition, target) / Vector3.Distance (initial, target);
            transform.localPosition = Vector3.SmoothDamp (transform.localPosition, target, ref velocity, smoothTime);
            yield return null;
        }
    }

    public void OnPointerDown (PointerEventData eventData) {
        // A tap while the geyser is playing does nothing; an AudioSource is expected on the same
        // GameObject.
        if (!geyser.isPlaying) {
            gameObject.GetComponent<AudioSource> ().Play ();
            geyser.Play ();
        }
    }

    public void OnDrawGizmos () {
        Gizmos.color = Color.blue;
        var sphereRadius = 0.3f;
        var waterList = FindGameObjectsFromLayer (LayerMask.NameToLayer ("Water"));

        // Nothing is drawn unless a GameObject on the Water layer exists; spheres are then lifted
        // to the water height plus the radius.
        if (waterList.Any ()) {
            var water = waterList.First ().transform;

            for (int i = 0; i < waypoints.Count (); i++) {
                var waypointPos = new Vector3 (waypoints[i].position.x, water != null ? water.position.y + sphereRadius : waypoints[i].position.y + sphereRadius, waypoints[i].position.z);
                Gizmos.DrawSphere (waypointPos, sphereRadius);

                if (i > 0) {
                    var previousWaypointPos = new Vector3 (waypoints[i - 1].position.x, water != null ? water.position.y + sphereRadius : waypoints[i - 1].position.y + sphereRadius, waypoints[i - 1].position.z);
                    Gizmos.DrawLine (previousWaypointPos, waypointPos);
                } else {
                    var lastWaypointPos = new Vector3 (waypoints[waypoints.Length - 1].position.x, water != null ? water.position.y + sphereRadius : waypoints[waypoints.Length - 1].position.y + sphereRadius, waypoints[waypoints.Length - 1].position.z);
                    Gizmos.DrawLine (lastWaypointPos, waypointPos);
                }
            }
        }
    }

    public static IEnumerable<GameObject>
    FindGameObjectsFromLayer (int layer) {
        // Scans every active GameObject on each call; a missing layer name gives -1, which no
        // object has.
        return FindObjectsOfType<GameObject> ().Where (x => x.layer == layer);
    }
}
