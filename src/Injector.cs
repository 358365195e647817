/*
 * Serves as a hand-written service locator: each property builds a use case, repository, analytics
 * provider or bus connection and gets that object's dependencies by reading other properties. Most
 * properties return a new object on every read. The plugin wrappers are cached per Injector. The
 * level, game-state and totem repositories are cached in static fields, so every Injector shares
 * them. Each bus is created once per Injector and handed out only inside new BusConnection
 * objects, so all connections from one Injector reach the same bus. Android platform checks choose
 * the Android plugin and analytics implementations.
 */
using System.Collections.Generic;
using UnityEngine;

public class Injector : MonoBehaviour, IInjector
{
    /// <summary>
    /// Read only the first time LevelRepository is built. After that the static cache is used and
    /// this field is no longer consulted.
    /// </summary>
    [SerializeField] private LevelsAssets levelAssets;

    private IPluginWrapper _pluginWrapper;
    private AndroidPluginWrapper _androidPluginWrapper;
    /// <summary>
    /// Static, so whichever Injector builds a repository first fixes it for the whole process, and
    /// other Injectors reuse it.
    /// </summary>
    private static ILevelRepository _levelRepository;
    private static IGameStateRepository _gameStateRepository;
    private static ITotemRepository _totemRepository;

    /// <summary>
    /// These buses live as long as this Injector. Consumers reach them through BusConnection
    /// wrappers that are created on every property read.
    /// </summary>
    private readonly Bus<CharacterMovement> movementUnderExecutionBus = new Bus<CharacterMovement>();
    private readonly Bus<CharacterType> switchCharacterBus = new Bus<CharacterType>();
    private readonly Bus<bool> setCharacterButtonInteractableBus = new Bus<bool>();
    private readonly Bus<BasicTransform> socketUnderExecutionTransformBus = new Bus<BasicTransform>();
    private readonly Bus<object> resetBallPositionBus = new Bus<object>();

    private readonly Bus<List<CharacterMovement>> movementExecutionQueueBus = new Bus<List<CharacterMovement>>();
    private readonly Bus<List<CharacterMovement>> startOverTheShoulderCameraMovementBus = new Bus<List<CharacterMovement>>();

	private readonly Bus<object> clearWalkingPaths = new Bus<object>();
	private readonly Bus<bool> switchPlay = new Bus<bool>();
	private readonly Bus<TerrainType> unlockObstacle = new Bus<TerrainType>();
	private readonly Bus<TerrainType> lockObstacle = new Bus<TerrainType>();

	private readonly Bus<GameEventType> _EventsBus = new Bus<GameEventType>();

	public ShowMessage ShowMessage
    {
        get { return new ShowMessage(PluginWrapper); }
    }

	/// <summary>
	/// Every read chains through new AnalyticsRepository and provider objects. Only the plugin
	/// wrapper underneath is reused.
	/// </summary>
	public LogEvent LogEvent { get { return new LogEvent( AnalyticsRepository ); } }

	public IAnalyticsProvider AnalyticsRepository
	{
		// Combines the plugin wrapper, Unity Analytics and the platform provider into one
		// IAnalyticsProvider.
		get { return new AnalyticsRepository( PluginWrapper, UnityAnalyticsProvider, PlatformAnalyticsProvider ); }
	}

	public IAnalyticsProvider PlatformAnalyticsProvider
	{
		get
		{
			// On Android, the cached AndroidPluginWrapper itself serves as the analytics provider.
			// Elsewhere a DoNothingAnalyticsProvider is returned.
			if ( Application.platform == RuntimePlatform.Android )
			{
				return AndroidPluginWrapper;
			}
			return DoNothingAnalyticsProvider;
		}
	}

	public IAnalyticsProvider DoNothingAnalyticsProvider { get { return new DoNothingAnalyticsProvider(); } }

	public IAnalyticsProvider UnityAnalyticsProvider { get { return new UnityAnalyticsProvider(); } }

	public IPluginWrapper PluginWrapper
    {
        get
        {
            // Chosen once per Injector. On Android it takes the same AndroidPluginWrapper instance
            // that PlatformAnalyticsProvider returns, so both share one wrapper.
            if (_pluginWrapper == null)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    _pluginWrapper = AndroidPluginWrapper;
                }
                else
                {
                    _pluginWrapper = new BasePluginWrapper();
                }
            }

