/*
 * Drives the game character's view from movement queues. Bind subscribes to the execution-queue
 * bus, the character-switch bus and the victory use case. Bind also loads the level and starts the
 * scripted first move. Each received queue runs one entry at a time. The movement is published on
 * the under-execution bus, then the view animates it, and the view's completion callback starts
 * the next entry. A losing entry stops the chain, sends the character back to the queue's starting
 * cell and publishes RESTART and END. Unbind disposes every bus and use case the presenter holds.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UniRx;

public class GameCharacterPresenter : IGameCharacterPresenter, IPresenter<IGameCharacterView> {

	private IBusConnection<List<CharacterMovement>> _blocksExecutionBus;
	private IBusConnection<CharacterMovement> _characterMovementBus;
	private CharacterFirstMove _characterFirstMove;
	private LoadCurrentLevel _loadCurrentLevel;
	/// <summary>
	/// The InitialPosition of the first entry in the latest non-empty queue. After any loss, the
	/// character returns to this cell.
	/// </summary>
	private Position _startingPosition;
	private FinishEvents _finishEvents;
	private ShowVictory _showVictory;
	private Level _currentLevel;
	private IBusConnection <TerrainType> _unlockObstacleBus;

	protected IGameCharacterView View;
	protected CharacterType Character;
	protected IBusConnection<CharacterType> SwitchCharacterBus;

	public GameCharacterPresenter(IInjector injector, CharacterType character) {
		_blocksExecutionBus = injector.MovementExecutionQueueBus;
		_loadCurrentLevel = injector.LoadCurrentLevel;
		_characterMovementBus = injector.MovementUnderExecutionBus;
		_finishEvents = injector.FinishEvents;
		_characterFirstMove = injector.CharacterFirstMove;
		SwitchCharacterBus = injector.SwitchCharacterBus;
		_unlockObstacleBus = injector.UnlockObstacleBus;
		_showVictory = injector.ShowVictory;

		this.Character = character;
	}

	/// <summary>
	/// The level observer is registered before the first-move use case runs, because that run takes
	/// _currentLevel. The view shows the current character first and then follows the switch bus. A
	/// victory shows the celebration with an empty callback.
	/// </summary>
	public virtual void Bind(IGameCharacterView view) {
		View = view;
		_blocksExecutionBus.Subscribe(Observer.Create<List<CharacterMovement>>(OnCommandQueueReceived));

		_loadCurrentLevel.Run(Observer.Create<Level>(level => {
			_currentLevel = level;
		}), null);

		_characterFirstMove.Run (Observer.Create<CharacterMovement>(FirstMovement), _currentLevel);

		view.SetCharacter(Character);
		SwitchCharacterBus.Subscribe(Observer.Create<CharacterType>(view.SetCharacter));

		_showVictory.Run(Observer.Create<int>(_ => {
			view.DisplayCelebration(() => {});
		}), null);
	}

	public void Unbind(IGameCharacterView view) {
		View = null;
		SwitchCharacterBus.Dispose ();
		_blocksExecutionBus.Dispose ();
		_characterMovementBus.Dispose ();
		_finishEvents.Dispose ();
		_characterFirstMove.Dispose();
		_loadCurrentLevel.Dispose ();
		_unlockObstacleBus.Dispose ();
		_showVictory.Dispose ();
	}
		
	/// <summary>
	/// The first-move idle stops even when the queue is empty. An empty queue runs nothing and
	/// keeps the previous _startingPosition.
	/// </summary>
	public void OnCommandQueueReceived(List<CharacterMovement> commandQueue) {
		View.StopFirstMoveIdle ();
		if (commandQueue.Count > 0) {
			_startingPosition = commandQueue [0].InitialPosition;
			ExecuteCommandInPosition (0, commandQueue);
		}
	}

	/// <summary>
	/// Works through the queue by continuation rather than by a loop. WALK, JUMP, SHORTCUT,
	/// UNLOCK_OBSTACLE, CROCRO_FIX_BRIDGE and SLIDE pass a callback that runs the next index. Every
	/// other case stops the chain, so entries after a losing command or a WIN are ignored. For
	/// example, [WALK, JUMP, WIN] publishes WALK and waits for the walk, then does the same for
	/// JUMP, then shows WIN. Commands without a case here, such as END or RESTART, are only
	/// published.
	/// </summary>
	private void ExecuteCommandInPosition (int currentIndex, List<CharacterMovement> commandQueue) {
		if (commandQueue.Count > currentIndex) {
			CharacterMovement movement = commandQueue [currentIndex];
			PublishCommandInExecution(movement);
			
			switch (movement.Command) {
			
			case Command.WIN:
				WinCurrentRun(movement);
				break;
			
			case Command.STUCK:
				LoseCurrentRunStuck(movement.EndDirection);
				break;
			
			case Command.LOST:
			case Command.USELESS_ABILITY:
				LoseCurrentRunLost();
				break;
			
			case Command.WRONG_CHARACTER:
				LoseCurrentRunShowSign(movement.CharacterType);
				break;
			
			case Command.SINK:
				LoseCurrentRunSink(movement.EndDirection);
				break;
			
			case Command.WALK:
				ExecuteMoveCommand(movement.EndDirection, movement.EndPosition, () => 
					ExecuteCommandInPosition(++currentIndex, commandQueue));
				break;

			case Command.JUMP:
				ExecuteJumpCommand(movement.EndDirection, movement.EndPosition, () => 
					ExecuteCommandInPosition(++currentIndex, commandQueue));
				break;

			case Command.SHORTCUT:
				ExecuteShortcutCommand(movement.EndDirection, movement.EndPosition, () =>
					ExecuteCommandInPosition(++currentIndex, commandQueue));
				break;

			case Command.BURY:
				LoseCurrentRunBury(movement);
				break;

			case Command.UNLOCK_OBSTACLE:
				// The obstacle is published before the unlock animation plays, and the chain
				// resumes once that animation ends.
				_unlockObstacleBus.Publish(movement.Obstacle);
				View.DisplayUnlock(() =>
					ExecuteCommandInPosition(++currentIndex, commandQueue));
				break;

			case Command.CROCRO_FIX_BRIDGE:	
				_unlockObstacleBus.Publish(movement.Obstacle);
				ExecuteFixBridgeCommand(movement.EndDirection, movement.EndPosition, () =>
					ExecuteCommandInPosition(++currentIndex, commandQueue));
				break;

            case Command.SLIDE: 
                // The moving board follows the character to the end cell. It returns to its origin
                // before the next entry runs.
                View.TriggerMovingBoardFollow(movement.EndPosition.line, movement.EndPosition.column);
                View.SlideToGridCell(movement.EndPosition.line, movement.EndPosition.column, () => {
                    View.ReturnMovingBoardToOrigin();
                    ExecuteCommandInPosition(++currentIndex, commandQueue);
                });
                break;
			}
		}
	}

	private void PublishCommandInExecution(CharacterMovement movement) {
		_characterMovementBus.Publish(movement);
	}

	private void ExecuteMoveCommand(Direction direction, Position position, Action movementCallback) {
		View.StartWalking ();
		View.RotateTowards (direction);
		View.PerformWalking (position.line, position.column, movementCallback);
	}

	private void ExecuteFixBridgeCommand(Direction direction, Position position, Action movementCallback) {
		View.RotateTowards (direction);
		View.FixBridge (position.line, position.column, movementCallback);
	}

	/// <summary>
	/// The idle animation starts right away, while the walk is still running. A received queue
	/// stops it. When the walk ends, FIRST_CHAR_MOVE is reported as finished.
	/// </summary>
	public void FirstMovement (CharacterMovement characterMovement){
		View.PerformWalking(characterMovement.EndPosition, () => {
			_finishEvents.Run(GameEventType.FIRST_CHAR_MOVE);
		});
		View.StartFirstMoveIdle();
	}

	private void ExecuteJumpCommand(Direction direction, Position position, Action movementCallback) {
		View.RotateTowards (direction);
		View.StartJumping ();
		View.JumpToGridCell (position.line, position.column, movementCallback);
	}

	/// <summary>
	/// The shortcut starts before the rotation, which is the reverse of the walk and jump order.
	/// </summary>
	private void ExecuteShortcutCommand(Direction direction, Position position, Action movementCallback) {
		View.ShortcutTo (position.line, position.column, movementCallback);
		View.RotateTowards (direction);
	}

	/// <summary>
	/// The WIN movement is published twice: once when the step starts and again when the win
	/// animation ends.
	/// </summary>
	private void WinCurrentRun(CharacterMovement movement) {
		View.StopWalking ();
		View.DisplayWin (() => OnWinAnimationEnded(movement));
	}

	public void OnWinAnimationEnded(CharacterMovement movement) {
		PublishCommandInExecution (movement);
	}

	private void LoseCurrentRunSink(Direction direction) {
		View.StopWalking ();
		View.RotateTowards (direction);
		View.DisplaySink (OnLoseAnimationEnded);
	}

	private void LoseCurrentRunStuck(Direction direction) {
		View.RotateTowards (direction);
		View.StopWalking ();
		View.DisplayStuck (OnLoseAnimationEnded);
	}

	/// <summary>
	/// First moves from the initial to the end cell, walking or jumping depending on distance, and
	/// then plays the bury animation.
	/// </summary>
	private void LoseCurrentRunBury (CharacterMovement characterMovement) {	
		View.RotateTowards (characterMovement.EndDirection);	
		ExecuteMovement (characterMovement.InitialPosition, characterMovement.EndPosition, () => {
			View.DisplayBury (OnLoseAnimationEnded);	
		});	
	}

	private void LoseCurrentRunLost() {
		View.StopWalking ();
		View.DisplayLost (OnLoseAnimationEnded);
	}

	/// <summary>
	/// Turns to face right and shows the sign for the given, possibly null, character type.
	/// </summary>
	private void LoseCurrentRunShowSign(CharacterType? characterType) {
		View.RotateTowards (Direction.RIGHT);
		View.StopWalking ();
		View.ShowSign (characterType, OnLoseAnimationEnded);
	}

	/// <summary>
	/// Every losing path ends here. RESTART is published at once, while END is published only after
	/// the character reaches the starting cell, so RESTART comes before END.
	/// </summary>
	public void OnLoseAnimationEnded() {
		View.RotateTowards (Direction.RIGHT);
		//Teleporting to position and then showing spawning
		View.MoveToGridCell (_startingPosition.line, _startingPosition.column, () => {
			PublishCommandInExecution (CharacterMovement.EmptyCharacterMovement(Command.END));
		});
		//Reloads blocks
		PublishCommandInExecution (CharacterMovement.EmptyCharacterMovement(Command.RESTART));
	}

	private void ExecuteMovement(Position initialPosition, Position endPosition, Action movementCallback) {
		Command movementType = VerifyMovementType (initialPosition, endPosition);
		if (movementType == Command.WALK) {
			View.PerformWalking(endPosition.line, endPosition.column, movementCallback);
		} else {
			View.StartJumping ();
			View.JumpToGridCell(endPosition.line, endPosition.column, movementCallback);
		}
	}

	/// <summary>
	/// Only one axis is measured: columns when they differ, otherwise lines. For example,
	/// [2,3]→[2,5] has size 2 and gives JUMP, [2,3]→[3,3] has size 1 and gives WALK, and an
	/// unchanged position has size 0 and gives WALK.
	/// </summary>
	private Command VerifyMovementType (Position initialPosition, Position endPosition) {
		bool movementDoneInColumns = initialPosition.column != endPosition.column;
		int initial = movementDoneInColumns ? initialPosition.column : initialPosition.line;
		int end = movementDoneInColumns ? endPosition.column : endPosition.line;
		int movementSize = Mathf.Abs(end - initial);
		return movementSize > 1 ? Command.JUMP : Command.WALK;
	}
}
