/*
 * Root binding that publishes a new JumpAnalytic after base initialization completes.
 */
using TordeRel;
using System.Collections;

public class JumpAnalyticRootBinding : RootBinding<JumpAnalytic>
{
    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        SetImmediate(new JumpAnalytic());
    }
}
