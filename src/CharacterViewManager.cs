using System.Collections;
using TordeRel;

/// <summary>
/// Remembers which character the character screen shows. It starts on the character the CharacterManager suggests
/// (a new one if there is one, else the selected one). Swapping to an unlocked character selects it.
/// </summary>
public class CharacterViewManager : InitializationBehaviour
{
    private CharacterManager characterManager;
    private CharacterProfile characterProfile;

    public int CurrentlyViewedCharacterId { get; private set; }

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref characterManager), GetService(ref characterProfile));

        CurrentlyViewedCharacterId = characterManager.DeterminedCharacterToView();
    }

    /// <summary>
    /// An unlocked character becomes the selected one, which the profile keeps. Dependants hear of the view only when
    /// the id changes.
    /// </summary>
    public void ViewCharacter(int id)
    {
        Character character = characterManager.GetCharacter(id);
        if (character != null && character.IsUnlocked)
        {
            characterProfile.SetSelectedCharacter(id);
        }
        if (id == CurrentlyViewedCharacterId)
        {
            return;
        }
        CurrentlyViewedCharacterId = id;
        SetChanged();
    }
}
