/// <summary>
/// Exception whose message names the level number reported as unavailable.
/// </summary>
public class LevelNotAvailableException : BaseException
{
	public LevelNotAvailableException( int level ) : base( "Level is not available: " + level )
	{
	}
}
