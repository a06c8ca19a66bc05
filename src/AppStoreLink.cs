using StorePageSdk;
using TordeRel;
using UnityEngine;

/// <summary>
/// Opens the game's page in the store it was published in, so that the player can review it.
/// </summary>
public class AppStoreLink : SingletonMonoBehaviour<AppStoreLink>
{
    /// <summary>The store of this build. Quit is a build without a store: its link quits the game.</summary>
    public enum Platform
    {
        GooglePlay,
        Amazon,
        AppStore,
        Quit
    }

    public Platform platform;

    /// <summary>The game's id in the store of platform.</summary>
    public string appId;

    /// <summary>Does nothing without an AppStoreLink in the scene.</summary>
    public static void ReviewApp()
    {
        if (DoesInstanceExist())
        {
            Instance.Open();
        }
    }

    private void Open()
    {
        if (platform == Platform.Quit)
        {
            Application.Quit();
        }
        else
        {
            StorePage.Open(platform.ToString(), appId);
        }
    }
}
