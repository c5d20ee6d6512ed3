/*
 * Tweens a two-dimensional vector by easing X and Y separately with the same tweening function and
 * a shared duration. The constructors take a duration in seconds, a TimeSpan converted to seconds,
 * or a speed from which the base type derives the duration.
 */
using System;
using Metis.System.Framework;
using System.Linq;

namespace Metis.Tween
{
	public class Vector2Tweener : BaseTweener<Vector2>
	{
		public Vector2Tweener(Vector2 from, Vector2 to, float duration, TweeningFunction tweeningFunction) : base(from, to, duration, tweeningFunction)
		{
		}

		public Vector2Tweener(Vector2 from, Vector2 to, TimeSpan duration, TweeningFunction tweeningFunction) : base(from, to, (float)duration.TotalSeconds, tweeningFunction)
		{
		}
		
		public Vector2Tweener(TweeningFunction tweeningFunction) : base(tweeningFunction)
		{
		}

		public Vector2Tweener(Vector2 from, Vector2 to, TweeningFunction tweeningFunction, float speed) : base(from, to, tweeningFunction, speed)
		{
		}

		protected override void UpdatePosition(float elapsed, Vector2 from, Vector2 change, float duration)
		{
			Position = new Vector2(tweeningFunction(elapsed, from.X, change.X, duration), tweeningFunction(elapsed, from.Y, change.Y, duration));
		}

		protected override Vector2 CalculateChange(Vector2 to, Vector2 from)
		{
			return to - from;
		}

		protected override Vector2 CalculateEndPosition()
		{
			return from + change;
		}

		protected override float CalculateDurationFromSpeed(float speed)
		{
			// Duration is distance over speed: from (0,0) to (30,40) the change has length 50, so
			// a speed of 25 gives 2 seconds.
			return change.Length() / speed;
		}
	}
}
