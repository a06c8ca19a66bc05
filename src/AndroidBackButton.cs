/*
 * Routes the Android back key (reported by Unity as Escape) to the layer stack. It ignores presses
 * while a rewarded video plays or a loading screen is shown, and otherwise closes the top window.
 * With no window open it pops the screen stack, or on the main menu with nothing stacked opens the
 * exit confirmation. After handling a window or screen press it raises onButtonPress for other
 * listeners.
 */
using TordeRel;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AndroidBackButton : InitializationBehaviour
{
    private LayerManager layerManager;
    private RewardedVideoManager videoManager;

    public event Action onButtonPress;

	protected override IEnumerable AwakeEx()
	{
        yield return WaitForServiceAlive<LayerManager>();
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref layerManager),
            GetService(ref videoManager));
	}

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButtonPress();
        }
    }

    public void BackButtonPress()
    {
        if(videoManager.isPlayingVideo)
        {
            return;
        }

        var activeLayer = GetActiveLayerName();
        switch (activeLayer)
        {
            case "-1":
                // Returns before raising onButtonPress, so listeners see no press while the
                // loading screen is up.
                return;
            case "Windows":
                layerManager.SetFromStack("Windows");
                break;
            case "Screens":
                //If we have anything on the screen stack
                if (layerManager.HasSomethingOnStack("Screens"))
                {
                    layerManager.SetFromStack("Screens");
                }
                else if (SceneManager.GetActiveScene().name == "MainMenu")
                {
                    layerManager.Set("Windows", "ExitConfirmation", false);
                }
                break;
            default:
                break;
        }

        if(onButtonPress != null)
        {
            onButtonPress();
        }
    }

    /// <summary>
    /// Which layer is currently active?
    /// </summary>
    public string GetActiveLayerName()
    {
        // A non-empty layer state counts as that layer showing something; the loading screen is
        // checked first so it wins over an open window, and windows win over screens.
        if (layerManager.GetLayerState("LoadingScreen") != String.Empty)
            return "-1";
        else if (layerManager.GetLayerState("Windows") != String.Empty)
            return "Windows";
        else
            return "Screens";
    }
}
