/*
 * A plain grid model of a character: a Position and a facing Direction, which starts as RIGHT. The
 * Look methods change only the facing. Walk and Jump step one or two cells in the facing
 * direction. MoveTo places the character on any cell without changing its facing.
 */
using UnityEngine;

public class Character {

	public Character (Position initialPosition) {
		CurrentDirection = Direction.RIGHT;
		CurrentPosition = initialPosition;
	}

	public Direction CurrentDirection { get; private set; }
	public int CurrentLine { get { return CurrentPosition.line; } }
	public int CurrentColumn { get { return CurrentPosition.column; } }
	public Position	CurrentPosition { get; private set; }

	public void LookDown() {
		CurrentDirection = Direction.DOWN;
	}

	public void LookUp() {
		CurrentDirection = Direction.UP;
	}

	public void LookLeft() {
		CurrentDirection = Direction.LEFT;
	}

	public void LookRight() {
		CurrentDirection = Direction.RIGHT;
	}

	public void Walk() {
		MoveForward (1);
	}

	public void Jump() {
		MoveForward (2);
	}

	public void MoveTo(Position position) {
		CurrentPosition = position;
	}

	/// <summary>
	/// Lines grow downward and columns grow to the right. For example, a character facing LEFT at
	/// [3,4] lands on [3,2] after Jump. The result is never clamped, so it can leave the grid or
	/// become negative.
	/// </summary>
	private void MoveForward(int amount) {
		switch (CurrentDirection) {
		case Direction.DOWN:
			CurrentPosition = new Position (CurrentPosition.line + amount, CurrentPosition.column);
			break;
		case Direction.UP:
			CurrentPosition = new Position (CurrentPosition.line - amount, CurrentPosition.column);
			break;
		case Direction.LEFT:
			CurrentPosition = new Position (CurrentPosition.line, CurrentPosition.column - amount);
			break;
		case Direction.RIGHT:
			CurrentPosition = new Position (CurrentPosition.line, CurrentPosition.column + amount);
			break;
		}
	}

	public override string ToString ()
	{
		return "Position: " + CurrentPosition + ", direction: " + CurrentDirection;
	}
}
