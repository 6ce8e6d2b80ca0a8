using System;
using System.Collections.Generic;
using System.Timers;

namespace Shared
{
    public class ExpirableDictionary<K, V>
    {
        private Dictionary<K, ExpirableListItemContainer<K, V>> dictionary = new Dictionary<K, ExpirableListItemContainer<K, V>>();
        public event OnItemExpireDel<K, V> OnItemExpired;

        #region Constructors/Init

        public ExpirableDictionary()
        {
        }

        #endregion Constructors/Init

        public void Clear()
        {
            lock (this)
            {
                foreach (ExpirableListItemContainer<K, V> itemContainer in dictionary.Values)
                {
                    itemContainer.Dispose();
                }

                dictionary.Clear();
            }
        }

        public K[] GetKeys()
        {
            lock (this)
            {
                List<K> list = new List<K>(dictionary.Keys);
                return list.ToArray();
            }
        }

        public V[] GetValues()
        {
            lock (this)
            {
                List<V> list = new List<V>();
                foreach (ExpirableListItemContainer<K, V> tmp in dictionary.Values)
                {
                    list.Add(tmp.Value);
                }
                return list.ToArray();
            }
        }

        public int Count()
        {
            lock (this)
            {
                return dictionary.Count;
            }
        }

        public void AddItem(K key, V value, TimeSpan itemLifeSpan)
        {
            lock (this)
            {
                if (ContainsKey(key))
                {
                    RemoveItem(key);
                }
                ExpirableListItemContainer<K, V> item = new ExpirableListItemContainer<K, V>(
                                                            key, value, itemLifeSpan,
                                                            new Action<ExpirableListItemContainer<K, V>>(this.ExpireItem));
                dictionary.Add(key, item);
            }
        }

        public void ResetItemLifeSpan(K key, TimeSpan itemLifeSpan)
        {
            lock (this)
            {
                if (ContainsKey(key))
                {
                    dictionary[key].ResetLifeSpan(itemLifeSpan);
                }
            }
        }

        public bool ContainsKey(K key)
        {
            lock (this)
            {
                return dictionary.ContainsKey(key);
            }
        }

        public V GetValue(K key)
        {
            lock (this)
            {
                if (ContainsKey(key))
                {
                    return dictionary[key].Value;
                }
            }
            return default(V);
        }

        public void RemoveItem(K key)
        {
            RemoveItem_Internal(key);
        }

        private void RemoveItem_Internal(K key)
        {
            lock (this)
            {
                if (ContainsKey(key))
                {
                    dictionary[key].Dispose();
                    dictionary.Remove(key);
                }
            }
        }

        private void ExpireItem(ExpirableListItemContainer<K, V> itemContainer)
        {
            if (itemContainer != null)
            {
                bool expireItem = true;

                if (OnItemExpired != null)
                {
                    OnItemExpired(itemContainer.Key, itemContainer.Value, ref expireItem);
                }

                lock (this)
                {
                    // A stale timer of an item that AddItem has since replaced leaves the new item alone.
                    ExpirableListItemContainer<K, V> current;
                    if (expireItem && dictionary.TryGetValue(itemContainer.Key, out current) && current == itemContainer)
                    {
                        RemoveItem_Internal(itemContainer.Key);
                    }
                }
            }
        }
    }

    class ExpirableListItemContainer<K, V> : IDisposable
    {
        public K Key { get; private set; }
        public V Value { get; private set; }
        private Action<ExpirableListItemContainer<K, V>> expiredCallback;
        private System.Timers.Timer timer = new System.Timers.Timer();

        public ExpirableListItemContainer(K key, V value, TimeSpan lifeSpan,
                                            Action<ExpirableListItemContainer<K, V>> expiredCallback)
        {
            this.Key = key;
            this.Value = value;
            this.expiredCallback = expiredCallback;
            timer.Elapsed += new ElapsedEventHandler(this.Timer_Elapsed);
            timer.AutoReset = false;
            ResetLifeSpan(lifeSpan);
        }

        #region IDisposable Members

        public void Dispose()
        {
            timer.Elapsed -= new ElapsedEventHandler(this.Timer_Elapsed);
            timer.Dispose();
        }

        #endregion

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            timer.Stop();
            expiredCallback(this);
        }

        public void ResetLifeSpan(TimeSpan lifeSpan)
        {
            timer.Stop();
            timer.Interval = lifeSpan.TotalMilliseconds;
            timer.Start();
        }
    }
}
