/*
 * Holds one value or none: HasValue tells which, and Value throws InvalidOperationException naming
 * T when there is none. ToMaybe turns null into an empty instance and anything else into a filled
 * one.
 */
using System;

namespace Metis.System.Monads
{
    public class Maybe<T>
    {
        private readonly T _value;

        public static Maybe<T> Empty {
            get { return new Maybe<T>(); }
        }

        public bool HasValue { get; private set; }

        public T Value {
            get
            {
                if (!HasValue) {
                    throw new InvalidOperationException("Maybe<" + typeof(T).Name + "> has no value");
                }
                return _value;
            }
        }

        private Maybe()
        {
        }

        internal Maybe(T value)
        {
            _value = value;
            HasValue = true;
        }
    }

    public static class MaybeExtensions
    {
        public static Maybe<T> ToMaybe<T>(this T value)
        {
            // T comes from the argument's static type, so a caller casts first to get a Maybe of
            // an interface.
            return value == null ? Maybe<T>.Empty : new Maybe<T>(value);
        }
    }
}
