/*
 * Root binding that publishes a new TimeAnalytic after base initialization completes.
 */
using TordeRel;
using System.Collections;

public class TimeAnalyticRootBinding : RootBinding<TimeAnalytic>
{
    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        SetImmediate(new TimeAnalytic());
    }
}
