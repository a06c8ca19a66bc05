/// <summary>
/// Adds no members to its base initialization behaviour.
/// </summary>
public class EnergyManagerTester : TordeRel.InitializationBehaviour 
{
}
