/// <summary>
/// View contract that exposes two intro sequences, an initial one and a final one.
/// </summary>
public interface IChooseProperStartView : IView
{
    void StartInitialIntro();
    void StartFinalIntro();
}
