using System.Collections;
using TordeRel;

/// <summary>
/// Remembers which character the character screen shows. It starts on the character the CharacterManager suggests
/// (a new one if there is one, else the selected one).
/// </summary>
public class CharacterViewManager : InitializationBehaviour
{
    private CharacterManager characterManager;

    public int CurrentlyViewedCharacterId { get; private set; }

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref characterManager));

        CurrentlyViewedCharacterId = characterManager.DeterminedCharacterToView();
    }

    /// <summary>
    /// Dependants hear of it only when the id changes.
    /// </summary>
    public void ViewCharacter(int id)
    {
        if (id == CurrentlyViewedCharacterId)
        {
            return;
        }
        CurrentlyViewedCharacterId = id;
        SetChanged();
    }
}
