/*
 * Root binding for Reward data; all of its behaviour comes from RootBinding<Reward>.
 */
using TordeRel;

public class MenuRewardRootBinding : RootBinding<Reward>
{
}
