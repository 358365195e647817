/// <summary>
/// Boolean flag arrays for buttons and each character's obstacles, all of size three except
/// lisaObstacle with four.
/// </summary>
public class LevelObstacles
{
    public bool[] buttonPressed = new bool[3];
    public bool[] crocroObstacle = new bool[3];
    public bool[] lisaObstacle = new bool[4];
    public bool[] bobbyObstacle = new bool[3];
    public bool[] cookiObstacle = new bool[3];
}
