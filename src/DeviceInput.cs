using UnityEngine;

/// <summary>What the device offers for input.</summary>
public static class DeviceInput
{
    /// <summary>True on phones and tablets (Android, iOS), where input comes from the touch screen.</summary>
    public static bool IsPlatformWithTouchInput()
    {
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }
}
