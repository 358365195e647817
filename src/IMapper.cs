/// <summary>
/// Generic one-way conversion from T to K through a single Map call.
/// </summary>
public interface IMapper<T, K>
{
    K Map(T original);
}
