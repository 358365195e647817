/// <summary>
/// Shared contract for anything that exposes a Socket; both the socket presenter and the socket
/// view extend it.
/// </summary>
public interface ISocket
{
    Socket Socket { get; }
}
