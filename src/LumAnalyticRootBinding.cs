/*
 * Root binding that publishes a new JelliesAnalytic after base initialization completes.
 */
using TordeRel;
using System.Collections;

public class LumAnalyticRootBinding : RootBinding<JelliesAnalytic>
{
    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        SetImmediate(new JelliesAnalytic());
    }
}
