/*
 * Keeps one socket's model in step with the block views dropped on it, reordered into it or
 * removed from it, and highlights the socket while a command line runs. Each drop or removal
 * clears highlights, publishes a ball reset and logs an analytics event with the block type and
 * socket index. During execution it reacts only to movements whose ExecutionIndex equals its
 * socket index and publishes the socket's bouncing-ball transform. A new execution queue clears
 * its highlights.
 */
using System;
using System.Collections.Generic;
using UniRx;

public class SocketPresenter: ISocketPresenter, ISocket
{
    private Socket socket;
    /// <summary>
    /// Null while the socket is empty; SocketView and the reorder coroutine read it to find the
    /// block to move.
    /// </summary>
    public IBlockView CurrentAttachedBlock { get; private set; }
    public Socket Socket { get { return this.socket; } }

    private ISocketView view;
    private IBusConnection<CharacterMovement> subscribeExecution;
    private IBusConnection<List<CharacterMovement>> subscribeQueueExecution;
    private IBusConnection<BasicTransform> socketUnderExecutionTransform;
    private IBusConnection<object> resetBallPosition;
    private LogEvent logEvent;
   public SocketPresenter(Socket socket, IInjector injector)
   {
        this.socket = socket;
        this.logEvent = injector.LogEvent;
        this.subscribeExecution = injector.MovementUnderExecutionBus;
        this.subscribeQueueExecution = injector.MovementExecutionQueueBus;
        this.socketUnderExecutionTransform = injector.SocketUnderExecutionTransformBus;
        this.resetBallPosition = injector.ResetBallPositionBus;
    }

    public void Bind (ISocketView view) {
        this.view = view;
        this.subscribeExecution.Subscribe(OnCommandExecuted);
        // The queue's contents are ignored; any new queue clears the play and error highlights
        // left from the last run.
        this.subscribeQueueExecution.Subscribe(queue => {
            ClearHighlight();
        });
    }

    public void Unbind (ISocketView view) {
        this.view = null;
        this.subscribeExecution.Dispose();
        this.subscribeQueueExecution.Dispose();
        this.logEvent.Dispose();
        this.socketUnderExecutionTransform.Dispose();
        this.resetBallPosition.Dispose();
    }

    public void ClearHighlight()
    {
        view.HighlightOnPlay(false);
        view.HighlightOnError(false);
    }

    public void OnBlockDropped(IBlockView blockView)
    {
        // The block view being displaced is told first, before the model and the reference switch
        // to the new one.
        if(this.CurrentAttachedBlock != null)
        {
            this.CurrentAttachedBlock.OnReplacedInSocket();
        }

        // Built from the view's type and its CurrentAttachableBlock, so the model reflects the
        // view's attachable as well as its type.
        this.socket.currentBlock = new Block(blockView.BlockType, blockView.CurrentAttachableBlock);
        this.CurrentAttachedBlock = blockView;

        view.HighlightOnIdle(false);
        view.SetHighlightActivation(false);
        ClearHighlight();
        resetBallPosition.Publish(null);
        LogEvent(AnalyticsEvent.BlockAttachedEvent, blockView.BlockType ,this.socket.index);
    }

    public void OnAttachableBlockDropped(IAttachableBlockView attachableBlockView)
    {
        // An attachable dropped on an empty socket is ignored. Otherwise it goes to the held block
        // view and is set as the model block's modifier.
        if(this.CurrentAttachedBlock != null){
            this.CurrentAttachedBlock.OnAttachableReceivedFromSocket(attachableBlockView);
            this.socket.currentBlock.SetModifier(attachableBlockView.BlockType);
            view.SetHighlightActivation(false);
            ClearHighlight();
            resetBallPosition.Publish(null);
            LogEvent(AnalyticsEvent.BlockAttachedEvent, attachableBlockView.BlockType ,this.socket.index);
        }
    }

    public void OnBlockRemoved()
    {
        // Captured before the reset so the analytics event names the block that left.
        var removedBlockType = socket.currentBlock.blockType;
        this.socket.currentBlock = new Block(BlockType.EMPTY);

        this.CurrentAttachedBlock = null;

        ClearHighlight();
        resetBallPosition.Publish(null);

        LogEvent(AnalyticsEvent.BlockDetachedEvent, removedBlockType ,this.socket.index);
    }


    public void OnHoverStart(bool isDragging)
    {
        view.HighlightOnIdle(false);
        view.SetHighlightActivation(isDragging);
    }

    public void OnHoverEnd()
    {
        view.SetHighlightActivation(false);
    }

    public void OnCommandExecuted(CharacterMovement movement)
    {
        // LOST is screened out here, so it never highlights. A losing command marks an error, WIN
        // marks nothing, and any other command marks play. Both marked cases publish this socket's
        // bouncing-ball transform.
        if(movement.ExecutionIndex == this.socket.index && movement.Command != Command.LOST)
        {
            if(Block.IsLosingCondition(movement.Command))
            {
                this.view.HighlightOnError(true);
                var transform = new BasicTransform();
                transform.transform = this.view.GetBouncingBallTransform();
                this.socketUnderExecutionTransform.Publish(transform);
            }
            else if(movement.Command != Command.WIN)
            {
                this.view.HighlightOnPlay(true);
                var transform = new BasicTransform();
                transform.transform = this.view.GetBouncingBallTransform();
                this.socketUnderExecutionTransform.Publish(transform);
            }
        }
    }

    /// <summary>
    /// Unlike OnBlockDropped, the previous block is not notified, and highlights and the ball are
    /// left alone; the reorder coroutine has already moved or destroyed that block.
    /// </summary>
    public void OnBlockReorder(IBlockView blockView)
    {
        this.socket.currentBlock = new Block(blockView.BlockType, blockView.CurrentAttachableBlock);
        this.CurrentAttachedBlock = blockView;
        
        LogEvent(AnalyticsEvent.BlockReorderedEvent, blockView.BlockType ,this.socket.index);
    }

    private void LogEvent(UniRx.Tuple<string, int> whichEvent, BlockType block, int socketIndex)
    {
        this.logEvent.Run(new AnalyticsEvent.Builder(whichEvent).AddInfo(AnalyticsEvent.BlockInfo, block).AddInfo(AnalyticsEvent.SocketInfo, socketIndex).Build());
    }
}
