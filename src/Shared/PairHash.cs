using System;
using System.Collections.Generic;
using System.Collections;

namespace Shared
{
    public class PairHash<T, R>
    {
        private Hashtable THash = new Hashtable();
        private Hashtable RHash = new Hashtable();

        /// <summary>
	    /// Constructor
	    /// </summary>
	    public PairHash()
	    {
		    Clear();
	    }
        /// <summary>
        /// Clears all the items in the list.
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                THash.Clear();
                RHash.Clear();
            }
        }
        /// <summary>
        /// Adds a paired item to the list.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="r"></param>
        public void Add(T t, R r)
        {
            lock (this)
            {
                if (t != null && r != null)
                {
                    // Drops the old pairs of either item, so both tables stay matched.
                    if (THash.ContainsKey(t)) RHash.Remove(THash[t]);
                    if (RHash.ContainsKey(r)) THash.Remove(RHash[r]);
                    THash[t] = r;
                    RHash[r] = t;
                }
            }
        }
        /// <summary>
        /// Removes a pair match from the list. The item can be the one in the pair pair
        /// </summary>
        /// <param name="t"></param>
        public void Remove(T t)
        {
            lock (this)
            {
                R r = Get(t);
                if (t != null) THash.Remove(t);
                if (r != null) RHash.Remove(r);
            }
        }
        /// <summary>
        /// Removes a pair match from the list. The item can be the one in the pair pair
        /// </summary>
        /// <param name="r"></param>
        public void Remove(R r)
        {
            lock (this)
            {
                T t = Get(r);
                if (t != null) THash.Remove(t);
                if (r != null) RHash.Remove(r);
            }
        }
        /// <summary>
        /// Returns the matching item in the pair for the passed in item.
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public R Get(T t)
        {
            if (t == null)
                throw new ArgumentNullException("Key cannot be null.");
            lock (this)
            {
                return (R)THash[t];
            }
        }
        /// <summary>
        /// Returns the matching item in the pair for the passed in item.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public T Get(R r)
        {
            if (r == null)
                throw new ArgumentNullException("Key cannot be null.");
            lock (this)
            {
                return (T)RHash[r];
            }
        }
    }
}
