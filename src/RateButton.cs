/*
 * On click, records in the statistics profile that the rating button was used, then opens the app
 * review through AppStoreLink.
 */
using System.Collections;
using TordeRel;

public class RateButton : CSButton
{
    StatisticsProfile statisticsProfile;

    protected override IEnumerable AwakeEx()
    { 
        yield return WaitAll(base.AwakeEx(), GetService(ref statisticsProfile)); 
    }

    protected override void OnClicked()
    {
        statisticsProfile.ratingButtonClicked = true;
        AppStoreLink.ReviewApp();
    }
}
