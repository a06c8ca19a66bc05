using System.Collections;
using TordeRel;

public class CharacterManagerNotification : Visibility
{
    //This Notification should be shown only for the non selected character
    
    private CharacterManager characterManager;
    
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref characterManager));
    }

    protected override void OnServiceChanged()
    {
        // Shown only when the character to view differs from the selected character.
        SetVisible(characterManager.DeterminedCharacterToView() != characterManager.SelectedCharacter.Id);
    }
}
