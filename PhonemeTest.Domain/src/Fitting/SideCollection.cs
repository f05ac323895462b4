/*
 * Stores at most one item per side, left and right, and reads and writes them through the Side
 * indexer or the Left and Right properties, which share the same two fields. Enumeration yields
 * left before right and skips a side that is null, so it returns zero, one or two items.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Domain.Fitting
{
    public class SideCollection<T> : ISideCollection<T> where T : class
    {
        #region Fields

        private T _left;
        private T _right;

        #endregion

        #region IEnumerable Members

        public IEnumerator<T> GetEnumerator()
        {
            // The iterator runs lazily, so it reads the fields when enumerated, not when
            // GetEnumerator is called; assigning null to a side drops it from enumeration.
            if (_left != null)
            {
                yield return _left;
            }

            if (_right != null)
            {
                yield return _right;
            }

            yield break;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ISideCollection<T> Members

        public T this[Side side]
        {
            get
            {
                switch (side)
                {
                    case Side.Left:
                        {
                            return _left;
                        }
                    case Side.Right:
                        {
                            return _right;
                        }
                    default:
                        {
                            // Only Left and Right are accepted; any other Side value, such as an
                            // out-of-range cast, throws on both get and set.
                            throw new ArgumentOutOfRangeException("side");
                        }
                }
            }
            set
            {
                switch (side)
                {
                    case Side.Left:
                        {
                            _left = value;
                            break;
                        }
                    case Side.Right:
                        {
                            _right = value;
                            break;
                        }
                    default:
                        {
                            throw new ArgumentOutOfRangeException("side");
                        }
                }
            }
        }

        public T Left
        {
            get { return _left; }
            set { _left = value; }
        }

        public T Right
        {
            get { return _right; }
            set { _right = value; }
        }

        #endregion
    }
}
