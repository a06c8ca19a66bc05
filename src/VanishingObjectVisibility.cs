using TordeRel;
using System.Collections;

/// <summary>
/// Enables and disables the visibility of an object
/// corresponding to the visibility of a VanishingObject.
/// </summary>
public class VanishingObjectVisibility : Visibility
{
    /// <summary>
    /// The VanishingObject whose IsVisible this object follows.
    /// </summary>
    private VanishingObject vObj;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            this.GetService(ref this.vObj)
        );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // Reacts only when the vanishing object itself has reported a change.
        if (this.HasChanged(this.vObj))
        {
            this.SetVisible(this.vObj.IsVisible);
        }
    }
}
