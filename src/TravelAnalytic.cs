/*
 * Adds up the distance travelled and the time spent in the air for the current attempt, each with
 * a checkpoint copy, and raises a static event with every amount added.
 */
using System;
using TordeRel;

public class TravelAnalytic : DependencyObject
{
    public static event Action<float> OnDistanceTravelled;
    public static event Action<float> OnTimeInAir;

    float _distanceTravelled;
    float _distanceTravelledCP;
    public float DistanceTravelled
    {
        get
        {
            return _distanceTravelled;
        }
        private set
        {
            if (_distanceTravelled == value)
                return;
            _distanceTravelled = value;
            SetChanged();
        }
    }

    float _timeInAirMS;
    float _timeInAirMSCP;
    public float TimeInAirMS
    {
        get
        {
            return _timeInAirMS;
        }
        private set
        {
            if (_timeInAirMS == value)
                return;
            _timeInAirMS = value;
            SetChanged();
        }
    }

    public void ResetTravelData(bool checkpoint)
    {
        if (checkpoint)
        {
            // Assigns the backing fields directly, so this reset does not go through the setters
            // or SetChanged.
            _distanceTravelled = _distanceTravelledCP;
            _timeInAirMS = _timeInAirMSCP;
        }
        else
        {
            _distanceTravelled = 0;
            _timeInAirMS = 0;
        }
    }
    public void Checkpoint()
    {
        _distanceTravelledCP = _distanceTravelled;
        _timeInAirMSCP = _timeInAirMS;
    }
    public void AddTravelDistance(float dTravelled)
    {
        DistanceTravelled += dTravelled;
        if (OnDistanceTravelled != null)
        {
            // The event receives the delta after DistanceTravelled already includes it.
            OnDistanceTravelled(dTravelled);
        }
    }
    /// <summary>
    /// The long passed in by LevelAnalytic.DeltaAirTimeMS arrives here as a float.
    /// </summary>
    public void AddAirTime(float dAirTime)
    {
        if (OnTimeInAir != null)
        {
            // Here the event fires before the delta is added, so a listener reading TimeInAirMS
            // still sees the previous total.
            OnTimeInAir(dAirTime);
        }
        TimeInAirMS += dAirTime;
    }
}
