/*
 * Merges one user's gateway status with that user's contact entry into a read-only view, plus an
 * optional fixed position that overrides the live one. The constructor fills a missing side with a
 * placeholder built from the other side's User, so getters can read both fields without null
 * checks. hasContact and hasGatewayStatus remember which sides were real. Availability, emergency
 * and call activity come from the gateway side and group names from the contact side. Alias and
 * assigned gateway are chosen by precedence between the two.
 */
using System;
using TurboVUi;

namespace DispatchCore.UserManager
{
    public class DispatchSubscriberStatus
    {
        private readonly GatewaySubscriberStatus gatewayUserStatus;
        private readonly ContactSubscriber contact;
        /// <summary>
        /// True only when a real contact or gateway status was passed in; placeholders do not
        /// count. These flags decide Alias and AssignedGatewayEndPoint.
        /// </summary>
        private readonly bool hasContact;
        private readonly bool hasGatewayStatus;
        private float fixedLat;
        private float fixedLon;

        /// <summary>
        /// The constructor leaves contact non-null, so the User always comes from the contact side;
        /// with no real contact, that is the gateway user. The getter writes Alias into that User's
        /// name, so reading it changes the shared User object.
        /// </summary>
        public User User
        {
            get
            {
                User user = null;

                if (contact != null)
                {
                    user = contact.User;
                }
                else if (gatewayUserStatus != null)
                {
                    user = gatewayUserStatus.User;
                }
                else
                {
                    throw new Exception("Should never get here.");
                }

                user.name = Alias;

                return user;
            }
        }

        public bool HasFixedLocation { get; private set; }

        public DispatchSubscriberStatus(GatewaySubscriberStatus gatewayStatus, ContactSubscriber contact)
        {
            if (gatewayStatus == null && contact == null)
            {
                throw new ArgumentNullException("gatewayStatus, Contact");
            }

            // Both sides must describe the same user; a mismatch throws instead of producing a
            // mixed status.
            if (gatewayStatus != null && contact != null && !gatewayStatus.User.IsEqualTo(contact.User))
            {
                throw new Exception("Users do not match");
            }

            hasContact = contact != null;
            hasGatewayStatus = gatewayStatus != null;
            if (gatewayStatus == null)
            {
                // Placeholder gateway status for a contact-only user, so live flags and position
                // read from a new InternalGatewaySubscriberStatus for that user.
                gatewayStatus = new GatewaySubscriberStatus(new InternalGatewaySubscriberStatus(contact.User));
            }

            if (contact == null)
            {
                // Placeholder contact with an empty alias. Because hasContact stays false, Alias
                // uses the gateway user's name instead.
                contact = new ContactSubscriber(gatewayStatus.User, "", null, null);
            }

            this.contact = contact;
            gatewayUserStatus = gatewayStatus;
        }

        public DispatchSubscriberStatus(GatewaySubscriberStatus gatewayStatus) : this(gatewayStatus, null)
        { }

        public DispatchSubscriberStatus(ContactSubscriber contact) : this(null, contact)
        { }


        /// <summary>
        /// The pair (0, 0) is rejected, which matches DispatchSubscriberList.SetFixedLocations
        /// skipping such entries before it calls here.
        /// </summary>
        public void SetFixedLocation(float lat, float lon)
        {
            if (lat == 0 && lon == 0)
            {
                throw new ArgumentException("lat and lon cannot not be 0");
            }

            HasFixedLocation = true;
            fixedLat = lat;
            fixedLon = lon;
        }


        public bool IsAvailable
        {
            get
            {
                return gatewayUserStatus.IsAvailable;
            }
        }
        public DateTime LastUpdated
        {
            get
            {
                return gatewayUserStatus.LastUpdated;
            }
        }
        public float Latitude
        {
            get
            {
                if (HasFixedLocation)
                {
                    return fixedLat;
                }
                else
                {
                    return gatewayUserStatus.Latitude;
                }
            }
        }
        public float Longitude
        {
            get
            {
                if (HasFixedLocation)
                {
                    return fixedLon;
                }
                else
                {
                    return gatewayUserStatus.Longitude;
                }
            }
        }
        /// <summary>
        /// A fixed position is treated as stationary, so speed is 0 whatever the gateway reports.
        /// </summary>
        public float Speed
        {
            get
            {
                return HasFixedLocation ? 0f : gatewayUserStatus.Speed;
            }
        }
        public bool IsGpsLocating
        {
            get
            {
                return gatewayUserStatus.IsGpsLocating;
            }
        }
        public bool HasEmergency
        {
            get
            {
                return gatewayUserStatus.HasEmergency;
            }
        }
        public bool HasCallAlert
        {
            get
            {
                return gatewayUserStatus.HasCallAlert;
            }
        }
        public bool IsReceiving
        {
            get
            {
                return gatewayUserStatus.IsReceiving;
            }
        }
        public bool IsTransmitting
        {
            get
            {
                return gatewayUserStatus.IsTransmitting;
            }
        }
        public bool IsHangtime
        {
            get
            {
                return gatewayUserStatus.IsHangtime;
            }
        }
        public string[] GroupNames
        {
            get
            {
                return contact.GroupNames;
            }
        }
        /// <summary>
        /// A real contact's alias wins even when it is empty; only without one is the gateway
        /// user's name used.
        /// </summary>
        public string Alias
        {
            get
            {
                if (hasContact)
                {
                    return contact.Alias;
                }
                else if (hasGatewayStatus)
                {
                    return gatewayUserStatus.User.name;
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Prefers a real contact's assigned gateway, then the host of the client recorded on the
        /// gateway status, else null.
        /// </summary>
        public TurboVUiEndPoint AssignedGatewayEndPoint
        {
            get
            {
                if (hasContact && contact.AssignedGateway != null)
                {
                    return contact.AssignedGateway;
                }
                else if (hasGatewayStatus && gatewayUserStatus.Client != null)
                {
                    return gatewayUserStatus.Client.Host;
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
