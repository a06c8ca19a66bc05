/*
 * Tracks how many retries remain for a level. ResetRetries sets the count from Configuration, and
 * Retry lowers it by one. Each real change raises RetriesLeftOffset with the signed difference and
 * then marks the service changed.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class LevelRetries : InitializationBehaviour
{
    int _retriesLeft;

    public event Profile.OffsetHandler RetriesLeftOffset;

    int Retries => SingletonInitializationBehaviour<Configuration>.instance.levelRetries;

    public int RetriesLeft
    {
        get => _retriesLeft;
        private set
        {
            // Setting the same value returns here, so listeners never get a zero offset and no
            // change is signalled.
            if (value == _retriesLeft)
            {
                return;
            }

            int oldRetriesLeft = _retriesLeft;
            _retriesLeft = value;

            if (RetriesLeftOffset != null)
            {
                // The handler gets new minus old, so going from 3 to 2 passes -1.
                RetriesLeftOffset(_retriesLeft - oldRetriesLeft);
            }

            SetChanged();
        }
    }

    protected override IEnumerable AwakeEx()
    {
        RetriesLeft = 0;
        yield return base.AwakeEx();
    }

    public void Retry()
    {
        RetriesLeft--;
    }

    public void ResetRetries()
    {
        RetriesLeft = Retries;
    }
}
