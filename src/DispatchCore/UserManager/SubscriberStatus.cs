using System;
using System.Collections.Generic;
using TurboVUi;

namespace DispatchCore.UserManager
{
    /// <summary>
    /// The changeable status of one user as the gateways report it.
    /// </summary>
    public class InternalGatewaySubscriberStatus
    {
        public User User { get; private set; }
        public bool IsAvailable { get; private set; }
        public DateTime LastUpdated { get; private set; }
        public float Latitude { get; private set; }
        public float Longitude { get; private set; }
        public float Speed { get; private set; }
        /// <summary>
        /// The gateway client that last reported this user's availability.
        /// </summary>
        public TurboVUi_Gateway_Client Client { get; private set; }

        public bool HasEmergency;
        public bool HasCallAlert;
        public bool IsGpsLocating;
        public bool IsTransmitting;
        public bool IsReceiving;
        public bool IsHangtime;
        public TurboVUi_Gateway_Client TransmitReceiveStatusClient;

        public InternalGatewaySubscriberStatus(User user)
        {
            User = user;
            LastUpdated = DateTime.MinValue;
            Speed = -1;
        }

        public void ForceUnavailable()
        {
            IsAvailable = false;
        }

        /// <summary>
        /// Takes availability, position and speed from a gateway report; true when any of them changed.
        /// </summary>
        public bool Update(TurboVUi_Gateway_Client client, UserAvailabilityStruct status, bool isCurrent)
        {
            bool available = status.status == USER_AVAILABILITY_STATUS.AVAILABLE;
            float speed = status is UserAvailabilityStructV2 ? ((UserAvailabilityStructV2)status).speed : Speed;
            bool changed = available != IsAvailable || status.latitude != Latitude || status.longitude != Longitude || speed != Speed;
            Client = client;
            IsAvailable = available;
            LastUpdated = status.lastUpdated;
            Latitude = status.latitude;
            Longitude = status.longitude;
            Speed = speed;
            return changed;
        }
    }

    /// <summary>
    /// Read-only view of one user's gateway status.
    /// </summary>
    public class GatewaySubscriberStatus
    {
        private readonly InternalGatewaySubscriberStatus status;

        public GatewaySubscriberStatus(InternalGatewaySubscriberStatus status)
        {
            this.status = status;
        }

        public User User => status.User;
        public bool IsAvailable => status.IsAvailable;
        public DateTime LastUpdated => status.LastUpdated;
        public float Latitude => status.Latitude;
        public float Longitude => status.Longitude;
        public float Speed => status.Speed;
        public bool IsGpsLocating => status.IsGpsLocating;
        public bool HasEmergency => status.HasEmergency;
        public bool HasCallAlert => status.HasCallAlert;
        public bool IsReceiving => status.IsReceiving;
        public bool IsTransmitting => status.IsTransmitting;
        public bool IsHangtime => status.IsHangtime;
        public TurboVUi_Gateway_Client Client => status.Client;
    }

    /// <summary>
    /// One address book entry.
    /// </summary>
    public class ContactSubscriber
    {
        public User User { get; private set; }
        public string Alias { get; private set; }
        public string[] GroupNames { get; private set; }
        public TurboVUiEndPoint AssignedGateway { get; private set; }

        public ContactSubscriber(User user, string alias, string[] groupNames, TurboVUiEndPoint assignedGateway)
        {
            User = user;
            Alias = alias;
            GroupNames = groupNames ?? new string[0];
            AssignedGateway = assignedGateway;
        }
    }

    /// <summary>
    /// The address book, looked up by user.
    /// </summary>
    public class ContactSubscriberList
    {
        private readonly UserHash<ContactSubscriber> contacts = new UserHash<ContactSubscriber>();

        public ContactSubscriberList(ContactSubscriber[] contacts, string[] groupNames)
        {
            foreach (ContactSubscriber c in contacts)
                this.contacts[c.User] = c;
        }

        public ContactSubscriber GetContact(User user)
        {
            return contacts[user];
        }

        public IEnumerable<ContactSubscriber> GetAllContacts()
        {
            return contacts.GetValues();
        }
    }
}
