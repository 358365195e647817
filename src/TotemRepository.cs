/*
 * Passes totem loads and saves straight to one data source, only swapping the argument order for
 * saves so the user id comes first.
 */
using System;
using UniRx;

public class TotemRepository : ITotemRepository {
    private ITotemDataSource totemDataSource;
    public TotemRepository (ITotemDataSource totemDataSource) {
        this.totemDataSource = totemDataSource;
    }

    public IObservable<Totem> LoadTotem (int totemIndex, int userId) {
        return totemDataSource.GetTotem (totemIndex, userId);
    }

    public IObservable<Totem> SaveTotem (Totem totem, int userId) {
        return totemDataSource.SetTotem (userId, totem);
    }
}
