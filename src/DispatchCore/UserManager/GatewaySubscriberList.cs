/*
 * Tracks the live status of radio and mobile-app users seen by the attached gateway clients,
 * reporting changes through OnSubscriberStatusChange or, for batches, OnSubscribersStatusesChange.
 * Radio users live in userStatusHash. Mobile users live in mobileUserStatusHash, grouped by the
 * reporting client's host address, so a disconnect can drop that host's users. AddClient wires a
 * client's events to handlers that find or create a status, change it and raise an event. A timer
 * marks quiet users unavailable, and the mobile handlers do nothing when the constructor flag is
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TurboVUi;

namespace DispatchCore.UserManager
{
    public class GatewaySubscriberList
    {
        /// <summary>
        /// Radio user statuses. The timeout timer, DisableTransmitReceiveStatusForClient,
        /// ClearEmergency and ClearCallAlert work on this table only.
        /// </summary>
        private readonly UserHash<InternalGatewaySubscriberStatus> userStatusHash;
        /// <summary>
        /// Mobile client statuses keyed by user and grouped by client host address. Entries are
        /// added only through CreateMobileUserStatus and removed only by RemoveUserFromEverywhere.
        /// </summary>
        private readonly MobileUserHash<InternalGatewaySubscriberStatus> mobileUserStatusHash;

        public event OnSubscriberStatusChangeDel OnSubscriberStatusChange;
        public event OnSubscribersStatusesChangeDel OnSubscribersStatusesChange;
        public event OnClientUserRemoveDel OnClientUserRemove;

        /// <summary>
        /// Elapsed runs on a thread-pool thread, so timeout events can arrive on a different thread
        /// from client events.
        /// </summary>
        private System.Timers.Timer timer;

        public TimeSpan SubscriberTimeout { get; set; }

        /// <summary>
        /// When false, every mobile-client handler returns without effect, so mobileUserStatusHash
        /// stays empty.
        /// </summary>
        private bool _showMobileClientsInSubscriberGrid = true;

        public GatewaySubscriberList(bool ShowMobileClientsInSubscriberGrid = true)
        {
            _showMobileClientsInSubscriberGrid = ShowMobileClientsInSubscriberGrid;
            userStatusHash = new UserHash<InternalGatewaySubscriberStatus>();
            mobileUserStatusHash = new MobileUserHash<InternalGatewaySubscriberStatus>();
            SubscriberTimeout = TimeSpan.FromHours(1);
            // The check runs every 10,000 ms, so a timed-out user is noticed up to ten seconds
            // after SubscriberTimeout has passed.
            timer = new System.Timers.Timer(10000);
            timer.Elapsed += SubscriberTimeoutTimer;
            timer.Start();
        }

        /// <summary>
        /// Must be called for a client before its events update this list. The client itself is not
        /// stored; only its events are subscribed.
        /// </summary>
        public void AddClient(ITurboVUiGatewayClient client)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            client.OnImmediateLocationResponse += client_OnImmediateLocationResponse;
            client.OnCallStatusChange += client_OnCallStatusChange;
            client.OnCallAlert += client_OnCallAlert;
            client.OnChangeUserStatus += client_OnChangeUserStatus;
            client.OnChangeMultipleUserStatuses += Client_OnChangeMultipleUserStatuses;
            client.OnChangePcUserExStatus += Client_OnChangePcUserExStatus;
            client.OnChangePcUserStatusUnavailable += Client_OnChangePcUserStatusUnavailable;
            client.OnEmergencyReceive += client_OnEmergencyReceive;
            client.OnRxAudioStreamBegin += Client_OnRxAudioStreamBegin;
            client.OnRxAudioStreamEnd += Client_OnRxAudioStreamEnd;
            client.OnDisconnect += Client_OnDisconnect;
        }

        /// <summary>
        /// Drops every mobile user registered under the disconnected client's host address. Each
        /// one is marked unavailable and reported as removed.
        /// </summary>
        void Client_OnDisconnect(TurboVUi_Gateway_Client client, bool trialExpired)
        {
            if (_showMobileClientsInSubscriberGrid)
            {
                string clientHostAddress = client.Host.Address.ToString();
                foreach (PCUserEx user in mobileUserStatusHash.GetMobileUsersForClientHostAddress(clientHostAddress))
                    RemoveUserFromEverywhere(client, user);
            }
        }

        void Client_OnRxAudioStreamEnd(TurboVUi_Gateway_Client sender, AudioStreamEndMsg msg)
        {
            if (_showMobileClientsInSubscriberGrid)
            {
                // Looked up by source user id alone, so the end of any stream from a mobile user
                // clears its flags, whichever client reported it.
                InternalGatewaySubscriberStatus userstatus = mobileUserStatusHash.GetValueForUserId(msg.aid.SourceUserId);
                if (userstatus != null)
                {
                    userstatus.IsTransmitting = false;
                    userstatus.IsReceiving = false;
                    userstatus.IsHangtime = false; // all done with the user call
                    userstatus.TransmitReceiveStatusClient = sender;
                    RaiseEvents(userstatus);
                }
            }
        }

        void Client_OnRxAudioStreamBegin(TurboVUi_Gateway_Client sender, AudioStreamBeginMsg msg)
        { 
            if (_showMobileClientsInSubscriberGrid)
            {
                // if it's Rx Audio and it's from a mobile device and it's to this user, it's a transmit
                if (msg.fromUser.isClient && msg.toUser.isClient && msg.toUser.id == sender.User.id)
                {
                    // A mobile user with no entry is ignored here, because entries are created
                    // only from PC user status messages.
                    InternalGatewaySubscriberStatus userstatus = null;
                    mobileUserStatusHash.TryGetValue(msg.fromUser, out userstatus);

                    if (userstatus != null)
                    {
                        userstatus.IsTransmitting = false;
                        userstatus.IsReceiving = true;
                        userstatus.IsHangtime = false;
                        userstatus.TransmitReceiveStatusClient = sender;
                        RaiseEvents(userstatus);
                    }
                }
            } 
        }

        /// <summary>
        /// Clears the flag only on a radio user already in userStatusHash. Id 0 throws, and an
        /// untracked user is a no-op.
        /// </summary>
        public void ClearEmergency(User user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            if (user.id == 0)
            {
                throw new Exception("user.id == 0");
            }

            InternalGatewaySubscriberStatus userstatus = userStatusHash[user];
            if (userstatus != null)
            {
                userstatus.HasEmergency = false;
                RaiseEvents(userstatus);
            }
        }

        public void ClearCallAlert(User user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            if (user.id == 0)
            {
                throw new Exception("user.id == 0");
            }

            InternalGatewaySubscriberStatus userstatus = userStatusHash[user];
            if (userstatus != null)
            {
                userstatus.HasCallAlert = false;
                RaiseEvents(userstatus);
            }
        }

        /// <summary>
        /// Lazy: radio users come first, then mobile users, each wrapped in a new
        /// GatewaySubscriberStatus as it is enumerated.
        /// </summary>
        public IEnumerable<GatewaySubscriberStatus> GetAllUserStatus()
        {
            foreach (InternalGatewaySubscriberStatus status in userStatusHash.GetValues())
            {
                yield return new GatewaySubscriberStatus(status);
            }
            foreach (InternalGatewaySubscriberStatus status in mobileUserStatusHash.GetValues())
            {
                yield return new GatewaySubscriberStatus(status);
            }
        }

        /// <summary>
        /// Client users are looked up by id in the mobile table only, and others in the radio
        /// table. A missing user gives null, which DispatchSubscriberList treats as having no
        /// gateway status.
        /// </summary>
        public GatewaySubscriberStatus GetUserStatus(User user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            if (user.id == 0)
            {
                throw new ArgumentException("user.id == 0");
            }

            InternalGatewaySubscriberStatus userstatus;
            if (user.isClient)
            {
                userstatus = mobileUserStatusHash.GetValueForUserId(user.id);
            }
            else
            {
                userstatus = userStatusHash[user];
            }

            if (userstatus == null)
            {
                return null;
            }

            return new GatewaySubscriberStatus(userstatus);
        }

        /// <summary>
        /// Always stores a new status under the user, replacing any existing entry, so callers
        /// check for one first as GetOrCreateUserStatus does. Passing raiseEvents as false lets
        /// batch callers report the new status together with the others.
        /// </summary>
        private InternalGatewaySubscriberStatus CreateUserStatus(User user, bool raiseEvents = true)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            if (user.id == 0)
            {
                throw new ArgumentException("user.id == 0");
            }

            InternalGatewaySubscriberStatus status = new InternalGatewaySubscriberStatus(user);
            userStatusHash.SetValue(user, status);

            if (raiseEvents)
            {
                RaiseEvents(status);
            }

            return status;
        }

        /// <summary>
        /// A mobile user missing from its table falls through to CreateUserStatus and lands in the
        /// radio user table, so it is not created per host here; later events find it there again.
        /// </summary>
        private InternalGatewaySubscriberStatus GetOrCreateUserStatus(User user, bool raiseEvents = true)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            if (user.IsUnknown)
            {
                throw new ArgumentException("user is unknown");
            }

            InternalGatewaySubscriberStatus status = null;

            if (user.isClient)
            {
                status = mobileUserStatusHash[user] ?? userStatusHash[user];
            }
            else
            {
                status = userStatusHash[user];
            }
            
            if (status != null)
            {
                return status;
            }
            else
            {
                return CreateUserStatus(user, raiseEvents);
            }
        }


        /// <summary>
        /// Only radio users time out; mobile users leave through unavailable messages or client
        /// disconnects.
        /// </summary>
        private void SubscriberTimeoutTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            foreach (InternalGatewaySubscriberStatus status in userStatusHash.GetValues())
            {
                CheckForSubscriberTimeout(status);
            }
        }

        /// <summary>
        /// Statuses that are already unavailable are skipped, so each quiet user raises one event.
        /// Example: timeout one hour, LastUpdated 10:00 UTC, tick at 11:00:05 gives 1:00:05 ≥ 1:00,
        /// so the user is forced unavailable.
        /// </summary>
        private void CheckForSubscriberTimeout(InternalGatewaySubscriberStatus status)
        {
            if (status.IsAvailable && DateTime.UtcNow - status.LastUpdated >= SubscriberTimeout)
            {
                status.ForceUnavailable();
                RaiseEvents(status);
            }
        }

        private void client_OnChangeUserStatus(TurboVUi_Gateway_Client client, UserAvailabilityStruct newStatus, bool isCurrent)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            if (newStatus == null)
            {
                throw new ArgumentNullException("newStatus");
            }

            processNewUserAvailabilityStatus(client, newStatus, isCurrent);
        }

        private void Client_OnChangeMultipleUserStatuses(TurboVUi_Gateway_Client client, UserAvailabilityStruct[] newStatuses, bool isCurrent)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            if (newStatuses == null)
            {
                throw new ArgumentNullException("newStatuses");
            }

            processNewUserAvailabilityStatuses(client, newStatuses, isCurrent);
        }

        /// <summary>
        /// A user with id 0 is ignored without error. A new user raises one event on creation and
        /// another if Update reports a change.
        /// </summary>
        private void processNewUserAvailabilityStatus(TurboVUi_Gateway_Client client, UserAvailabilityStruct newStatus, bool isCurrent)
        {
            if (newStatus.user == null)
            {
                throw new ArgumentNullException("newStatus.user");
            }

            if (newStatus.user.id != 0)
            {
                InternalGatewaySubscriberStatus status = GetOrCreateUserStatus(newStatus.user, true);
                if (status != null)
                {
                    if (status.Update(client, newStatus, isCurrent))
                    {
                        RaiseEvents(status);
                    }
                }
            }
        }

        /// <summary>
        /// Creation events are suppressed. Every status touched by the message is then reported in
        /// one batch, and those that Update reported as changed are reported in a second batch. A
        /// changed user therefore reaches listeners twice.
        /// </summary>
        private void processNewUserAvailabilityStatuses(TurboVUi_Gateway_Client client, UserAvailabilityStruct[] newStatuses, bool isCurrent)
        {
            List<InternalGatewaySubscriberStatus> hashUpdate = new List<InternalGatewaySubscriberStatus>();
            List<InternalGatewaySubscriberStatus> updatedStatus = new List<InternalGatewaySubscriberStatus>();

            for (int i = 0; i < newStatuses.Length; i++)
            {
                UserAvailabilityStruct newStatus = newStatuses[i];
                if (newStatus.user.id != 0)
                {
                    InternalGatewaySubscriberStatus status = GetOrCreateUserStatus(newStatus.user, false);
                    if (status != null)
                    {
                        hashUpdate.Add(status);
        
                        if (status.Update(client, newStatus, isCurrent))
                        {
                            updatedStatus.Add(status);
                        }
                    }
                }
            }
            
            if (hashUpdate.Count() > 0)
            {
                RaiseEventsForMultiple(hashUpdate.ToArray());
            }

            if (updatedStatus.Count > 0)
            {
                RaiseEventsForMultiple(updatedStatus.ToArray());
            }
        }

        /// <summary>
        /// Each listed user is removed from the mobile table and marked unavailable; null entries
        /// are skipped.
        /// </summary>
        private void Client_OnChangePcUserStatusUnavailable(TurboVUi_Gateway_Client client, PCUserExUnavailableMsg msg)
        {
            if (_showMobileClientsInSubscriberGrid)
            {
                if (msg == null)
                {
                    throw new ArgumentNullException("msg");
                }

                if (msg.users == null)
                {
                    throw new ArgumentNullException("msg.users");
                }

                for (int i = 0; i < msg.users.Length; i++)
                {
                    User user = msg.users[i];
                    if (user != null)
                    {
                        RemoveUserFromEverywhere(client, user);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the mobile entry by id, then feeds it an UNAVAILABLE update so listeners see the
        /// change. OnClientUserRemove fires for any client user with a non-zero id, whether or not
        /// an entry existed; DispatchSubscriberList forwards it as OnClientRemove.
        /// </summary>
        private void RemoveUserFromEverywhere(TurboVUi_Gateway_Client client, User user)
        {
            InternalGatewaySubscriberStatus value = null;
            if (mobileUserStatusHash.TryGetValue(user, out value))
            {
                mobileUserStatusHash.Remove(user.id);
                UserAvailabilityStruct status = new UserAvailabilityStruct();
                status.lastUpdated = DateTime.UtcNow;
                status.status = USER_AVAILABILITY_STATUS.UNAVAILABLE;
                status.user = user;
                if (value.Update(client, status, true))
                {                  
                    RaiseEvents(value);
                }
            }
            if (OnClientUserRemove != null && user.isClient && user.id != 0)
                OnClientUserRemove(user);
        }

        /// <summary>
        /// Returns null when TrySetValue refuses the entry. The event is raised only after the
        /// entry is stored.
        /// </summary>
        private InternalGatewaySubscriberStatus CreateMobileUserStatus(string clientHostAddress, PCUserEx pcUserEx)
        {
            if (pcUserEx == null)
            {
                throw new ArgumentNullException("pcUserEx");
            }

            if (pcUserEx.id == 0)
            {
                throw new ArgumentException("pcUserEx.id == 0");
            }

            InternalGatewaySubscriberStatus status = new InternalGatewaySubscriberStatus(pcUserEx);

            if (mobileUserStatusHash.TrySetValue(clientHostAddress, pcUserEx, status))
            {
                RaiseEvents(status);
                return status;
            }

            return null;
        }

        private InternalGatewaySubscriberStatus GetOrCreateMobileUserStatus(string clientHostAddress, PCUserEx pcUserEx)
        {
            if (pcUserEx == null)
            {
                throw new ArgumentNullException("pcUserEx");
            }

            if (pcUserEx.IsUnknown)
            {
                throw new ArgumentException("pcUserEx is unknown");
            }

            InternalGatewaySubscriberStatus status = mobileUserStatusHash[pcUserEx];
            if (status != null)
            {
                return status;
            }
            else
            {
                return CreateMobileUserStatus(clientHostAddress, pcUserEx);
            }
        }

        private void OnChangeMobileUserStatus(TurboVUi_Gateway_Client client, PCUserEx pcUserEx, MobileGpsInfo mobileGpsInfo)
        {
            // A null result from a refused insert skips the update entirely.
            InternalGatewaySubscriberStatus status = GetOrCreateMobileUserStatus(client.Host.Address.ToString(), pcUserEx);

            if (status != null)
            {
                float lat = 0;
                float lon = 0;

                // GPS is used only when both coordinates are non-zero, so lat 0, lon 12.3 is
                // stored as 0, 0. Every message marks the user available with the current UTC
                // time.
                if ((mobileGpsInfo != null) && (mobileGpsInfo.Lat != 0) && (mobileGpsInfo.Lon != 0))
                {
                    lat = mobileGpsInfo.Lat;
                    lon = mobileGpsInfo.Lon;
                }

                UserAvailabilityStruct newStatus = new UserAvailabilityStruct()
                {
                    status = USER_AVAILABILITY_STATUS.AVAILABLE,
                    lastUpdated = DateTime.UtcNow,
                    user = pcUserEx,
                    latitude = lat,
                    longitude = lon
                };

                if (status.Update(client, newStatus, true))
                {
                    RaiseEvents(status);
                }
            }
        }

        private void Client_OnChangePcUserExStatus(TurboVUi_Gateway_Client client, PCUserExAvailableMsg msg)
        {
            if (_showMobileClientsInSubscriberGrid)
            {
                if (msg == null)
                {
                    throw new ArgumentNullException("msg");
                }

                if (msg.users == null)
                {
                    throw new ArgumentNullException("msg.users");
                }

                for (int i = 0; i < msg.users.Length; i++)
                {
                    PCUserEx pcUserEx = msg.users[i];
                    if (pcUserEx.id != 0)
                    {
                        // Only users whose computerUser is exactly "Android" or "IOS" are tracked;
                        // other PC users in the message are ignored.
                        if (pcUserEx.computerUser == "Android" || pcUserEx.computerUser == "IOS")
                        {
                            MobileGpsInfo mobileGpsInfo = null;
                            // gpsInfo is matched to users by index. With three users and two
                            // entries, the third user gets null and is stored at 0, 0.
                            if (msg.gpsInfo.Length >= i + 1)
                            {
                                mobileGpsInfo = msg.gpsInfo[i];
                            }
                            OnChangeMobileUserStatus(client, msg.users[i], mobileGpsInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A new user raises one event on creation and another after the flag is set. The flag
        /// stays until ClearEmergency.
        /// </summary>
        private void client_OnEmergencyReceive(TurboVUi_Gateway_Client sender, User user)
        {
            InternalGatewaySubscriberStatus status = GetOrCreateUserStatus(user, true);
            status.HasEmergency = true;

            RaiseEvents(status);
        }

        private void client_OnCallAlert(TurboVUi_Gateway_Client sender, User user)
        {
            InternalGatewaySubscriberStatus status = GetOrCreateUserStatus(user, true);
            status.HasCallAlert = true;

            RaiseEvents(status);
        }

        /// <summary>
        /// TX and TX_HANG change the called user, while RX and RX_HANG change the calling user;
        /// unknown and all-call users are skipped. Each status records the client, so a later NONE
        /// from that same client resets only the statuses it last touched.
        /// </summary>
        private void client_OnCallStatusChange(TurboVUi_Gateway_Client client, CALL_DIRECTION dir, User toUser, User fromUser, uint group, byte priority)
        {
            if (dir == CALL_DIRECTION.TX)
            {
                if (!toUser.IsUnknown && !toUser.IsAllCall())
                {
                    InternalGatewaySubscriberStatus status = GetOrCreateUserStatus(toUser, true);
                    status.IsTransmitting = true;
                    status.IsReceiving = false;
                    status.IsHangtime = false;
                    status.TransmitReceiveStatusClient = client;

                    RaiseEvents(status);
                }
            }
            else if (dir == CALL_DIRECTION.RX)
            {
                if (!fromUser.IsUnknown && !fromUser.IsAllCall())
                {
                    InternalGatewaySubscriberStatus status = GetOrCreateUserStatus(fromUser, true);
                    status.IsTransmitting = false;
                    status.IsReceiving = true;
                    status.IsHangtime = false;
                    status.TransmitReceiveStatusClient = client;

                    RaiseEvents(status);
                }
            }
            else if (dir == CALL_DIRECTION.TX_HANG)
            {
                if (!toUser.IsUnknown && !toUser.IsAllCall())
                {
                    InternalGatewaySubscriberStatus status = GetOrCreateUserStatus(toUser, true);
                    status.IsTransmitting = false;
                    status.IsReceiving = false;
                    status.IsHangtime = true;
                    status.TransmitReceiveStatusClient = client;

                    RaiseEvents(status);
                }
            }
            else if (dir == CALL_DIRECTION.RX_HANG)
            {
                if (!fromUser.IsUnknown && !fromUser.IsAllCall())
                {
                    InternalGatewaySubscriberStatus status = GetOrCreateUserStatus(fromUser, true);
                    status.IsTransmitting = false;
                    status.IsReceiving = false;
                    status.IsHangtime = true;
                    status.TransmitReceiveStatusClient = client;

                    RaiseEvents(status);
                }
            }
            else if (dir == CALL_DIRECTION.NONE)
            {

                // NONE carries no user, so every radio status last set by this client is reset.
                DisableTransmitReceiveStatusForClient(client);
            }
        }

        private void DisableTransmitReceiveStatusForClient(TurboVUi_Gateway_Client client)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            foreach (InternalGatewaySubscriberStatus status in userStatusHash.GetValues())
            {
                // Casting to object forces a reference comparison, so only the same client
                // instance matches, regardless of any equality operator on the client type.
                if ((object)status.TransmitReceiveStatusClient == (object)client)
                {
                    // Statuses with no flag set are left alone, so no event is raised for them.
                    if (status.IsTransmitting || status.IsReceiving || status.IsHangtime)
                    {
                        status.IsReceiving = false;
                        status.IsTransmitting = false;
                        status.IsHangtime = false;
                        RaiseEvents(status);
                    }
                }
            }
        }

        private void client_OnImmediateLocationResponse(TurboVUi_Gateway_Client sender, ImmediateLocationResponseMsg msg)
        {

            InternalGatewaySubscriberStatus status = GetOrCreateUserStatus(msg.user, true);
            // Any state other than Searching ends locating, and an event is raised even when
            // nothing changed.
            if (msg.state == ImmediateLocationRadioState.Searching)
            {
                status.IsGpsLocating = true;
            }
            else
            {
                status.IsGpsLocating = false;
            }

            RaiseEvents(status);
        }

        /// <summary>
        /// Each listener call gets a new GatewaySubscriberStatus wrapping the live internal status.
        /// </summary>
        private void RaiseEvents(InternalGatewaySubscriberStatus userstatus)
        {
            if (userstatus == null)
            {
                throw new ArgumentNullException("userstatus");
            }

            if (OnSubscriberStatusChange != null)
                OnSubscriberStatusChange(new GatewaySubscriberStatus(userstatus));
        }

        private void RaiseEventsForMultiple(InternalGatewaySubscriberStatus[] userstatuses)
        {
            if (userstatuses == null)
            {
                throw new ArgumentNullException("userstatuses");
            }

            // The array event is used only for more than one status with a listener attached. A
            // single status, or a batch with no array listener, goes through RaiseEvents one at a
            // time.
            if (userstatuses.Length > 1 && OnSubscribersStatusesChange != null)
            {
                List<GatewaySubscriberStatus> returnStatuses = new List<GatewaySubscriberStatus>();
                for (int i = 0; i < userstatuses.Length; i++)
                {
                    GatewaySubscriberStatus status = new GatewaySubscriberStatus(userstatuses[i]);
                    returnStatuses.Add(status);
                }
                
                OnSubscribersStatusesChange(returnStatuses.ToArray());
            }
            else
            {
                // Non multi subscriber handling
                for (int i = 0; i < userstatuses.Length; i++)
                {
                    RaiseEvents(userstatuses[i]);
                }
            }
        }
    }
}