            return _pluginWrapper;
        }
    }

    public AndroidPluginWrapper AndroidPluginWrapper
	{
	    // Creates the wrapper on first read and returns that same instance afterwards.
	    get { return _androidPluginWrapper = _androidPluginWrapper ?? new AndroidPluginWrapper(); }
	}

	public IRandomGenerator RandomGenerator { get { return new RandomGenerator(); } }
    public LoadCurrentLevel LoadCurrentLevel { get { return new LoadCurrentLevel(LevelRepository); } }
	public GetLastPlayedLevel GetLastPlayedLevel { get { return new GetLastPlayedLevel(LevelRepository); } }
    public SetCurrentLevel SetCurrentLevel { get { return new SetCurrentLevel(LevelRepository); } }
    public ILevelRepository LevelRepository
    {
        get
        {
            if (_levelRepository == null)
            {
                var levels = levelAssets.GetLevels();
				// Pairs a file source, which holds the asset levels and a StringToLevel converter,
				// with a memory source. Both are built once per process.
				_levelRepository = new LevelRepository(new LevelFileDataSource(levels, new StringToLevel()), new LevelMemoryDataSource());
            }
            return _levelRepository;
        }
    }
	/// <summary>
	/// Not cached: each read creates a new data source over a new PlayerPrefsWrapper.
	/// </summary>
	public IBuiltLevelDataSource BuiltLevelDataSource { get { return new BuiltLevelDataSource(new PlayerPrefsWrapper());} }
    public IBuiltLevelRepository BuiltLevelRepository { get { return new BuiltLevelRepository( BuiltLevelDataSource ); } }
    /// <summary>
    /// Combines the shared static level and game-state repositories with a newly built built-level
    /// repository.
    /// </summary>
    public SaveBuiltLevel SaveBuiltLevel { get { return new SaveBuiltLevel(LevelRepository, BuiltLevelRepository, GameStateRepository); } }
    public LoadBuiltLevel LoadBuiltLevel { get { return new LoadBuiltLevel( BuiltLevelRepository, GameStateRepository ); } }

	/// <summary>
	/// Every read returns a new connection, but all connections share the bus held in the field.
	/// </summary>
	public IBusConnection<CharacterMovement> MovementUnderExecutionBus { get { return new BusConnection<CharacterMovement>(movementUnderExecutionBus); } }
	public IBusConnection<CharacterType> SwitchCharacterBus { get { return new BusConnection<CharacterType>(switchCharacterBus); } }
	public IBusConnection<bool> SetCharacterButtonInteractableBus { get { return new BusConnection<bool>(setCharacterButtonInteractableBus); } }
	public IBusConnection<BasicTransform> SocketUnderExecutionTransformBus { get { return new BusConnection<BasicTransform>(socketUnderExecutionTransformBus); } }
	public IBusConnection<object> ResetBallPositionBus { get { return new BusConnection<object>(resetBallPositionBus); } }

	public IBusConnection<List<CharacterMovement>> MovementExecutionQueueBus { get { return new BusConnection<List<CharacterMovement>>(movementExecutionQueueBus); } }
	public IBusConnection<List<CharacterMovement>> StartOverTheShoulderCameraMovementBus { get { return new BusConnection<List<CharacterMovement>>(startOverTheShoulderCameraMovementBus); } }

    public ExecuteCommandLine ExecuteCommandLine
	{
		// Gets the camera bus, current-level loader, walking-path clearing bus and grid-data
		// loader, each built fresh by reading the matching property.
		get { return new ExecuteCommandLine(StartOverTheShoulderCameraMovementBus, LoadCurrentLevel, ClearWalkingPathBus, LoadGridData ); }
	}

	public IGameStateRepository GameStateRepository
	{
		get
		{
		    if ( _gameStateRepository == null )
		    {
				// Pairs an in-memory source with a database source backed by PlayerPrefs and the
				// plugin wrapper. The static cache keeps the plugin wrapper of whichever Injector
				// built it first.
				_gameStateRepository = new GameStateRepository( new GameStateMemoryDataSource(), new GameStateDatabaseDataSource( new PlayerPrefsWrapper(), PluginWrapper ) );
			}
			return _gameStateRepository;
		}
		// Replaces the shared repository for every Injector. Assigning null makes the next read
		// build a new one.
		set { _gameStateRepository = value; }
	}

	public LoadLevel LoadLevel { get { return new LoadLevel( LevelRepository, BuiltLevelRepository, GameStateRepository );} }
	public LoadGameState LoadGameState { get { return new LoadGameState(GameStateRepository, TotemRepository, BuiltLevelRepository ); } }
	public SaveGameState SaveGameState { get { return new SaveGameState(GameStateRepository, TotemRepository); } }
	/// <summary>
	/// GetBuilderState and SetBuilderState both work through LoadGameState, which reads the shared
	/// game-state, totem and built-level repositories.
	/// </summary>
	public GetBuilderState GetBuilderState { get { return new GetBuilderState(LoadGameState); } }
	public SetBuilderState SetBuilderState { get { return new SetBuilderState(LoadGameState); } }
    public SetCurrentCharacter SetCurrentCharacter { get { return new SetCurrentCharacter(LoadGameState, SaveGameState); } }

	/// <summary>
	/// Combines loading state, setting builder state and saving state. Each is a separate new
	/// object over the same static repositories.
	/// </summary>
	public SetTotemFinished SetTotemFinished { get { return new SetTotemFinished(LoadGameState, SetBuilderState, SaveGameState); } }

	public SwitchPlayButtonState PlayButtonSwitch{ get { return new SwitchPlayButtonState( SwitchPlayBus ); } }

	public ITotemRepository TotemRepository
	{
		get
		{
			if ( _totemRepository == null )
			{
				// Totems are persisted through a PlayerPrefs-backed database source and cached
				// statically like the other repositories.
				_totemRepository = new TotemRepository(new TotemDatabaseDataSource(new PlayerPrefsWrapper()));
			}
			return _totemRepository;
		}
		// Swaps the static totem repository for all Injectors.
		set { _totemRepository = value;}
	}
	/// <summary>
	/// The property name differs from its type: it returns a StartTutorial built on the
	/// current-level loader and the events bus.
	/// </summary>
	public StartTutorial StartDragBlockTutorial { get { return new StartTutorial( LoadCurrentLevel, EventsBus ); } }
	public SetEditModeAvailable SetEditModeAvailable { get { return new SetEditModeAvailable( EventsBus ); } }

	public IBusConnection<object> ClearWalkingPathBus { get { return new BusConnection<object>( clearWalkingPaths ); } }
	public IBusConnection<bool> SwitchPlayBus { get { return new BusConnection<bool>( switchPlay ); } }
	public IBusConnection<TerrainType> UnlockObstacleBus { get { return new BusConnection<TerrainType>( unlockObstacle ); } }
	public IBusConnection<TerrainType> LockObstacleBus { get { return new BusConnection<TerrainType>( lockObstacle ); } }
	public StartGame StartGame { get { return new StartGame( EventsBus ); } }
	public DisplayIslands DisplayIslands { get { return new DisplayIslands( EventsBus ); } }
	public DisplayWalkingPath DisplayWalkingPath { get { return new DisplayWalkingPath( MovementUnderExecutionBus, MovementExecutionQueueBus ); } }
	/// <summary>
	/// Despite its name, this property returns a GetCurrentLevelAndCharacter built from the
	/// current-level and character loaders.
	/// </summary>
	public GetCurrentLevelAndCharacter LoadGridData { get { return new GetCurrentLevelAndCharacter( LoadCurrentLevel, LoadCharacter ); } }	

	public LoadCharacter LoadCharacter { get { return new LoadCharacter(LoadGameState); } }
	public GetAllowedCharacters GetAllowedCharacters { get { return new GetAllowedCharacters(LoadGameState); } }
	public GetLastUnlockedVideo GetLastUnlockedVideo { get { return new GetLastUnlockedVideo(LoadGameState); } }

	public ShowVictory ShowVictory { get { return new ShowVictory( EventsBus ); } }

	/// <summary>
	/// One events bus carries GameEventType values for many use cases, including StartGame,
	/// ShowVictory, FinishEvents and the tutorial.
	/// </summary>
	public IBusConnection<GameEventType> EventsBus { get { return new BusConnection<GameEventType>( _EventsBus ); } }

	public FinishEvents FinishEvents { get { return new FinishEvents( EventsBus ); } }
	public ShowCommandLine ShowCommandLine { get { return new ShowCommandLine( EventsBus ); } }

	public CharacterFirstMove CharacterFirstMove { get { return new CharacterFirstMove( EventsBus ); } }
	public ShowCharacterButton ShowCharacterButton { get { return new ShowCharacterButton( EventsBus ); } }
	public CompleteCurrentLevelWhenWon CompleteCurrentLevelWhenWon
	{
		// Combines the current-level loader, victory display and totem completion, each with its
		// own dependencies built on this read.
		get { return new CompleteCurrentLevelWhenWon(LoadCurrentLevel, ShowVictory, SetTotemFinished); }
	}

	public LoadArchipelagoInfo LoadArchipelagoInfo
	{
		get { return new LoadArchipelagoInfo(LoadGameState, GetBuilderState); }
	}

	public PrepareSceneForTotem PrepareSceneForTotem
	{
		// Combines level loading with setting the current level, both over the shared static level
		// repository.
		get { return new PrepareSceneForTotem( LoadLevel, SetCurrentLevel );}
	}
    public GetSceneNameForCurrentLevel GetSceneNameForCurrentLevel
    {
        get { return new GetSceneNameForCurrentLevel( LoadCurrentLevel ); }
    }
}
