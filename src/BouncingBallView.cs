/*
 * Moves a ball between socket transforms as the program runs. Each request becomes a queued
 * coroutine and only one runs at a time. Each finished move starts the next, so rapid bus messages
 * play out in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BouncingBallView : MonoBehaviourView, IBouncingBallView {
    [SerializeField] private GameObject ballHolder;
    [SerializeField] private Injector injector;
    [SerializeField] private Transform startPositonTransform;

    private const float TRAVEL_TIME = 0.08f;

    private Animator animator;
    private Queue<IEnumerator> moveQueue;
    /// <summary>
    /// Non-null while a chain of moves runs. Coroutines started from the queue don't replace it,
    /// but it stays set until the queue empties.
    /// </summary>
    private Coroutine moveRoutine;
    private IBouncingBallPresenter presenter;

    #region monobehaviours
    public new void Start() {
        presenter = new BouncingBallPresenter(injector);
        presenter.Bind(this);

        moveQueue = new Queue<IEnumerator>();
        animator = GetComponent<Animator>();
    }

    public new void OnDestroy() {
        presenter.Unbind(this);
    }
    #endregion


    #region IBouncingBallView Implementation
    // changing names because parameter signature with a only object makes it identical
    public void MoveToTransform(BasicTransform target) {
        
        Transform targetTransform = target.transform;

        moveQueue.Enqueue(SmoothMoveBallToTransformPosition(targetTransform, TRAVEL_TIME));


        if (moveRoutine == null) {
            moveRoutine = StartCoroutine(moveQueue.Dequeue());
        }
    }

    /// <summary>
    /// obj is ignored. The default lets this method serve as an object observer and also be called
    /// with no argument.
    /// </summary>
    public void ResetPosition(object obj = null) {

        moveQueue.Enqueue(SmoothMoveBallToTransformPosition(startPositonTransform, TRAVEL_TIME));

        if (moveRoutine == null) {
            moveRoutine = StartCoroutine(moveQueue.Dequeue());
        }
    }

    private IEnumerator SmoothMoveBallToTransformPosition(Transform targetTransform, float travelTime) {
        animator.SetTrigger("Bounce");

        Vector3 velocity = Vector3.zero;
        // The target is read every frame, so a moving target is followed. Within 0.1 units, the
        // ball snaps onto it.
        while (Vector3.Distance(ballHolder.transform.position, targetTransform.position) > 0.1f) {
            ballHolder.transform.position = Vector3.SmoothDamp(ballHolder.transform.position, targetTransform.position, ref velocity, travelTime);
            yield return null;
        }

        ballHolder.transform.position = targetTransform.position;

        // Hands over to the next queued move, or clears moveRoutine so the next request starts a
        // new chain.
        if (moveQueue.Count > 0) {
            StartCoroutine(moveQueue.Dequeue());
        } else {
            moveRoutine = null;
        }
    }
    #endregion
}
