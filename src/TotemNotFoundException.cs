/// <summary>
/// Exception naming an unavailable totem's level index, also kept in a public field.
/// </summary>
public class TotemNotFoundException : BaseException
{
	public int levelIndex;

	public TotemNotFoundException(int levelIndex ) : base( "Totem is not available: (" + levelIndex + ")." )
	{
		this.levelIndex = levelIndex;
	}
}
