/*
 * Keeps per-treasure flags (unlock confirmed, reward collected) in the profile's
 * `serializedTreasures` list, keyed by `treasureId`. Readers and setters both go through
 * `GetOrCreateSerializedTreasure`. So querying an unknown treasure appends a default record
 * without calling `SetChanged`, while each setter does call it. `AwakeEx` must finish first, since
 * the profile is assigned there.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

[ExecuteInEditMode]
public class TreasureProfile : SingletonInitializationBehaviour<TreasureProfile>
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

    public bool IsUnlockConfirmed(Treasure treasure)
    {
        return GetOrCreateSerializedTreasure(treasure).unlockConfirmed;
    }

    public void SetUnlockConfirmed(Treasure treasure, bool val)
    {
        // Unlike the reward setters, this takes the value to store, so it can clear the flag as
        // well as set it.
        GetOrCreateSerializedTreasure(treasure).unlockConfirmed = val;
        SetChanged();
    }

    public bool IsRewardCollected(Treasure treasure)
    {
        return GetOrCreateSerializedTreasure(treasure).rewardCollected;
    }

    public void SetRewardCollected(Treasure treasure)
    {
        GetOrCreateSerializedTreasure(treasure).rewardCollected = true;
        SetChanged();
    }

    public void SetRewardNotCollected(Treasure treasure)
    {
        GetOrCreateSerializedTreasure(treasure).rewardCollected = false;
        SetChanged();
    }

    public SerializedTreasure GetOrCreateSerializedTreasure(Treasure treasure)
    {
        return GetOrCreateSerializedTreasure(treasure.treasureId);
    }

    public SerializedTreasure GetOrCreateSerializedTreasure(int treasureId)
    {
        // Linear scan; the first record with a matching ID wins.
        for (int i = 0; i < profile.serializedTreasures.Count; i++)
        {
            if (profile.serializedTreasures[i].treasureId == treasureId)
            {
                return profile.serializedTreasures[i];
            }
        }

        // On a miss, a new record is appended, and the returned last element is that new record.
        profile.serializedTreasures.Add(new SerializedTreasure(treasureId));

        return profile.serializedTreasures[profile.serializedTreasures.Count - 1];
    }
}
