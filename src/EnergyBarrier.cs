/*
 * Acts as its own always-bound data binding and, during initialization, spawns the character
 * prefab beside itself under the same parent, handing itself to that copy's CheckpointRootBinding.
 * It also finds the child respawn point and logs an error when there is none.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

[SerializeWithLevel]
public class EnergyBarrier : ASerializeWithLevelBase, IBinding<EnergyBarrier> {
	#region LevelData
	[SerializeFieldWithLevel(0)] public int id = 1;
	#endregion

	public GameObject characterPrefafab;

	public event OnBindingDataChanged<EnergyBarrier> DataChanged;

	public CharacterRespawn respawn {
		get;
		private set;
	}

	public EnergyBarrier Data {
		get {
			return this;
		}
	}

	public bool IsBound {
		get {
			return true;
		}
	}

	bool IBinding.IsChanging {
		get {
			return false;
		}
	}

	/// <summary>
	/// Without a yield, the spawn runs when this is called, not when it is enumerated.
	/// </summary>
	protected override IEnumerable AwakeEx() {
		this.respawn = GetComponentInChildren<CharacterRespawn>(true);

		// init checkpoint character
		using (Initializer.Lock()) {
			var go = GameObjectHelper.Instantiate(characterPrefafab, transform.parent, transform.position, null, null, null,
				ActivationType.DisableBeforeActivate);
			go.GetComponent<CheckpointRootBinding>().SetImmediate(this);
		}

		if (this.respawn == null) {
			Debug.LogError("No respawn point defined!");
		}

		return base.AwakeEx();
	}
}
