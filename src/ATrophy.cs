using UnityEngine;
using TordeRel;

public abstract class ATrophy : DependencyObject {

    /// <summary>
    /// ID for assigning rewards to trophies
    /// </summary>
    public enum TrophyClass {
        Normal = 0,
        Special,
        Undefined
    }

    public bool alreadyGatheredOnLevelstart = false;
    public bool forceCollected = false;

    /// <summary>
    /// Id is only set here, so a trophy's reward class cannot change afterwards.
    /// </summary>
    protected ATrophy(int id) {
        this.Id = id;
    }

    public int Id {
        private set;
        get;
    }

    protected abstract bool IsTrophyConditionFulfilled(int idx);

    /// <summary>
    /// When forceCollected is set, the subclass condition is never evaluated. Otherwise idx, -1 by
    /// default, is passed to it unchanged.
    /// </summary>
    public bool GetTrophyGoalReached(int idx = -1) {
        return this.forceCollected || this.IsTrophyConditionFulfilled(idx);
    }

    /// <summary>
    /// Ids 1 to 3 map to Normal and 4 to Special. 0, negatives and anything above 4 give Undefined.
    /// </summary>
    public ATrophy.TrophyClass getTrophyClass() {
        switch (Id) {
            case 1:
                return ATrophy.TrophyClass.Normal;
            case 2: return ATrophy.TrophyClass.Normal;
            case 3: return ATrophy.TrophyClass.Normal;
            case 4: return ATrophy.TrophyClass.Special;

            default: return TrophyClass.Undefined;
        }
    }

    /// <summary>
    /// TIME- time based condition
    /// LUMS- how many lums must be collected
    /// JUMPS- how many jumps should be done
    /// LUMSINTIME- lums in given time including name of the event
    /// FINISH- ui color and co.
    /// </summary>
    public enum TrophyType{TIME,LUMS,JUMPS,LUMSINTIME,FINISH,LUMSINJUMPS}
    public abstract TrophyType getTrophyType();

    /// <summary>
    /// Target is time, lums or else depending on cup type
    /// </summary>
    public abstract string getTrophyTarget(int idx=0);

    /// <summary>
    /// like target, just for current user
    /// </summary>
    public abstract string getCurrentTrophyValue(int idx=0);
}
