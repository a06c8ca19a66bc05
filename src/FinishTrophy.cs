using TordeRel;

/// <summary>
/// Won by reaching the finish of the level; it has no count or time to show.
/// </summary>
public class FinishTrophy : ATrophy
{
	public FinishTrophy(int id)
		: base(id)
	{
	}

	public override string getCurrentTrophyValue(int idx = 0)
	{
		return string.Empty;
	}

	public override string getTrophyTarget(int idx = 0)
	{
		return string.Empty;
	}

	public override TrophyType getTrophyType()
	{
		return TrophyType.FINISH;
	}

	/// <summary>
	/// True while the level is in its Win state, which is when a level's trophies are collected.
	/// </summary>
	protected sealed override bool IsTrophyConditionFulfilled(int idx)
	{
		return SingletonInitializationBehaviour<LevelStateManager>.instance.State == LevelStateManager.LevelState.Win;
	}
}
