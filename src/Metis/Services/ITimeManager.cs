/*
 * Game time: TimerManager reads the current time, TweenManager the time since the last frame.
 */
namespace Metis.Services
{
    public interface ITimeManager
    {
        float GetCurrentTime();
        float GetTimeSinceLastFrame();
    }
}
