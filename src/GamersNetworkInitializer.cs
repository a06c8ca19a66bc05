/*
 * Decides at startup whether to initialize the gamers network, using a state stored in PlayerPrefs
 * that follows the player's last sign-in outcome. A player who authenticated is started again on
 * the next launch. Logging out, or clicking the sign-in button, stores DontStart until a new
 * authentication stores Start. On a first launch with nothing stored, the network starts only if
 * initAtFirstStart is set. DontStart is written at once, so that automatic start happens a single
 * time.
 */
using System.Collections;
using TordeRel;
using TordeRel.GamersNetwork;
using UnityEngine;

public class GamersNetworkInitializer : InitializationBehaviour
{
    private const string registryKey = "CallGamersNetworkInitialisationOnStartup";

    /// <summary>
    ///     If true, the gamers network will always kick in on first game play time after install
    /// </summary>
    public bool initAtFirstStart;

    protected override IEnumerable AwakeEx()
    {
        InitializeOnAndroid();

        yield return base.AwakeEx();
    }

    private void InitializeOnAndroid()
    {
        var initGamersNetwork = false;

        // A missing key reads as 0, which is Undefined, so a fresh install takes the first-start
        // branch.
        var state = (State) PlayerPrefs.GetInt(registryKey);
        Debug.Log("GamersNetworkInstantiation: state = " + state);

        if (state <= State.Undefined)
        {
            if (initAtFirstStart)
            {
                initGamersNetwork = true;
                PlayerPrefs.SetInt(registryKey, (int) State.DontStart);
            }
            else
            {
                initGamersNetwork = false;
            }
        }
        else
        {
            // A stored value above DontStart matches no case and leaves the network off.
            switch (state)
            {
                case State.Start:
                    initGamersNetwork = true;
                    break;
                case State.DontStart:
                    initGamersNetwork = false;
                    break;
            }
        }

        if (initGamersNetwork)
        {
            GamersNetwork.Initialize();
        }
    }

    protected override void OnEnableEx()
    {
        base.OnEnableEx();

        // If no network instance exists when this is enabled, the sign-in button's click
        // subscribes to it.
        if (GamersNetwork.DoesInstanceExist())
        {
            GamersNetwork.Instance.OnPlayerAuthenticated += OnPlayerLoggedIn;
            GamersNetwork.Instance.OnPlayerLoggedOut += OnPlayerLoggedOut;
        }
    }

    protected override void OnDisableEx()
    {
        if (GamersNetwork.DoesInstanceExist())
        {
            GamersNetwork.Instance.OnPlayerAuthenticated -= OnPlayerLoggedIn;
            GamersNetwork.Instance.OnPlayerLoggedOut -= OnPlayerLoggedOut;
        }

        base.OnDisableEx();
    }

    private void OnPlayerLoggedOut()
    {
        PlayerPrefs.SetInt(registryKey, (int) State.DontStart);
    }

    private void OnPlayerLoggedIn()
    {
        PlayerPrefs.SetInt(registryKey, (int) State.Start);
    }

    private void _OnAuthenticationFailed(string error)
    {
        PlayerPrefs.SetInt(registryKey, (int) State.DontStart);
    }

    public void OnGamersNetworkButtonClicked()
    {
        PlayerPrefs.SetInt(registryKey, (int) State.DontStart);
        // A network made after this was enabled is subscribed to now (once), so the login this click starts is stored.
        if (GamersNetwork.DoesInstanceExist())
        {
            // Removing before adding keeps a single handler even when OnEnableEx already
            // subscribed or the button is clicked again.
            GamersNetwork.Instance.OnPlayerAuthenticated -= OnPlayerLoggedIn;
            GamersNetwork.Instance.OnPlayerAuthenticated += OnPlayerLoggedIn;
            GamersNetwork.Instance.OnPlayerLoggedOut -= OnPlayerLoggedOut;
            GamersNetwork.Instance.OnPlayerLoggedOut += OnPlayerLoggedOut;
        }
    }


    /// <summary>
    /// These numbers are persisted. Undefined must stay 0 to match the PlayerPrefs default, and the
    /// order must not change.
    /// </summary>
    private enum State
    {
        Undefined,
        Start,
        DontStart
    }
}
