/*
 * Base for all map targets. It holds a target's static description (package, name, path placement
 * and prerequisite targets) and reads or writes its unlock and done state through the
 * TargetProfile singleton. Each target subscribes to the Changed event of its prerequisites, so a
 * change in one node is passed on to every target built on it and onward from there. Subclasses
 * supply the target type and the trophy count and may extend SetDone.
 */
using System;
using TordeRel;

public abstract class TargetInfo : DependencyObject
{
    public enum TargetType
    {
        LEVEL,
        STORY,
        BARRIER,
        REWARD
    }

    [NonSerialized]
    public int assignedIdAtMap = -99;
	
	[NonSerialized]
	public string targetInfo = string.Empty;

    [NonSerialized]
    public PackageInfo packageInfo;

    [NonSerialized]
    public string name;

    [NonSerialized]
    public TargetInfo[] preTargets;

    [NonSerialized]
    public string pathName;

    [NonSerialized]
    public float pathPositionBias;

    public TargetInfo(PackageInfo packageInfo, string name, TargetInfo[] preLevels, string pathName, float pathPositionBias)
    {
        this.packageInfo = packageInfo;
        	
        this.name = name;
        
        this.preTargets = preLevels;
        this.pathName = pathName;
        this.pathPositionBias = pathPositionBias;
		
		// Every element of preLevels must be non-null, because this target's handler is attached
		// to each element's Changed event.
		if(preLevels != null)
		{
			for(int preTargetIndex = 0; preTargetIndex < preLevels.Length; preTargetIndex++)
			{
				var preTarget = preLevels[preTargetIndex];
			
				preTarget.Changed += this.OnPreviousNodeChanged;
			}
		}
    }
	
	private void OnPreviousNodeChanged(IDependencyObject dependencyObject)
	{
		this.SetChanged();
	}

    public bool IsTargetUnlocked()
    {
        return SingletonInitializationBehaviour<TargetProfile>.instance.IsTargetUnlocked(this);
    }

    public bool IsTargetDone()
    {
        return SingletonInitializationBehaviour<TargetProfile>.instance.IsLevelDone(this);
    }

    public abstract TargetType GetTargetType();

    public virtual void SetDone()
    {
        SingletonInitializationBehaviour<TargetProfile>.instance.SetTargetDone(this);

        this.SetChanged();
    }

    public abstract int GetCollectedTrophiesCount(ATrophy.TrophyClass trophyClass);
}
