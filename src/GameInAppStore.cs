/*
 * Chooses and starts the store backend that purchases go through, then keeps its product info
 * fresh. Start sets EU seller tax settings and calls Initialize. _CreateImplementation picks a
 * disabled stub, the CSV debug component, or the Google or Amazon component found on this same
 * GameObject, and calls Initialize on it. Quitting the app calls DeInitialize. Coming back from a
 * pause longer than three minutes calls UpdateProductInfos.
 */
using TordeRel;
using TordeRel.InAppStore;
using UnityEngine;

public class GameInAppStore : InAppStore
{
    public const string debugCurrencyCode = "D";
    public bool useDebugImplementation;

    /// <summary>
    ///     Tell this IAP implementation whether to use Amazon or Google Play (on Android)
    /// </summary>
    public AndroidPaymentProvider androidPaymentProvider;

    public enum AndroidPaymentProvider
    {
        Google,
        Amazon
    }

    public string googleBillingKey;
    /// <summary>
    /// 180 seconds; the time away must be strictly greater than this for products to refresh.
    /// </summary>
    private const float minimalPauseTimeToTriggerItemInfoUpdate = 3 * 60;
    private string advertisingID, androidID, bundleID;
    /// <summary>
    /// -1 means no pause has been recorded. A resume without an earlier pause gives now + 1, so
    /// resuming at 200 s since startup gives 201 and still refreshes.
    /// </summary>
    private float realTimeSinceStartupWhenTabbedOut = -1f;

    private void Start()
    {
        SetTaxSettings(TaxSettings.CreateTaxSettingsForEUSeller(19f));

        Initialize();
    }

    protected override void _CreateImplementation()
    {
        if (disabled)
        {
            _implementation = new DisabledInAppStoreImplementation();
            _implementation.Initialize(null);
        }
        else
        {
            // The editor always uses the debug backend, even when the flag is off.
            // InitializeDebugImplementation then sets the flag to true so it matches that choice.
            if (useDebugImplementation || Application.isEditor)
            {
                InitializeDebugImplementation();
            }
            else
            {
                InitializeAndroidImplementation();
            }
        }
    }

    private void InitializeDebugImplementation()
    {
        useDebugImplementation = true;

        _implementation = gameObject.GetComponent<CsvDebugInAppStoreImplementation>();
        _implementation.Initialize(this);
    }

    private void InitializeAndroidImplementation()
    {
        if (androidPaymentProvider == AndroidPaymentProvider.Google)
        {
            var googleImplementation = gameObject.GetComponent<GoogleInAppStoreImplementation>();
            _implementation = googleImplementation;
            // The key is assigned before Initialize so the component already has it when it
            // starts.
            googleImplementation.GoogleBilling_PublicKey = googleBillingKey;
            _implementation.Initialize(this);
        }
        else if (androidPaymentProvider == AndroidPaymentProvider.Amazon)
        {
            _implementation = gameObject.GetComponent<AmazonInAppStoreImplementation>();
            _implementation.Initialize(this);
        }
    }

    private void _GetAndroidIDs()
    {
        // retrieving ids in case we need the ID's in the future
        advertisingID = AndroidHelper.GetAdvertisingID();
        androidID = AndroidHelper.GetAndroidID();
        bundleID = AndroidHelper.GetPackageName();

        Debug.Log("advertisingID:" + advertisingID + " androidID:" + androidID + " bundleID:" + bundleID);
    }

    private void OnApplicationQuit()
    {
        DeInitialize();
    }

    private void OnApplicationPause(bool isPaused)
    {
        if (isPaused) //pause
        {
            realTimeSinceStartupWhenTabbedOut = Time.realtimeSinceStartup;
        }
        else //unpaused
        {
            var nowTime = Time.realtimeSinceStartup;
            var deltaTimeTabbedOutTime = Mathf.Abs(nowTime - realTimeSinceStartupWhenTabbedOut);
            // Paused at 100 s and resumed at 400 s gives 300 > 180, so products refresh. Resuming
            // at 250 s gives 150, and nothing happens.
            if (deltaTimeTabbedOutTime > minimalPauseTimeToTriggerItemInfoUpdate)
            {
                Debug.Log("Tabbed back in after " + deltaTimeTabbedOutTime + " seconds. Updating product infos.");
                UpdateProductInfos();
            }
        }
    }
}
