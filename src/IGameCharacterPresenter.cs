/*
 * Presenter contract that receives the character's movement commands all at once, as a List of
 * CharacterMovement.
 */
using System.Collections.Generic;

public interface IGameCharacterPresenter : IPresenter<IGameCharacterView>
{
    void OnCommandQueueReceived(List<CharacterMovement> commands);
}
