/// <summary>
/// Base presenter contract, generic over an IView, that is bound to and unbound from a view.
/// </summary>
public interface IPresenter<T> where T : IView
{
    void Bind(T view);
    void Unbind(T view);
}
