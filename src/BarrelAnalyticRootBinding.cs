/*
 * Root binding that publishes a new BarrelAnalytic after base initialization completes.
 */
using TordeRel;
using System.Collections;

public class BarrelAnalyticRootBinding : RootBinding<BarrelAnalytic>
{
    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        SetImmediate(new BarrelAnalytic());
    }
}
