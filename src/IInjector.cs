/// <summary>
/// Single access point through which features reach shared services. It hands out typed bus
/// connections for cross-feature messages, the plugin wrapper and the data repositories, and one
/// instance for each gameplay operation type.
/// </summary>
public interface IInjector
{
    /// <summary>
    /// Each bus is typed by its payload. The object-typed buses, ResetBallPositionBus and
    /// ClearWalkingPathBus, work as plain signals, because Publish can be called with no argument
    /// and then sends null.
    /// </summary>
    IBusConnection<CharacterMovement> MovementUnderExecutionBus { get; }
    IBusConnection<bool> SetCharacterButtonInteractableBus { get; }
    IBusConnection<object> ResetBallPositionBus { get; }
    IBusConnection<CharacterType> SwitchCharacterBus { get; }
    IBusConnection<BasicTransform> SocketUnderExecutionTransformBus { get; }
    IBusConnection<System.Collections.Generic.List<CharacterMovement>> MovementExecutionQueueBus { get; }
    IBusConnection<System.Collections.Generic.List<CharacterMovement>> StartOverTheShoulderCameraMovementBus { get; }
    IBusConnection<bool> SwitchPlayBus { get; }
    IBusConnection<GameEventType> EventsBus { get; }
    IBusConnection<object> ClearWalkingPathBus { get; }
    /// <summary>
    /// Unlock and lock messages are both typed by TerrainType, so they can carry its LOCK, BUTTON
    /// or obstacle values.
    /// </summary>
    IBusConnection<TerrainType> UnlockObstacleBus { get; }
    IBusConnection<TerrainType> LockObstacleBus { get; }

    IPluginWrapper PluginWrapper { get; }
    IBuiltLevelRepository BuiltLevelRepository { get; }
    ILevelRepository LevelRepository { get; }
    IGameStateRepository GameStateRepository { get; }
    ITotemRepository TotemRepository { get; }

    ShowMessage ShowMessage { get; }
    LogEvent LogEvent { get; }
    SaveBuiltLevel SaveBuiltLevel { get; }
    LoadBuiltLevel LoadBuiltLevel { get; }
    GetBuilderState GetBuilderState { get; }
    SetBuilderState SetBuilderState { get; }
    SetCurrentLevel SetCurrentLevel { get; }
    LoadCurrentLevel LoadCurrentLevel { get; }
    GetLastPlayedLevel GetLastPlayedLevel { get; }
    /// <summary>
    /// Several property names differ from their types: PlayButtonSwitch is SwitchPlayButtonState,
    /// StartDragBlockTutorial is StartTutorial and LoadGridData is GetCurrentLevelAndCharacter, so
    /// search by type when tracing where one is used.
    /// </summary>
    SwitchPlayButtonState PlayButtonSwitch { get; }
    ExecuteCommandLine ExecuteCommandLine { get; }
    LoadLevel LoadLevel { get; }
    LoadGameState LoadGameState { get; }
    SaveGameState SaveGameState { get; }
    SetCurrentCharacter SetCurrentCharacter { get; }
    SetTotemFinished SetTotemFinished { get; }
    StartTutorial StartDragBlockTutorial { get; }
    SetEditModeAvailable SetEditModeAvailable { get; }
    StartGame StartGame { get; }
    DisplayIslands DisplayIslands { get; }
    DisplayWalkingPath DisplayWalkingPath { get; }
    GetCurrentLevelAndCharacter LoadGridData { get; }
    LoadCharacter LoadCharacter { get; }
    GetAllowedCharacters GetAllowedCharacters { get; }
    GetLastUnlockedVideo GetLastUnlockedVideo { get; }
    ShowVictory ShowVictory { get; }
    FinishEvents FinishEvents { get; }
    ShowCommandLine ShowCommandLine { get; }
    CharacterFirstMove CharacterFirstMove { get; }
    ShowCharacterButton ShowCharacterButton { get; }
    CompleteCurrentLevelWhenWon CompleteCurrentLevelWhenWon { get; }
    LoadArchipelagoInfo LoadArchipelagoInfo { get; }
    PrepareSceneForTotem PrepareSceneForTotem { get; }
    GetSceneNameForCurrentLevel GetSceneNameForCurrentLevel { get; }
}
