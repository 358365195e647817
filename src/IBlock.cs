/// <summary>
/// Implemented by any object that reports which kind of block it is.
/// </summary>
public interface IBlock
{
	BlockType BlockType { get; }
}
