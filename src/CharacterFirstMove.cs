/*
 * Each time the events bus publishes FIRST_CHAR_MOVE, emits a fixed opening movement: one WALK
 * step to the right on the level's character line.
 */
using UniRx;

public class CharacterFirstMove : UseCase<CharacterMovement, Level> {
	private IBusConnection<GameEventType> eventsBus;
			
	public CharacterFirstMove (IBusConnection<GameEventType> eventsBus) {
		this.eventsBus = eventsBus;
	}
			
	public override IObservable<CharacterMovement> BuildUseCase(Level level) {
		return eventsBus.GetObservable().Where(state => state == GameEventType.FIRST_CHAR_MOVE)
		.Select (_ => GetCharacterMovement(level));
	}

	public CharacterMovement GetCharacterMovement(Level level) {
		var line = level.characterLine;
		var initColumn = -1;
		var initialPosition = new Position(line, initColumn);
		// ++initColumn makes the end column 0. For example, characterLine 2 gives a move from
		// [2,-1] to [2,0].
		var endPosition = new Position(line, ++initColumn);
		return new CharacterMovement(Command.WALK, Direction.RIGHT, 0, initialPosition, endPosition, TerrainType.PATH);
	}
}
