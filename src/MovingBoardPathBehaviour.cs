using System;
using System.Collections;
using UnityEngine;

public class MovingBoardPathBehaviour : WalkingPathBehaviour
{
    static readonly int ANIMATION_BOOL_MOVE = Animator.StringToHash("Moving");
    static readonly int ANIMATION_IDLE_OFFSET = Animator.StringToHash("IdleOffset");
    Vector3 initialPosition;

    void Start()
    {
        this.initialPosition = this.transform.position;

        animator.SetFloat(ANIMATION_IDLE_OFFSET, UnityEngine.Random.Range(0f, 1f));
    }

    /// <summary>
    /// Causes the board to follow the character until it has reached the next tile
    /// </summary>
    /// <param name="charTransform">The transform of the character</param>
    /// <param name="targetWorldPosition">The target position of the character.</param>
    public void FollowUntilPosition(Transform charTransform, Vector3 targetWorldPosition)
    {
        StartCoroutine(FollowUntilPositionCoroutine(charTransform, targetWorldPosition));
    }

    /// <summary>
    /// Returns the board to its initial position. Used when the charater leaves a tile that belongs to a MovingBoard
    /// </summary>
    /// <param name="delay">The delay to wait before calling the animation to return to the initial position</param>
    public void ReturnToStartPosition(float delay)
    {
        StartCoroutine(ReturnToInitialPositionCoroutine(delay));
    }

    public void OnTriggerExit()
    {
        StartCoroutine(ReturnToInitialPositionCoroutine(0f));
    }

    IEnumerator FollowUntilPositionCoroutine(Transform charTransform, Vector3 targetPosition)
    {
        animator.SetBool(ANIMATION_BOOL_MOVE, true);
        do
        {
            Vector3 boardPosition = transform.position;
            transform.position = new Vector3(charTransform.position.x, boardPosition.y, charTransform.position.z);
            yield return null;
        }
        while ((charTransform.localPosition - targetPosition).magnitude > 0.1f);
    }

    IEnumerator ReturnToInitialPositionCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);

        float distanceDelta = (initialPosition - this.transform.position).magnitude / 25.0f;
        do
        {
            this.transform.position = Vector3.MoveTowards(this.transform.position, initialPosition, distanceDelta);
            yield return null;
        }
        while (this.transform.position != initialPosition);

        animator.SetBool(ANIMATION_BOOL_MOVE, false);
    }
}
