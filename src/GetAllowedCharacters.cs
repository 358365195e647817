/*
 * Turns the loaded game state's next level index into the list of playable characters. The list
 * grows as the player progresses, with thresholds at levels 10, 20 and 33.
 */
using UniRx;

public class GetAllowedCharacters : UseCase<CharacterType[], object> {
    public const int LEVEL_UNLOCK_LISA = 10;
    public const int LEVEL_UNLOCK_BOBBY = 20;
    public const int LEVEL_UNLOCK_COOKI = 33;

	private LoadGameState loadGameState;

	public GetAllowedCharacters(LoadGameState loadGameState) {
		this.loadGameState = loadGameState;
	}

	public override IObservable<CharacterType[]> BuildUseCase (object unused = null) {
		return loadGameState.BuildUseCase().Select(gameState => {
			return AllowedCharacters(gameState.GetNextLevel());
		});
	}

	/// <summary>
	/// Levels 1–10 give CROCRO. 11–20 add LISA, 21–33 add BOBBY, and 34 and above add COOKI. An
	/// index of 0 or below fails every guard and also gets all four characters.
	/// </summary>
	public CharacterType[] AllowedCharacters(int levelIndex) {
		if (levelIndex > 0 && levelIndex <= LEVEL_UNLOCK_LISA) {
			return new CharacterType[]{CharacterType.CROCRO};
		} else if (levelIndex > 0 && levelIndex <= LEVEL_UNLOCK_BOBBY) {
			return new CharacterType[]{ CharacterType.CROCRO, CharacterType.LISA };
		} else if (levelIndex > 0 && levelIndex <= LEVEL_UNLOCK_COOKI) {
			return new CharacterType[]{ CharacterType.CROCRO, CharacterType.LISA, CharacterType.BOBBY };
		} else {
			return new CharacterType[]{CharacterType.CROCRO, CharacterType.LISA, CharacterType.BOBBY, CharacterType.COOKI};
		}
	}
}
