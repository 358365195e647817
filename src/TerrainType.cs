/// <summary>
/// Grid cell kinds: PATH and BLOCKED come first, then special tiles named as in PathType, so the
/// integer values differ between the two enums. For example, SHORTCUT1 is 2 here and 7 in PathType.
/// </summary>
public enum TerrainType
{
    PATH, BLOCKED, SHORTCUT1, SHORTCUT2,
    SHORTCUT3, SHORTCUT4, SHORTCUT5, QUICKSAND, BUTTON1, LOCK1, BUTTON2, LOCK2, BUTTON3, LOCK3,
    CROCRO_OBSTACLE0, CROCRO_OBSTACLE1, CROCRO_OBSTACLE2, LISA_OBSTACLE0, LISA_OBSTACLE1, LISA_OBSTACLE2,
    BOBBY_OBSTACLE0, BOBBY_OBSTACLE1, BOBBY_OBSTACLE2, COOKI_OBSTACLE0, COOKI_OBSTACLE1, COOKI_OBSTACLE2,
    MOVING_BOARD,
}
