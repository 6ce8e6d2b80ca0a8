/*
 * Combines each user's live gateway status, contact entry and optional fixed map position into one
 * DispatchSubscriberStatus, then republishes changes to listeners. Gateway changes enter through
 * the three handlers wired in the constructor. Each affected user is rebuilt by GetUserStatus and
 * reported as a change when a merged status exists, or as a removal when neither a contact nor a
 * gateway status remains. Replacing or clearing the contact list reports every old or new contact
 * the same way. Fixed locations are read on every GetUserStatus call, so SetFixedLocations takes
 * effect at the next rebuild of a user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TurboVUi;

namespace DispatchCore.UserManager
{
    /// <summary>
    /// Fixed map position for one radio id; SetFixedLocations keeps it only when lat and lon are
    /// not both zero.
    /// </summary>
    public class FixedLocationContact
    {
        public uint RadioId;
        public float Lat;
        public float Lon;

        public FixedLocationContact(uint radioId, float lat, float lon)
        {
            RadioId = radioId;
            Lat = lat;
            Lon = lon;
        }
    }

    public class DispatchSubscriberList
    {
        /// <summary>
        /// Fixed positions keyed by a radio-id User. Only SetFixedLocations fills this, and every
        /// GetUserStatus call reads it.
        /// </summary>
        private UserHash<FixedLocationContact> callboxList = new UserHash<FixedLocationContact>();

        public event OnDispatchSubscriberStatusChangeDel OnStatusChange;
        public event OnDispatchSubscribersStatusesChangeDel OnStatusesChange;
        public event OnDispatchSubscriberStatusRemoveDel OnStatusRemove;
        public event OnDispatchSubscribersStatusesRemoveDel OnStatusesRemove;
        public event OnDispatchClientRemoveDel OnClientRemove;

        public GatewaySubscriberList GatewayList { get; private set; }
        public ContactSubscriberList ContactList { get; private set; }

        public DispatchSubscriberList(GatewaySubscriberList gatewayList)
        {
            if (gatewayList == null)
            {
                throw new ArgumentNullException("gatewayList");
            }

            // Starts with an empty contact list so GetUserStatus and ClearContacts can use
            // ContactList before SetContacts is ever called.
            ContactList = new ContactSubscriberList(new ContactSubscriber[0], null);

            GatewayList = gatewayList;
            // These subscriptions are the only way gateway changes reach this class's listeners.
            // The handlers rebuild each user instead of forwarding the gateway status as it
            // stands.
            GatewayList.OnSubscriberStatusChange += GatewayList_OnSubscriberStatusChange;
            GatewayList.OnSubscribersStatusesChange += GatewayList_OnSubscribersStatusesChange;
            GatewayList.OnClientUserRemove += GatewayList_OnClientUserRemove;
        }

        private void GatewayList_OnClientUserRemove(User user)
        {
            // Only users flagged isClient are forwarded; other removals end here.
            if (OnClientRemove != null && user.isClient)
                OnClientRemove(user);
        }

        private void GatewayList_OnSubscriberStatusChange(GatewaySubscriberStatus status)
        {
            RaiseEvent(status.User);
        }

        private void GatewayList_OnSubscribersStatusesChange(GatewaySubscriberStatus[] statuses)
        {
            List<User> users = new List<User>();
            for (int i = 0; i < statuses.Length; i++)
            {
                users.Add(statuses[i].User);
            }
            // Rebuilding through RaiseEventForMultiple lets a gateway batch reach listeners as one
            // array when a batch handler is attached.
            RaiseEventForMultiple(users.ToArray());
        }

        /// <summary>
        /// Builds a new merged status on every call. A null or unknown user throws. A user with
        /// neither a contact nor a gateway status yields null, which RaiseEvent and
        /// RaiseEventForMultiple report as a removal.
        /// </summary>
        public DispatchSubscriberStatus GetUserStatus(User user)
        {
            if (user == null)
            {
                throw new System.ArgumentNullException("user");
            }

            if (user.IsUnknown)
            {
                throw new System.ArgumentException("user.id == 0");
            }

            ContactSubscriber contact = ContactList.GetContact(user);
            GatewaySubscriberStatus gatewayStatus = GatewayList.GetUserStatus(user);

            if (contact == null && gatewayStatus == null)
            {
                return null;
            }

            DispatchSubscriberStatus status = new DispatchSubscriberStatus(gatewayStatus, contact);
            // A non-null entry overrides the gateway position. For example, a callbox stored at
            // 51.5, -0.1 reports those coordinates and speed 0 even when the gateway holds a GPS
            // fix.
            FixedLocationContact fixedLoc = callboxList[user];
            if (fixedLoc != null)
            {
                status.SetFixedLocation(fixedLoc.Lat, fixedLoc.Lon);
            }

            return status;
        }

        private void RaiseEvent(User user)
        {
            // Runs outside the try, so a null or unknown user throws to the caller instead of
            // being swallowed.
            DispatchSubscriberStatus status = GetUserStatus(user);
            // An exception from a listener stops the remaining notification for this call but
            // never reaches the gateway event that triggered it.
            try
            {
                if (status != null)
                {
                    if (OnStatusChange != null)
                        OnStatusChange(status);
                }
                else
                {
                    if (OnStatusRemove != null)
                        OnStatusRemove(user);
                }
            }
            catch
            {
                // To prevent red MainWindow buttons
            }
        }

        /// <summary>
        /// Splits users into those with a merged status and those without. The array events are
        /// preferred, with a fallback to one call per user when only the single-item event is
        /// attached. For example, three users where one has no contact and no gateway status give a
        /// two-item change and a one-item removal.
        /// </summary>
        private void RaiseEventForMultiple(User[] users)
        {
            List<DispatchSubscriberStatus> statuses = new List<DispatchSubscriberStatus>();
            List<User> remove = new List<User>();

            for (int i = 0; i < users.Length; i++)
            {
                DispatchSubscriberStatus status = GetUserStatus(users[i]);
                if (status != null)
                {
                    statuses.Add(status);
                }
                else
                {
                    remove.Add(users[i]);
                }
            }

            try
            {
                if (statuses.Count() > 0)
                {
                    if (OnStatusesChange != null)
                        OnStatusesChange(statuses.ToArray());
                    else if (OnStatusChange != null)
                    {
                        for (int i = 0; i < statuses.Count; i++)
                        {
                            OnStatusChange(statuses[i]);
                        }
                    }
                }
                if (remove.Count() > 0)
                {
                    if (OnStatusesRemove != null)
                        OnStatusesRemove(remove.ToArray());
                    else if (OnStatusRemove != null)
                    {
                        for (int i = 0; i < remove.Count; i++)
                        {
                            OnStatusRemove(remove[i]);
                        }
                    }
                }
            }
            catch
            {
                // To prevent red MainWindow buttons
            }
        }

        /// <summary>
        /// ClearContacts first reports the old contacts, then every contact in the new list is
        /// reported. The batch path is taken only when both array events are attached. Otherwise
        /// each user goes through RaiseEvent, which still reaches listeners that attached only one
        /// of the array events.
        /// </summary>
        public void SetContacts(ContactSubscriberList contactList)
        {
            if (contactList == null)
            {
                throw new System.ArgumentNullException("contactList");
            }

            ClearContacts();

            ContactList = contactList;

            if (OnStatusesChange != null && OnStatusesRemove != null)
            {
                List<User> users = new List<User>();
                IEnumerable<ContactSubscriber> contacts = contactList.GetAllContacts();
                foreach (ContactSubscriber c in contacts)
                {
                    users.Add(c.User);
                }
                RaiseEventForMultiple(users.ToArray());
            }
            else
            {
                IEnumerable<ContactSubscriber> contacts = contactList.GetAllContacts();
                foreach (ContactSubscriber c in contacts)
                {
                    RaiseEvent(c.User);
                }
            }
        }

        /// <summary>
        /// Replaces all fixed positions without raising events, so listeners see them only when a
        /// user is next rebuilt. Entries with both coordinates zero are skipped because
        /// SetFixedLocation rejects that pair: (0, 12.5) is kept while (0, 0) is not.
        /// </summary>
        public void SetFixedLocations(IEnumerable<FixedLocationContact> callboxes)
        {
            callboxList.Clear();
            foreach (FixedLocationContact loc in callboxes)
            {
                if (loc.Lat != 0 || loc.Lon != 0)
                {
                    User user = User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, loc.RadioId, "");
                    callboxList[user] = loc;
                }
            }
        }

        /// <summary>
        /// The old contacts are taken before ContactList is replaced, and each is then rebuilt
        /// against the empty list. A user still known to the gateway is reported as changed, and
        /// one known only from its contact is reported as removed.
        /// </summary>
        public void ClearContacts()
        {
            IEnumerable<ContactSubscriber> contacts = ContactList.GetAllContacts();
            ContactList = new ContactSubscriberList(new ContactSubscriber[0], null);
            if (OnStatusesChange != null && OnStatusesRemove != null)
            {
                List<User> users = new List<User>();
                foreach (ContactSubscriber c in contacts)
                {
                    users.Add(c.User);
                }
                RaiseEventForMultiple(users.ToArray());
            }
            else
            {
                foreach (ContactSubscriber c in contacts)
                {
                    RaiseEvent(c.User);
                }
            }
        }

        /// <summary>
        /// Overwrites the given User's name with the merged alias. Unknown users and users with no
        /// status are left untouched. When there is no contact, the alias falls back to the gateway
        /// user's own name.
        /// </summary>
        public void ApplyAlias(User user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            if (!user.IsUnknown)
            {
                DispatchSubscriberStatus status = GetUserStatus(user);
                if (status != null)
                {
                    user.name = status.Alias; // Assign alias to dispatch user 
                }
            }
        }

        /// <summary>
        /// Lazily yields one status per distinct user known to the gateway or the contact list. The
        /// UserHash of flags removes duplicates, so a user present in both appears once. Each
        /// status is built as it is enumerated.
        /// </summary>
        public IEnumerable<DispatchSubscriberStatus> GetAllUserStatuses()
        {
            UserHash<bool> userHash = new UserHash<bool>();
            foreach (GatewaySubscriberStatus status in GatewayList.GetAllUserStatus())
            {
                userHash[status.User] = true;
            }

            foreach (ContactSubscriber contact in ContactList.GetAllContacts())
            {
                userHash[contact.User] = true;
            }

            foreach (User hashUser in userHash.GetAllUsers())
            {
                DispatchSubscriberStatus status = GetUserStatus(hashUser);
                if (status != null)
                {
                    yield return status;
                }
            }
        }
    }
}
