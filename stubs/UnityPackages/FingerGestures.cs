// Stand-in for the FingerGestures package (old API): the finger update event and the recognizer base. No gestures are tracked.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
    public interface IFingerList { }

    private class FingerList : List<object>, IFingerList { }

    public static event Action OnFingersUpdated;

    public static IFingerList Touches { get; } = new FingerList();
}

public abstract class GestureRecognizer : MonoBehaviour
{
    protected virtual int GetRequiredFingerCount() { return 1; }
}
