/*
 * Drives the command line for a level: it builds one socket view per socket, locks and unlocks the
 * play button and the input area, sends the socketed blocks off for execution when play is
 * pressed, and animates inserting a block by shifting the blocks after it. Use cases and buses
 * come from the IInjector. The view calls in through Bind, OnPlayClicked and ReorderCommandLine,
 * and bus and use-case callbacks drive the rest. The view's UnlockPlayButton does nothing while
 * forceLock is true, so forceLock starts true and only the start-game callback or an END movement
 * clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class CommandLinePresenter: ICommandLinePresenter
{
    private ICommandLineView commandLineView;
    private ISocketView[] socketViews;
    private IBusConnection<CharacterMovement> characterMovementBus;
    private IBusConnection<bool> setButtonInteractableBus;
    private IBusConnection<object> resetBallPosition;
    private IBusConnection<bool> switchPlay;
    private LoadCurrentLevel loadCurrentLevel;
    private ExecuteCommandLine publishQueue;
    private StartGame startGame;
    private CommandLine commandLine;
    private LogEvent logEvent;
    private ShowCommandLine showCommandLine;
    private FinishEvents finishEvents;
    private IInjector injector;
    public bool forceLock { get; private set;}

    public CommandLinePresenter(IInjector injector)
    {
        this.injector = injector;
        this.InstantiateBuilderUseCases();
        this.logEvent = injector.LogEvent;
        this.publishQueue = injector.ExecuteCommandLine;
        this.startGame = injector.StartGame;
        this.finishEvents= injector.FinishEvents;
        this.setButtonInteractableBus = injector.SetCharacterButtonInteractableBus;
        this.resetBallPosition = injector.ResetBallPositionBus;
        this.forceLock = true;
    }

    public void Bind(ICommandLineView view)
    {
        // Fetched again, so the subscriptions below use whatever the injector returns now, even
        // after UnbindForBuilder has disposed the earlier ones.
        this.InstantiateBuilderUseCases();
        this.characterMovementBus.Subscribe(OnCommandExecuted);
        this.commandLineView = view;
        this.switchPlay.Subscribe(SwitchPlay);
        this.loadCurrentLevel.Run(OnLevelRetrieved);
        this.showCommandLine.Run((unused) =>
        {
            this.commandLineView.ShowCommandLineCompletely();
            setButtonInteractableBus.Publish(true);
        });
    }

    public void SwitchPlay(bool enabled){
        if(enabled){
            commandLineView.UnlockPlayButton();
        }else{
            commandLineView.LockPlayButton();
        }
    }

    public void InstantiateBuilderUseCases(){
        this.characterMovementBus = injector.MovementUnderExecutionBus;
        this.switchPlay = injector.SwitchPlayBus;
        this.loadCurrentLevel = injector.LoadCurrentLevel;
        this.showCommandLine = injector.ShowCommandLine;
    }

    /// <summary>
    /// Unlike Unbind, this leaves the start, log, finish and execute use cases undisposed.
    /// </summary>
    public void UnbindForBuilder(){
        this.characterMovementBus.Dispose();
        this.switchPlay.Dispose();
        this.loadCurrentLevel.Dispose();
        this.showCommandLine.Dispose();
        this.setButtonInteractableBus.Dispose();
        this.resetBallPosition.Dispose();
    }

    public void RequestClear(){
        this.commandLineView.ClearAll();
        this.resetBallPosition.Publish(null);
    }

    public void OnLevelRetrieved(Level level)
    {    
        // Slot i of commandLine.sockets and socketViews[i] describe the same socket.
        // SocketPresenter compares socket.index = i with each movement's ExecutionIndex.
        commandLine = new CommandLine(level.socketsCount);
        socketViews = new ISocketView[commandLine.length];
        for (int i = 0; i < commandLine.length; i++)
        {
            Socket socket = new Socket();
            socket.index = i;
            
            socketViews[i] = level.AllowAttachableBlocks() ? 
                commandLineView.InstantiateAttachableSocket(socket) : 
                commandLineView.InstantiateSimpleSocket(socket);

            commandLine.sockets[i] = socket;
        }

        // Play and editing stay locked until the start-game use case calls back. forceLock is
        // cleared there before the unlock, so the unlock takes effect.
        commandLineView.LockPlayButton();
        commandLineView.LockCommandLine();
        if(level.AllowAttachableBlocks()){
            commandLineView.DisplayFullBlockSpawner();
        }else{
            commandLineView.DisplaySimpleBlockSpawner();
        }
        this.startGame.Run((unused) =>
        {
            forceLock = false;
            commandLineView.UnlockPlayButton();
            commandLineView.UnlockCommandLine();
        });
    }

    public void Unbind(ICommandLineView view)
    {
        publishQueue.Dispose();
        characterMovementBus.Dispose();
        startGame.Dispose();
        logEvent.Dispose();
        showCommandLine.Dispose();
        finishEvents.Dispose();
        this.resetBallPosition.Dispose();
        this.commandLineView = null;
        switchPlay.Dispose();
    }

    /// <summary>
    /// On a losing command the line is reopened for editing while forceLock keeps play disabled. On
    /// END the lock is lifted and play and the character buttons come back. Other commands change
    /// nothing.
    /// </summary>
    public void OnCommandExecuted(CharacterMovement movement)
    {
        if(Block.IsLosingCondition(movement.Command))
        {
            forceLock = true;
            commandLineView.UnlockCommandLine();
            commandLineView.ShowCommandLine();
        }
        else if(movement.Command == Command.END)
        {
            forceLock = false;
            commandLineView.UnlockPlayButton();
            setButtonInteractableBus.Publish(true);
        }
    }

    public void CommandLineDisplayedCompleted()
    {
        finishEvents.Run(GameEventType.COMMAND_LINE_APPEARING);
    }

    public void OnPlayClicked()
    {
        logEvent.Run(new AnalyticsEvent (AnalyticsEvent.ExecutedCommandLineEvent));
        commandLineView.LockCommandLine();
        commandLineView.LockPlayButton();
        setButtonInteractableBus.Publish(false);
        commandLineView.HideCommandLine();
        // Blocks are copied slot by slot, so EMPTY blocks keep their places; sockets [A, EMPTY, B]
        // give a three-item list with EMPTY in the middle.
        Block[] blocks = new Block[commandLine.length];
        for (int i = 0; i < commandLine.length; i++)
        {
            blocks[i] = commandLine.sockets[i].currentBlock;
        }
        publishQueue.Run(unused =>{ },new List<Block>(blocks));
    }

    /// <summary>
    /// Shifts blocks one socket to the right, from dropPosition up to the first empty socket, then
    /// places blockView at dropPosition. It walks from the last socket down, so each target socket
    /// is already vacated when a block moves into it. If no socket is empty, the last block is
    /// flashed and destroyed. Example: dropPosition 1 over [A, B, C, EMPTY, D] moves C to 3, then B
    /// to 2, puts the new block in 1 and leaves D alone.
    /// </summary>
    public IEnumerator ReorderCommandLine(int dropPosition, IBlockView blockView)
    {
        commandLineView.LockCommandLine();
        commandLineView.LockPlayButton();

        bool[] shouldMove = CreateBlocksToMoveArray(dropPosition);
        for (int i = commandLine.length - 1; i >= dropPosition; i--)
        {
            IBlockView blockToMove = socketViews[i].GetAttachedBlock();

            if (shouldMove[i] && blockToMove != null)
            {
                if(i == commandLine.length - 1)
                {
                    blockToMove.DisplayReplaceFlashAndDestroy();
                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    blockToMove.ReplaceToSocket(socketViews[i + 1]);
                    socketViews[i + 1].ReorderBlockWith(blockToMove);
                    // Clears the old slot's model; at dropPosition the new block overwrites it
                    // just below.
                    socketViews[i].NotifyBlockRemoval();
                    yield return new WaitForSeconds(0.1f);
                }
            }

            if (i == dropPosition)
            {
                socketViews[i].ReorderBlockWith(blockView);
                blockView.ReplaceToSocket(socketViews[i]);
            }
        }

        yield return new WaitForSeconds(0.3f);
        commandLineView.UnlockCommandLine();
        commandLineView.UnlockPlayButton();
    }

    /// <summary>
    /// Retorna um array de booleanos que indica quais blocos devem se mover.
    /// Os blocos se movem a partir da posicao de referencia ate o primeiro socket vazio.
    /// </summary>
    /// <param name="dropPosition">posição de referencia para iniciar a movimentacao</param>
    private bool[] CreateBlocksToMoveArray(int dropPosition)
    {
        // Example: dropPosition 0 over [A, EMPTY, B] gives [true, false, false]. Entries before
        // dropPosition or after the first empty socket stay false. With no empty socket, every
        // entry from dropPosition on is true. Every socket's currentBlock must be set, which
        // SocketView.Start does with an EMPTY block.
        bool[] shouldMove = new bool[this.commandLine.length];
        for (int i = dropPosition; i < commandLine.length; i++)
        {
            if (commandLine.sockets[i].currentBlock.blockType == BlockType.EMPTY)
            {
                shouldMove[i] = false;
                break;
            }
            shouldMove[i] = true;
        }

        return shouldMove;
    }

    public ISocketView GetSocketAt(int index)
    {
        return socketViews[index];
    }
}
