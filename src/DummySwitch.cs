/*
 * Stores a switch name that is saved with the level, on an otherwise empty level-state behaviour.
 */
using UnityEngine;
using TordeRel;

[SerializeWithLevel]
public class DummySwitch : LevelStateListeningInitializationBehaviour
{
	[SerializeFieldWithLevel(22)]
	public SwitchSystem.SwitchName switchName;

}
