/*
 * Keeps values per user where every access locks the backing dictionary. UserHash keys one
 * dictionary by User objects, while MobileUserHash keys by the numeric id and keeps a second
 * dictionary holding the host address and user each value arrived with. In MobileUserHash,
 * TrySetValue fills both dictionaries and Remove clears both under the same lock, so the two hold
 * the same ids. Reads of a missing key give default(T). The methods returning collections copy
 * keys or values into a list under the lock, so callers iterate over the copy without holding it.
 */
using System.Collections.Generic;
using System.Linq;

namespace TurboVUi
{
    /// <summary>
    /// Values keyed by user, matched by the user's id and kind (User.Equals). Reading a missing
    /// user gives the default value; the enumerations are copies, safe while others write.
    /// </summary>
    public class UserHash<T>
    {
        /// <summary>
        /// Doubles as the lock object for every member, so each read or write runs alone.
        /// </summary>
        private readonly Dictionary<User, T> hash = new Dictionary<User, T>();

        public T this[User user]
        {
            get
            {
                lock (hash)
                {
                    T value;
                    hash.TryGetValue(user, out value);
                    return value;
                }
            }
            // Assigning adds the user, or overwrites the value already stored for an equal user.
            set { SetValue(user, value); }
        }

        public void SetValue(User user, T value)
        {
            lock (hash)
                hash[user] = value;
        }

        public bool ContainsKey(User user)
        {
            lock (hash)
                return hash.ContainsKey(user);
        }

        public bool Remove(User user)
        {
            lock (hash)
                return hash.Remove(user);
        }

        public void Clear()
        {
            lock (hash)
                hash.Clear();
        }

        public IEnumerable<T> GetValues()
        {
            lock (hash)
                return hash.Values.ToList();
        }

        public IEnumerable<User> GetAllUsers()
        {
            lock (hash)
                return hash.Keys.ToList();
        }
    }

    /// <summary>
    /// Values for mobile app users, keyed by user id, each remembered with the address of the
    /// gateway host it was reported through.
    /// </summary>
    public class MobileUserHash<T>
    {
        private readonly Dictionary<ulong, T> hash = new Dictionary<ulong, T>();
        /// <summary>
        /// Client host address and user for each id in hash, written and removed only together with
        /// it under the lock of hash.
        /// </summary>
        private readonly Dictionary<ulong, KeyValuePair<string, PCUserEx>> hosts = new Dictionary<ulong, KeyValuePair<string, PCUserEx>>();

        public T this[User user]
        {
            // Looks up by id alone, so any User with that id finds the value, whatever its kind.
            get { return GetValueForUserId(user.id); }
        }

        public T GetValueForUserId(ulong id)
        {
            T value;
            TryGetValue(id, out value);
            return value;
        }

        public bool TryGetValue(User user, out T value)
        {
            return TryGetValue(user.id, out value);
        }

        private bool TryGetValue(ulong id, out T value)
        {
            lock (hash)
                return hash.TryGetValue(id, out value);
        }

        /// <summary>
        /// False when the user id is already held.
        /// </summary>
        public bool TrySetValue(string clientHostAddress, PCUserEx user, T value)
        {
            lock (hash)
            {
                // An existing id keeps its value and host, so the first report wins; to replace it
                // a caller must Remove first.
                if (hash.ContainsKey(user.id))
                    return false;
                hash[user.id] = value;
                hosts[user.id] = new KeyValuePair<string, PCUserEx>(clientHostAddress, user);
                return true;
            }
        }

        public bool Remove(ulong id)
        {
            lock (hash)
            {
                // An unknown id is ignored here, and the result returned is that of hash alone,
                // since both hold the same ids.
                hosts.Remove(id);
                return hash.Remove(id);
            }
        }

        public IEnumerable<T> GetValues()
        {
            lock (hash)
                return hash.Values.ToList();
        }

        public IEnumerable<PCUserEx> GetMobileUsersForClientHostAddress(string clientHostAddress)
        {
            lock (hash)
                return hosts.Values.Where(h => h.Key == clientHostAddress).Select(h => h.Value).ToList();
        }
    }
}
