/*
 * Wraps one object and uses a private marker instance to tell an unset value apart from a stored
 * null, so GetValue can cast the value and throw when it is unset or mistyped.
 */
using UnityEngine;

namespace Assets.Scripts.Events
{
    public sealed class CustomObject
    {
        private class NotSet
        {
        }

        private object _val;

        public CustomObject(object val)
        {
            _val = val;
        }

        /// <summary>
        /// Empty holds the marker, so ContainsValue returns false for it, and every caller shares
        /// this one instance.
        /// </summary>
        private static CustomObject _empty = new CustomObject(new NotSet());

        public static CustomObject Empty
        {
            get
            {
                return _empty;
            }
        }

        public object Sender
        {
            get;
            set;
        }

        public T GetValue<T>() where T : class
        {
            if (_val is NotSet)
            {
                throw new UnityException("Trying to get value as " + typeof(T) + ", but value is not set!");
            }

            T val = _val as T;

            // A null cast result from a non-null value means a type mismatch, while a stored null
            // is returned as null.
            if (val == null && _val != null)
            {
                throw new UnityException("Trying to get value as " + typeof(T) + ", but value is of type " + _val.GetType() + "!");
            }

            return val;
        }

        public bool ContainsValue()
        {
            return !(_val is NotSet);
        }

        public bool ContainsValue<T>()
        {
            return _val is T;
        }
    }
}
