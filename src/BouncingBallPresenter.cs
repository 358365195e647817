/*
 * Connects the bouncing ball view to two buses. Each transform published for the socket being
 * executed moves the ball there, and any reset message sends it back to its start. Unbind disposes
 * both connections.
 */
using System;
using UniRx;
using UnityEngine;

public class BouncingBallPresenter : IBouncingBallPresenter {
    private IBouncingBallView view;

    private IBusConnection<BasicTransform> socketUnderExecutionPosition;
    private IBusConnection<object> resetBallPosition;
    public BouncingBallPresenter(IInjector injector) {
        socketUnderExecutionPosition = injector.SocketUnderExecutionTransformBus;
        resetBallPosition = injector.ResetBallPositionBus;
    }

    #region IPresenter Implementation

    public void Bind(IBouncingBallView view) {
        this.view = view;

        socketUnderExecutionPosition.Subscribe(Observer.Create<BasicTransform>(view.MoveToTransform));

        resetBallPosition.Subscribe(Observer.Create<object>(this.view.ResetPosition));

    }

    public void Unbind(IBouncingBallView view) {
        this.view = null;

        socketUnderExecutionPosition.Dispose();
        resetBallPosition.Dispose();
    }

    #endregion
}
