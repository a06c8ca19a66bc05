/*
 * Shows its object when the injected LevelRetries has at least count retries left.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class RetriesGreaterThanOrEqualToVisibility : Visibility
{
    LevelRetries levelRetries;

    [Tooltip("True if RetriesLeft >= Count")]
    [SerializeField] int count = 1;
    [SerializeField] bool forceInjection = true;

    protected override IEnumerable AwakeEx()
    {
        // With forceInjection on, GetService is used; otherwise TryGetService. Either way, a null
        // levelRetries makes OnServiceChanged hide the object.
        if (forceInjection)
        {
            yield return WaitAll(
                base.AwakeEx(),
                GetService(ref levelRetries));
            // Ends here so the TryGetService branch below does not also run.
            yield break;
        }

        yield return WaitAll(
            base.AwakeEx(),
            TryGetService(ref levelRetries));
    }

    protected override void OnServiceChanged()
    {
        SetVisible(
            levelRetries != null
            && levelRetries.RetriesLeft >= count);
    }
}
