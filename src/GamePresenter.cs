/*
 * Drives the game scene. It subscribes to the movement buses, runs the scripted tutorial that
 * drags blocks into sockets, and handles camera dragging and back navigation. It also logs win and
 * loss analytics and reports finished phases to FinishEvents. When a command line runs, the camera
 * first moves to the character's shoulder, and only its callback publishes the stored movement
 * list for execution. Camera dragging is disabled in edit mode and while a command line runs, and
 * it is enabled after the tutorial or an END command. The two-press back logic shares
 * _firstBackPressed with the win handler.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class GamePresenter : IGamePresenter
{
    public const int DefaultGridSize = 7;
    /// <summary>
    /// Delay handed to RunAfterTimeout to forget a first back press. Its unit is whatever the
    /// view's timer uses.
    /// </summary>
    private readonly int _backInterval;
    private readonly ICommandLineView _commandLine;
    private readonly FinishEvents _finishEvents;
    private readonly LoadCurrentLevel _loadCurrentLevel;
    private readonly LogEvent _logEvent;
    private readonly INavigator _navigator;
    private readonly ShowMessage _showMessage;
    private readonly StartTutorial _startTutorial;
    private readonly SwitchPlayButtonState _switchPlayButtonState;
    private readonly IBusConnection<List<CharacterMovement>> _movementExecutionQueueBus;
    private readonly IBusConnection<CharacterMovement> _movementUnderExecutionBus;
    private readonly IBusConnection<List<CharacterMovement>> _startOverTheShoulderCameraMoveBus;
    /// <summary>
    /// True while a first back press is waiting for a second one. A win also sets it, so a single
    /// back press then leaves the scene.
    /// </summary>
    private bool _firstBackPressed;
    /// <summary>
    /// Written in OnCommandLineExecuted and read later by PublishCharacterMovementList, after the
    /// camera has reached the shoulder.
    /// </summary>
    private List<CharacterMovement> _characterMovementList;
    private IGameView _view;
    private DragGesture _currentDragGesture;
    private bool _cameraCanBeDragged;
    /// <summary>
    /// True while the intro camera focus plays. A press during that time skips the rest of the
    /// intro.
    /// </summary>
    public bool IsAnimationRunning;
    private bool _isOnEditMode;
    private int _currentLevelIndex;

    public GamePresenter(IInjector injector, int backInterval, INavigator navigator, ICommandLineView commandLine)
    {
        _showMessage = injector.ShowMessage;
        _logEvent = injector.LogEvent;
        _loadCurrentLevel = injector.LoadCurrentLevel;
        _movementUnderExecutionBus = injector.MovementUnderExecutionBus;
        _startTutorial = injector.StartDragBlockTutorial;
        _switchPlayButtonState = injector.PlayButtonSwitch;
        _startOverTheShoulderCameraMoveBus = injector.StartOverTheShoulderCameraMovementBus;
        _finishEvents = injector.FinishEvents;
        _movementExecutionQueueBus = injector.MovementExecutionQueueBus;
        _backInterval = backInterval;
        _navigator = navigator;
        _commandLine = commandLine;
    }

    public void Bind(IGameView view)
    {
        _view = view;

		_movementUnderExecutionBus.Subscribe(Observer.Create<CharacterMovement>(OnCommandExecuted));
        _startOverTheShoulderCameraMoveBus.Subscribe(Observer.Create<List<CharacterMovement>>(OnCommandLineExecuted));

		// Dragging stays off until FinishTutorial runs.
		_cameraCanBeDragged = false;
        // The tutorial use case emits after the TUTORIAL_DISPLAYING phase is published, and the
        // tutorial always starts at its first movement.
        _startTutorial.Run(Observer.Create<TutorialMovement[]>(movements =>
        {
            StartTutorial(movements,0);
        }));
        _navigator.PreLoadArchipelago();
    }

    public void Unbind(IGameView view)
    {
        // Disposes the use cases and buses that call back into the presenter, then drops the view
        // reference.
        _loadCurrentLevel.Dispose();
        _movementUnderExecutionBus.Dispose();
        _showMessage.Dispose();
        _startTutorial.Dispose();
        _logEvent.Dispose();
        _startOverTheShoulderCameraMoveBus.Dispose();
        _finishEvents.Dispose();
        _movementExecutionQueueBus.Dispose();
        _switchPlayButtonState.Dispose();
        _view = null;
    }

    public void FinishTutorial()
    {
        // Reporting TUTORIAL_DISPLAYING as finished makes FinishEvents publish READY.
        _view.HideGridMask();
        _finishEvents.Run(GameEventType.TUTORIAL_DISPLAYING);
        _cameraCanBeDragged = true;
    }

    public void OnBackPressed(bool softButton)
    {
        // A soft button leaves at once. Otherwise the first press only shows a hint, and a second
        // press within _backInterval leaves. After the timeout the flag resets, and the next press
        // starts over.
        if (_firstBackPressed || softButton)
        {
            _logEvent.Run(new AnalyticsEvent(AnalyticsEvent.BackToArchipelagoEvent));
            _view.StartZoomOut();
            _navigator.OnSceneExitSelected(Scenes.SceneGame);
        }
        else
        {
            _firstBackPressed = true;
            _view.ShowTapAgainMessage();
            _view.RunAfterTimeout(() => { _firstBackPressed = false; }, _backInterval);
        }
    }

    public void OnCommandExecuted(CharacterMovement movement)
    {
        if (movement.Command == Command.WIN)
        {
            // After the completion screen, OnShowedCompletedLevel reports WON, which FinishEvents
            // maps to SHOW_WINPOPUP.
            _logEvent.Run(new AnalyticsEvent.Builder(AnalyticsEvent.LevelWonEvent)
                .AddInfo(AnalyticsEvent.LevelInfo, _currentLevelIndex)
                .Build());
            _firstBackPressed = true;
            _view.ShowCompletedLevel(OnShowedCompletedLevel);
        }
        else if (movement.Command == Command.END)
        {
            // END logs the level-lost analytics event and lets the player drag the camera again.
            _logEvent.Run(new AnalyticsEvent.Builder(AnalyticsEvent.LevelLostEvent)
                .AddInfo(AnalyticsEvent.LevelInfo, _currentLevelIndex)
                .Build());
            _cameraCanBeDragged = true;
        }
        else if (Block.IsLosingCondition(movement.Command))
        {
            // Other losing commands only bring the camera back to the level view.
            _view.FocusOnLevel(() => { });
        }
    }

    public void OnCommandLineExecuted(List<CharacterMovement> characterMovementList)
    {
        _characterMovementList = characterMovementList;
        // Dragging is disabled while the movements play, and the list is published only once the
        // camera has reached the shoulder.
        _cameraCanBeDragged = false;
		    _view.GoToCharacterShoulder(PublishCharacterMovementList);
    }

    public void PublishCharacterMovementList()
    {
      _movementExecutionQueueBus.Publish(_characterMovementList);
    }

    public void OnLevelRetrieved(Level currentLevel)
    {
        _currentLevelIndex = currentLevel.levelIndex;
        _view.CenterCameraOnGrid(currentLevel.lines, currentLevel.columns);
        IsAnimationRunning = true;
        // The camera visits the totem, then the character, then the level. FinishCameraMovement
        // runs right after the level focus starts, not in its callback.
        _view.FocusOnTotem(() => { _view.FocusOnCharacter(() =>
        {
            _view.FocusOnLevel(() => { });
            FinishCameraMovement();
        }); });
    }

    public void OnMouseDown(Vector3 position)
    {
        // Input is ignored in edit mode.
        if (_isOnEditMode)
        {
            return;
        }

        if (IsAnimationRunning)
        {
            // A press during the intro jumps straight to the level view and reports the camera
            // phase as finished.
            _view.FocusOnLevel(() => { });
            FinishCameraMovement();
        }

        if (_cameraCanBeDragged)
        {
            // The play button is disabled for the duration of the drag, and OnMouseUp enables it
            // again.
            _switchPlayButtonState.Run(false);
            _currentDragGesture = new DragGesture(position);
        }
    }

    public void OnMouseDragged(Vector3 mousePosition)
    {
        if (_currentDragGesture != null)
        {
            _currentDragGesture.addPosition(mousePosition);
            _view.RotateCamera(_currentDragGesture);
        }
    }

    public void OnMouseUp()
    {
        if (_currentDragGesture != null)
        {
            _view.ResetCameraRotation();
            _switchPlayButtonState.Run(true);
            // Clearing the gesture makes later drag events do nothing until the next press starts
            // a new one.
            _currentDragGesture = null;
        }
    }

    public void OnLoadCurrentLevelError(Exception error)
    {
        // Without a level, the camera centers on the default 7 by 7 grid.
        _view.CenterCameraOnGrid(DefaultGridSize, DefaultGridSize);
        _view.Log("Failed loading current level");
    }

    public void OnTutorialDragToSocket(TutorialMovement[] movements, int index)
    {
        // index must be within movements, or the array access throws.
        TutorialMovement tutorialMovement = movements[index];
        
        if (tutorialMovement.highlight)
        {
            ISocketView highlightSocket = _commandLine.GetSocketAt(tutorialMovement.socket);
            // A highlight step lights the socket after 0.3 and moves to the next step after 0.6,
            // in the units of the view's timer.
            _view.RunAfterTimeout(() => { highlightSocket.HighlightOnIdle(true); }, 0.3f);
            _view.RunAfterTimeout(() => { ContinueTutorialExecution(movements, index); }, 0.6f);
        }
        else
        {
            IBlockSpawnerView specificSpawner =  _commandLine.GetBlockSpawner(tutorialMovement.block);
            ICommandLineDraggable blockToBeMoved = specificSpawner.GetSpawnedBlock();
            ISocketView socketToGoTo = _commandLine.GetSocketAt(tutorialMovement.socket);
            // A drag step animates the spawner's current block into the socket. When the animation
            // ends, it places the block and continues to the next step.
            _view.MoveBlockToSocket(blockToBeMoved, socketToGoTo, () =>
            {
                OnTutorialDragToSocketFinished(blockToBeMoved, socketToGoTo, specificSpawner);
                ContinueTutorialExecution(movements, index);
            });
        }
    }

    public void RequestShowMessage(PluginMessage message)
    {
        _showMessage.Run(Observer.Create<object>(unused => { }, exception => { Debug.LogException(exception); }),
            message);
    }
    
    public void StartTutorial(TutorialMovement[] movements, int index)
    {
        // A null array means the level has no tutorial, so it finishes at once and the grid mask
        // is never shown.
        if (movements == null)
        {
            FinishTutorial();
            return;
        }

        _view.ShowGridMask();

        const string errorMessage = "Skipped tutorial, ";
        try
        {
            // Only the synchronous part of the first step runs inside this try. Later steps run
            // from view callbacks, so their exceptions are not caught here.
            OnTutorialDragToSocket(movements, index);
        }
        catch (Exception e)
        {
            _view.Log(errorMessage + e);
            FinishTutorial();
        }
    }

    private void OnShowedCompletedLevel()
    {
        _finishEvents.Run(GameEventType.WON);
    }

    private void OnTutorialDragToSocketFinished(ICommandLineDraggable blockToBeMoved, ISocketView socketToGoTo, IBlockSpawnerView specificSpawner)
    {
        // Plain blocks are placed in the socket, and the spawner makes a replacement. Anything
        // else is cast to IAttachableBlockView and attached to the socket's current block, and the
        // cast throws if the object is neither.
        IBlockView blockView = blockToBeMoved as IBlockView;
        if (blockView != null)
        {
            blockView.ReplaceToSocket(socketToGoTo);
            socketToGoTo.ReorderBlockWith(blockView);
            specificSpawner.SpawnBlock();
        }
        else
        {
            IAttachableBlockView attachable = (IAttachableBlockView) blockToBeMoved;
            IBlockView existingBlock = socketToGoTo.GetAttachedBlock();
            attachable.DragByTutorial(socketToGoTo, existingBlock);
            socketToGoTo.OnAttachableAttached(attachable);
        }
    }

    private void ContinueTutorialExecution(TutorialMovement[] movements, int index)
    {
        // The tutorial finishes after the last movement. For example, with 3 movements the step at
        // index 2 ends it, and earlier steps go on to index + 1.
        if (index == movements.Length - 1)
        {
            FinishTutorial();
        }
        else
        {
            OnTutorialDragToSocket(movements, index + 1);
        }
    }

    public void FinishCameraMovement()
    {
        // FinishEvents maps CAMERA_ANIMATION to ISLANDS_ANIMATION.
        _finishEvents.Run(GameEventType.CAMERA_ANIMATION);
        IsAnimationRunning = false;
    }

    public void OnDragGesture(DragGesture gesture)
    {
        _view.RotateCamera(gesture);
    }

    public void OnEditModeEntered()
    {
        // Entering edit mode stops camera dragging, and OnMouseDown then ignores presses entirely.
        _cameraCanBeDragged = false;
        _isOnEditMode = true;
    }

    public void OnPlayModeEntered()
    {
        _isOnEditMode = false;
        // The flag is set before the level loads, so a press during the upcoming intro skips it.
        IsAnimationRunning = true;
        _loadCurrentLevel.Run(Observer.Create<Level>(OnLevelRetrieved, OnLoadCurrentLevelError));
    }

    public void OnFocusLose()
    {
        // The camera is refocused only while a drag is in progress. The gesture itself stays set
        // until OnMouseUp.
        if (_currentDragGesture != null)
        {
            _view.FocusOnLevel(() => { });
        }
    }
}
