/*
 * Advances a value from a start by a fixed change as Update is fed elapsed seconds. A subclass
 * says how the change is worked out, what the in-between position is, where the end lies and how
 * long a given speed takes. This class keeps the running total and decides when the end is
 * reached. Each set of Position raises PositionChanged, so a subclass that sets Position in
 * UpdatePosition gives listeners one call per update, the last one at the end.
 */
using System;

namespace Metis.Tween
{
    /// <summary>
    /// Moves a value from one end to the other over a duration; once the duration has passed it stands at the end and is Finished.
    /// </summary>
    public abstract class BaseTweener<T>
    {
        protected T from;
        protected T change;
        protected float duration;
        protected float elapsed;
        protected TweeningFunction tweeningFunction;

        private T _position;

        public event Action<T> PositionChanged;

        public T Position {
            get { return _position; }
            protected set
            {
                _position = value;
                if (PositionChanged != null) {
                    PositionChanged(value);
                }
            }
        }

        public bool Finished { get; private set; }

        protected BaseTweener(TweeningFunction tweeningFunction)
        {
            this.tweeningFunction = tweeningFunction;
        }

        protected BaseTweener(T from, T to, float duration, TweeningFunction tweeningFunction)
            : this(tweeningFunction)
        {
            this.from = from;
            // Set through the field, so creating a tweener raises no PositionChanged.
            _position = from;
            change = CalculateChange(to, from);
            this.duration = duration;
        }

        protected BaseTweener(T from, T to, TweeningFunction tweeningFunction, float speed)
            : this(from, to, 0, tweeningFunction)
        {
            // The chained constructor has already stored change, with a duration of 0, and this
            // override needs change to turn a speed into seconds.
            duration = CalculateDurationFromSpeed(speed);
        }

        public void Update(float elapsed)
        {
            if (Finished) {
                return;
            }

            this.elapsed += elapsed;
            // The end is found by total time, not by the number of updates: with duration 2,
            // updates of 1 and 1.5 give totals of 1 and 2.5, and the second snaps to the end. Once
            // Finished is set, later updates do nothing.
            if (this.elapsed >= duration) {
                Finished = true;
                Position = CalculateEndPosition();
            }
            else {
                UpdatePosition(this.elapsed, from, change, duration);
            }
        }

        protected abstract void UpdatePosition(float elapsed, T from, T change, float duration);
        protected abstract T CalculateChange(T to, T from);
        protected abstract T CalculateEndPosition();
        protected abstract float CalculateDurationFromSpeed(float speed);
    }
}
