/*
 * Caches the total and elapsed game time, in seconds as floats, from each Update call. Both
 * getters return the values from the last Update, and both are zero before the first call.
 */
using Metis.Framework;
using Metis.Services;
using Microsoft.Xna.Framework;

namespace MetisXna.Services
{
  public class XnaTimeManager : ITimeManager, IService
  {
    #region Fields

    private float _currentTime;
    private float _timeSinceLastFrame;

    #endregion

    #region Constructor

    public XnaTimeManager()
    {
      _currentTime = 0;
    }

    #endregion

    #region ITimeManager Members

    public void Update(GameTime time)
    {
      _currentTime = (float)time.TotalGameTime.TotalSeconds;
      _timeSinceLastFrame = (float)time.ElapsedGameTime.TotalSeconds;
    }

    public float GetCurrentTime()
    {
      return _currentTime;
    }

    public float GetTimeSinceLastFrame()
    {
      return _timeSinceLastFrame;
    }

    #endregion
  }
}
