/// <summary>
/// Random numbers within a range, with a float overload and an int overload.
/// </summary>
public interface IRandomGenerator
{
    float RandomFromRange(float min, float max);
    int RandomFromRange(int min, int max);
}
