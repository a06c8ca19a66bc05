using TordeRel;
using System.Collections;

public class SwapCharacterButton : CSButton
{
    //Responsibilities:
    //Swap over to the viewing of a new character.

    //Services:
    private CharacterViewManager viewManager;
    private IBinding<Character> binding;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref this.viewManager), GetService(ref this.binding));
    }

    //Behaviour safeguarded
    protected override void OnClicked()
    {
        // Reads the bound character's Id at click time, so the button follows whatever character
        // the binding currently holds.
        this.viewManager.ViewCharacter(this.binding.Data.Id);
    }
}
