/*
 * Base view contract with Start and OnDestroy hooks named like Unity's MonoBehaviour messages,
 * plus delayed callbacks and logging.
 */
using System;

public interface IView
{
    void Start();

    void OnDestroy();

    void RunAfterTimeout(Action callback, float timeout);

    void Log(string message);
}
