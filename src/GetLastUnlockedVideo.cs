/*
 * Finds the power video most recently unlocked, based on the next level in the saved game state.
 */
using UniRx;

public class GetLastUnlockedVideo : UseCase<Video, object> {
	private LoadGameState loadGameState;

	public GetLastUnlockedVideo(LoadGameState loadGameState) {
		this.loadGameState = loadGameState;
	}

	/// <summary>
	/// The argument is ignored, and each subscription loads the game state again.
	/// </summary>
	public override IObservable<Video> BuildUseCase (object unused = null) {
		return loadGameState.BuildUseCase().Select(gameState => {
			return LastUnlockedVideo(gameState.GetNextLevel());
		});
	}

	/// <summary>
	/// The tests run from top to bottom, and the first match wins. An index equal to
	/// LAST_LEVEL_INDEX gives ENDING. Otherwise an index up to LEVEL_UNLOCK_LISA gives
	/// CROCRO_POWER, up to LEVEL_UNLOCK_BOBBY gives LISA_POWER, up to LEVEL_UNLOCK_COOKI gives
	/// BOBBY_POWER, and any higher index gives COOKI_POWER.
	/// </summary>
	public Video LastUnlockedVideo(int levelIndex) {
		if (levelIndex == GameState.LAST_LEVEL_INDEX) {
			return Video.ENDING;
		} else if (levelIndex <= GetAllowedCharacters.LEVEL_UNLOCK_LISA) {
			return Video.CROCRO_POWER;
		} else if (levelIndex <= GetAllowedCharacters.LEVEL_UNLOCK_BOBBY) {
			return Video.LISA_POWER;
		} else if (levelIndex <= GetAllowedCharacters.LEVEL_UNLOCK_COOKI) {
			return Video.BOBBY_POWER;
		} else {
			return Video.COOKI_POWER;
		}
	}
}
