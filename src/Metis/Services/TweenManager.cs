using System;
using Metis.Framework;
using Metis.Tween;
using Metis.Utilities.Collections;

namespace Metis.Services
{
    /// <summary>
    /// Advances every tween by the game time since the last frame, and drops those that have ended.
    /// </summary>
    public class TweenManager : IService
    {
        private readonly ITimeManager _time;
        private readonly DynamicList<Func<float, bool>> _tweens = new DynamicList<Func<float, bool>>();

        public TweenManager(ITimeManager time)
        {
            _time = time;
        }

        public void Add<T>(BaseTweener<T> tween)
        {
            // Wraps the typed tween so that tweens of any T share one list.
            _tweens.Add(elapsed => {
                tween.Update(elapsed);
                return tween.Finished;
            });
        }

        public void Update()
        {
            float elapsed = _time.GetTimeSinceLastFrame();
            _tweens.ForEach(update => {
                // A tween is dropped on the update where it reports finished, so it is never
                // updated after that.
                if (update(elapsed)) {
                    _tweens.Remove(update);
                }
            });
        }
    }
}
