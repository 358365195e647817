/*
 * Mediates between the map view and the use cases. Binding logs app entry, loads map info and
 * pushes it into the view, and unbinding releases the use cases. It also turns pointer events into
 * a drag gesture that exists only between mouse down and mouse up, so the view tilts the camera
 * only while a drag is in progress.
 */
using UniRx;
using UnityEngine;

public class ArchipelagoPresenter : IArchipelagoPresenter {
    IArchipelagoView view;
    INavigator navigator;
    DragGesture currentDragGesture;
    LoadArchipelagoInfo loadArchipelagoInfo;
    SaveGameState saveGameState;
    LogEvent logEvent;

    BuilderState _currentBuilderState;

    public ArchipelagoPresenter(IInjector injector, INavigator navigator) {
        logEvent = injector.LogEvent;
        loadArchipelagoInfo = injector.LoadArchipelagoInfo;
        saveGameState = injector.SaveGameState;
        this.navigator = navigator;
    }

    public void Bind(IArchipelagoView view) {
        this.view = view;
        logEvent.Run(new AnalyticsEvent(AnalyticsEvent.EnterAppEvent));
        loadArchipelagoInfo.Run(Observer.Create<ArchipelagoInfo>(UpdateArchipelago));
        // The emitted state is ignored, so this call only triggers a save as the map opens.
        saveGameState.Run(Observer.Create<GameState>(_ => { }));
    }

    public void Unbind(IArchipelagoView view) {
        this.view = null;
        // The save use case is disposed only from its own observer, after the save emits, while
        // the other two are disposed at once.
        saveGameState.Run(Observer.Create<GameState>(unused => {
            saveGameState.Dispose();
        }));
        loadArchipelagoInfo.Dispose();
        logEvent.Dispose();
    }

    public void OnBackPressed() {
        logEvent.Run(new AnalyticsEvent(AnalyticsEvent.LeaveAppEvent));
        navigator.OnSceneExitSelected(Scenes.SceneArchipelago);
    }

    public void OnBuilderPressed() {
        logEvent.Run(new AnalyticsEvent.Builder(AnalyticsEvent.EnterBuilderEvent)
            .AddInfo(AnalyticsEvent.BuilderInfo, _currentBuilderState).Build());
        navigator.OnBuilderSelected();
    }

    /// <summary>
    /// Rope segments are indexed from zero, so levels are shifted by one: with next valid level 5,
    /// ropes 0 to 3 are shown, and a pending level 6 animates rope 5.
    /// </summary>
    public void UpdateArchipelago(ArchipelagoInfo archipelagoInfo) {
        view.SetCurrentSection(archipelagoInfo.GetCurrentSection());
        view.UpdateRopePaths(archipelagoInfo.GetNextValidLevel() - 1);
        if(archipelagoInfo.HasNewLevelToUnlock()){
            view.AnimateRopeAppearing(archipelagoInfo.levelToUnlock - 1);
        }

        // A newly unlocked boss section slides the fog in from the previous section; otherwise the
        // fog is placed at the current section at once. Without clouds the fog is left as it is.
        if(archipelagoInfo.UnlockedNewSection() && archipelagoInfo.HasClouds()){
            view.EnableAndMoveFog();
        } else if(archipelagoInfo.HasClouds()){
            view.MoveAndEnableFog();
        }

        // Kept so the builder analytics event can report the state that was shown.
        _currentBuilderState = archipelagoInfo.builderState;

        switch (archipelagoInfo.builderState) {
            case BuilderState.REGULAR:
                view.ShowBuilder();
                break;
            case BuilderState.NEW:
                view.ShowBuilderHighlight();
                break;
            case BuilderState.HIDDEN:
                view.HideBuilder();
                break;
        }
    }

    /// <summary>
    /// The camera returns to its rest rotation only when a drag is in progress.
    /// </summary>
    public void OnFocusLose() {
        if (currentDragGesture != null) {
            view.CameraToRestPosition();
        }
    }
    public void OnMouseDown(Vector3 position) {
        currentDragGesture = new DragGesture(position);
    }

    public void OnMouseDragged(Vector3 mousePosition) {
        if (currentDragGesture != null) {
            currentDragGesture.addPosition(mousePosition);
            view.RotateCamera(currentDragGesture);
        }
    }

    public void OnMouseUp() {
        if (currentDragGesture != null) {
            view.ResetCameraRotation();
            currentDragGesture = null;
        }
    }
}
