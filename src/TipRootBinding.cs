/*
 * Declares a root binding for SerializedTip values that adds nothing to its base.
 */
using TordeRel;

public class TipRootBinding : RootBinding<SerializedTip>
{

}
