/*
 * Repository contract to load and save totems for a given user id.
 */
using UniRx;

public interface ITotemRepository
{
    IObservable<Totem> LoadTotem(int totemIndex, int userId);
    IObservable<Totem> SaveTotem(Totem totem, int userId);
}
