/*
 * Writes the special attack check's required level into a TextMeshPro label whenever that service
 * reports a change.
 */
using TordeRel;
using TMPro;

public class SpecialAttackRectRequirementText : InitializationBehaviour
{
	private TextMeshProUGUI text;
	
	private SpecialAttackRequirementCheck specialAttackCharacterCheck;
	
	protected override System.Collections.IEnumerable AwakeEx ()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out  specialAttackCharacterCheck));
		
		// Fetched only after the base setup and the service lookup have both completed.
		text = GetComponent<TextMeshProUGUI>();
	}
	
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		
		if(HasChanged(specialAttackCharacterCheck))
		{
			text.text = specialAttackCharacterCheck.requiredLevel.ToString();
		}
	}
}
