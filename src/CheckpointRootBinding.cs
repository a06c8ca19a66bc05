/*
 * Declares a root binding for EnergyBarrier data with no added members.
 */
using TordeRel;

public class CheckpointRootBinding : RootBinding<EnergyBarrier> { }
