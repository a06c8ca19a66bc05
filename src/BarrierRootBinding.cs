/*
 * Root binding specialised to BarrierTargetInfo; it adds no members of its own.
 */
using TordeRel;

public class BarrierRootBinding : RootBinding<BarrierTargetInfo>
{
}
