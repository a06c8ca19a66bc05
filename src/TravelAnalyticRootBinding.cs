/*
 * Root binding that publishes a new TravelAnalytic after base initialization completes.
 */
using TordeRel;
using System.Collections;

public class TravelAnalyticRootBinding : RootBinding<TravelAnalytic>
{
    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        SetImmediate(new TravelAnalytic());
    }
}
