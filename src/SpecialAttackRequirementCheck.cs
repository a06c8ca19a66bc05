using TordeRel;
using UnityEngine;

/// <summary>
/// Holds the skill level a special-attack area asks for; the texts and visibilities of the area read it.
/// </summary>
public class SpecialAttackRequirementCheck : InitializationBehaviour
{
	[SerializeField]
	private int _requiredLevel = 1;

	public int requiredLevel
	{
		get { return _requiredLevel; }
	}
}
