/*
 * Button that, when clicked, triggers the selected level binding, and does nothing if no level is
 * selected.
 */
using System.Collections;
using TordeRel;

public class TriggerSpecialTrophyUnlock : CSButton
{
    //Services:
    private SelectedLevelBinding binding;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(ref this.binding)
        );
    }

    //Behaviour safeguarded
    protected override void OnClicked()
    {
        // Skips the trigger when nothing is selected.
        if (this.binding.Data == null)
        {
            return;
        }

        this.binding.Trigger();
    }
}
