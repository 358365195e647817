/*
 * Game view for the builder scene that switches between the builder and play cameras. Saving
 * lowers both virtual cameras and enters play mode. Returning to the builder raises the builder
 * camera above the others and enters edit mode.
 */
using System;
using Cinemachine;
using UnityEngine;

public class BuilderGameView : GameView
{
    protected override Transform CameraRestTransform
    {
        get => builderMode ? builderOnCamera.gameObject.transform : gameOnCamera.gameObject.transform;
    }

    [SerializeField]
    private CinemachineVirtualCamera gameOnCamera;

    [SerializeField]
    private CinemachineVirtualCamera builderOnCamera;

    private bool builderMode = true;

    protected override void OnSceneReady()
    {
        //do not navigate do something after scene loaded
    }

    public void OnSaveSelected()
    {
        ResetBuilderCameraPriorities();
        builderMode = false;
        Presenter.OnPlayModeEntered();
    }

    public void OnBuilderSelected()
    {
        // Cinemachine shows the highest-priority live virtual camera, so priority 2 puts the
        // builder camera above the ones just reset.
        ResetVirtualCamerasPriorities();
        builderOnCamera.Priority = 2;
        builderMode = true;
        Presenter.OnEditModeEntered();
    }

    public override void FocusOnTotem(Action callback)
    {
        // The totem camera is taken from the grid before the base focus runs, so the base class
        // uses it.
        GameGridView gameGridView = FindObjectOfType<GameGridView>();
        TotemVirtualCamera = gameGridView.GetCameraLocationForTotem();
        base.FocusOnTotem(callback);
    }

    private void ResetBuilderCameraPriorities()
    {
        builderOnCamera.Priority = 1;
        gameOnCamera.Priority = 1;
    }
}
