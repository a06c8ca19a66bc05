/*
 * Shows, for one PlayVideoFor purpose, how long until its next rewarded video, or a not-available
 * message when the ad provider has none, refreshing on service changes and about once per second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class RewardedVideoRemainingTimeText : InitializationBehaviour
{
    private RewardedVideoManager rewardedVideoManager;
    private Localizer localizer;
    private TMPro.TextMeshProUGUI text;
    public RewardedVideoManager.PlayVideoFor playVideoFor;
    private string remainingTimeText;
    private string noneAvailableText;

    private readonly GarbageFreeStringBuilder garbageFreeStringBuilder = new GarbageFreeStringBuilder(128);

	protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref rewardedVideoManager),
            GetService(ref localizer));
        text = GetComponent<TMPro.TextMeshProUGUI>();
	}

	protected override void OnServiceChanged()
	{
        base.OnServiceChanged();
		// Localized strings are reloaded only when the localizer changed; the text is rebuilt on
		// every service change.
		if (HasChanged(localizer))
		{
            UpdateLocalization();
		}
        SetText();
	}

    private void UpdateLocalization()
    {
        remainingTimeText = localizer.Text("LC_RewardedVideoRemainingTime");
        noneAvailableText = localizer.Text("LC_RewardedVideoNoneAvailable");
    }

    private void Update()
    {
        //We are only calling this every ~second via Ceil(X+Delta) > Ceil(X)
        if(Mathf.CeilToInt(Time.time + Time.deltaTime) > Mathf.CeilToInt(Time.time))
        {
            SetText();
        }
    }

    private void SetText()
    {
        // The builder is cleared and reused; with an ad available and no wait left, the text ends
        // up empty.
        garbageFreeStringBuilder.Length = 0;
        //MONETIZATION-HOOK
        if (TordeRel.AdProvider.AdProvider.isRewaredVideoAvailable)
        {
            var timeTillNext = rewardedVideoManager.GetTimeTillNextRewardedVideo(playVideoFor);
            if(timeTillNext > 0)
            {
                garbageFreeStringBuilder.Append(remainingTimeText);
                garbageFreeStringBuilder.Append("\n");
                // Remaining seconds are multiplied by 1000 before they are passed to the
                // formatter.
                garbageFreeStringBuilder.Append(StringFormatFunctions.getTimeStringForce0Values(timeTillNext * 1000, 2, false,hours:true));
            }
        }
        else
        {
            garbageFreeStringBuilder.Append(noneAvailableText);
            garbageFreeStringBuilder.Append("\n");
        }
        text.text = String.Empty;
        text.text = garbageFreeStringBuilder.ToString();
    }
}
