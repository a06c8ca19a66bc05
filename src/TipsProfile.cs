/*
 * Manages the profile's list of tips, each identified by `lokaID`. Lookups scan linearly and
 * return the first match, or null when none is found. `AddNewTip` appends without checking for an
 * existing `lokaID`. `AwakeEx` must complete first, since it assigns the serialized profile.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class TipsProfile : SingletonInitializationBehaviour<TipsProfile>
{
    [System.NonSerialized]
    SerializedProfile profile;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out Profile profileService)
        );

        profile = profileService.serializedProfile;
    }

    public List<SerializedTip> GetAllTips()
    {
        // The returned list is new, but it holds the same tip objects as the profile.
        List<SerializedTip> tips = new List<SerializedTip>();

        for (int i = 0; i < profile.serializedTips.Count; i++)
        {
            tips.Add(profile.serializedTips[i]);
        }
        return tips;
    }

    public bool HasTip(string lokaID)
    {
        return GetSerializedTip(lokaID) != null;
    }

    public bool HasUnreadTips()
    {
        for (int i = 0; i < profile.serializedTips.Count; i++)
        {
            if (!profile.serializedTips[i].read)
            {
                return true;
            }
        }

        return false;
    }

    public void AddNewTip(SerializedTip tip)
    {
        profile.serializedTips.Add(tip);
        SetChanged();
    }

    public void SetTipRead(SerializedTip tip)
    {
        // Looks up by the argument's `lokaID`, so the stored tip is the one marked read, not
        // necessarily the passed instance.
        SerializedTip serializedTip = GetSerializedTip(tip.lokaID);

        // A missing or already-read tip returns early, so `SetChanged` only fires on a real
        // change.
        if(serializedTip == null || serializedTip.read)
        {
            return;
        }
        serializedTip.read = true;

        SetChanged();
    }

    private SerializedTip GetSerializedTip(string lokaID)
    {
        for (int i = 0; i < profile.serializedTips.Count; i++)
        {
            if (profile.serializedTips[i].lokaID == lokaID)
            {
                return profile.serializedTips[i];
            }
        }

        return null;
    }
}
