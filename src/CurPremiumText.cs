/*
 * Shows the premium1 value of PremiumProfile in the TextMeshPro text on the same GameObject.
 * AwakeEx waits for base setup and the profile service, then caches the text component.
 * OnServiceChanged rewrites the text only when the profile has changed.
 */
using TordeRel;
using System.Collections;

public class CurPremiumText : InitializationBehaviour
{
    private PremiumProfile coinProfile;

    private TMPro.TextMeshProUGUI text;

    private StringFormatter stringFormatter = new StringFormatter(64);


    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService<PremiumProfile>(ref this.coinProfile));
        this.text = base.GetComponent<TMPro.TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (base.HasChanged(this.coinProfile))
        {
            this.text.text = string.Empty;
            this.text.text = this.stringFormatter.GetValueString(this.coinProfile.premium1);
        }
    }
}
