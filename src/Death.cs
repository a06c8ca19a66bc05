/*
 * Exposes the death type set in the inspector through the IDeath getter.
 */
using TordeRel;
using UnityEngine;

public class Death : InitializationBehaviour, IDeath
{
	public CharacterDeathInformation.TypeOfDeath typeOfDeath;

	public CharacterDeathInformation.TypeOfDeath getTypeOfDeath()
	{
		return typeOfDeath;
	}


}
