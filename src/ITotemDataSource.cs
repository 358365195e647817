/*
 * Totem storage: gets a totem by index and user id, and sets one by user id.
 */
using UniRx;

public interface ITotemDataSource
{
    IObservable<Totem> GetTotem(int totemIndex, int userId);

    IObservable<Totem> SetTotem(int userId, Totem totem);
}
