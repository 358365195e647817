/// <summary>
/// Exception whose message names the block type reported as unavailable.
/// </summary>
public class BlockNotFoundException : BaseException
{
    public BlockNotFoundException( BlockType blockType ) : base( "Block is not available: (" + blockType + ")." )
    {
    }
}
