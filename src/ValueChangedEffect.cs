/*
 * Subclasses report changes through OnValueChanged, which stores the delta before instantiating
 * the prefab with this transform.
 */
using TordeRel;
using UnityEngine;

public abstract class ValueChangedEffect : InitializationBehaviour
{
	[SerializeField]
	private GameObject prefab;

	public int delta { get; private set; }

	protected void OnValueChanged(int delta)
	{
		this.delta = delta;
		prefab.Instantiate(transform);
	}
}
