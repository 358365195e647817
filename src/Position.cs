/// <summary>
/// An immutable-by-convention grid coordinate with value equality and the text form "[line,
/// column]". The hash XORs the two numbers, so [1,2] and [2,1] share a hash, but Equals still tells
/// them apart.
/// </summary>
public struct Position {

	public int line;
	public int column;

	public Position (int line, int column) {
		this.line = line;
		this.column = column;
	}

	public Position (Position otherPosition) {
		line = otherPosition.line;
		column = otherPosition.column;
	}

	public override string ToString ()
	{
		return "[" + line + ", " + column + "]";
	}

	public override bool Equals (object obj)
	{
		if (obj == null || GetType() != obj.GetType()) {
			return false;
		}
		Position other = (Position)obj;
		return line == other.line && column == other.column;
	}

	public override int GetHashCode ()
	{
		return line.GetHashCode () ^ column.GetHashCode ();
	}
}
