/*
 * Adds up the playing time of the current attempt in milliseconds, along with a previous barrier
 * time, and keeps checkpoint copies of both. ResetTime restores those copies or replaces the
 * values with 0 and -1. The two best-time fields are filled by LevelAnalytic at each full reset.
 */
using TordeRel;

public class TimeAnalytic : DependencyObject
{
    int _timeThisRoundMS;
    int _timeThisRoundMSCP;
    int previousBarrierTimeCP;
    public int TimeThisRoundMS
    {
        get
        {
            return _timeThisRoundMS;
        }
        private set
        {
            if (_timeThisRoundMS == value)
                return;
            _timeThisRoundMS = value;
            SetChanged();
        }
    }

    public void ResetTime(bool checkpoint)
    {
        if (checkpoint)
        {
            // Restoring goes through the property, so the change is announced.
            TimeThisRoundMS = _timeThisRoundMSCP;
            // The barrier time is a public field, so it is restored directly with no change
            // notification.
            previousBarrierTime = previousBarrierTimeCP;
        } else
        {
            TimeThisRoundMS = 0;
            previousBarrierTime = -1;
        }
    }

    public void Checkpoint()
    {
        _timeThisRoundMSCP = _timeThisRoundMS;
        previousBarrierTimeCP = previousBarrierTime;
    }

    public void AddMS(int deltaInMS)
    {
        TimeThisRoundMS += deltaInMS;
    }

    public long lastStartBestTime = -1;
    public long lastStartSpecialBestTime = -1;
    public int previousBarrierTime = -1;
}
