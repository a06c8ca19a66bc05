/*
 * Narrows the source target to level info and carries a one-shot trophy flag. Trigger sets the
 * flag and signals a change. The flag is cleared on the next scene load, before a binding change,
 * or when the object is disabled.
 */
using TordeRel;
using UnityEngine.SceneManagement;

public class SelectedLevelBinding : BindingToBinding<TargetInfo, LevelTargetInfo>
{
	private bool _specialTrophyUnlockedTrigger;

	protected override LevelTargetInfo GetData(TargetInfo source)
	{
		return source as LevelTargetInfo;
	}
	
	public bool SpecialTrophyUnlockTrigger
	{
		get { return _specialTrophyUnlockedTrigger; }
		private set
		{
			if (_specialTrophyUnlockedTrigger == value)
			{
				return;
			}
			_specialTrophyUnlockedTrigger = value;
		}
	}
	
	public void Trigger()
	{
		SpecialTrophyUnlockTrigger = true;
		SetChanged();

		// The handler removes itself after the first scene load, so the flag lasts only until
		// then.
		SceneManager.sceneLoaded += SceneManager_sceneLoaded;
	}

	private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
	{
		SpecialTrophyUnlockTrigger = false;
		SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
	}

	protected override void OnBeforeBindingChanged()
	{
		base.OnBeforeBindingChanged();
		SpecialTrophyUnlockTrigger = false;

	}

	protected override void OnDisableEx()
	{
		base.OnDisableEx();
		SpecialTrophyUnlockTrigger = false;
	}

}
