/*
 * Holds the client's own history event records in two families. The first is under HistoryEvent.
 * The V2 family is under HistoryEventV2, which adds gateway name and address, zone name and
 * channel name strings. Events from the gateway arrive as the GW classes and become these through
 * constructors that call ObjectCloner.CopyFieldsByName, so field names and types here must match
 * theirs. Other events are built with the value constructors. Each class gives GetDetails for a
 * one-line description and IsEqual for a field comparison, while CompareTo orders events by
 * timestamp alone.
 */
using System;
using System.Linq;
using Shared;

namespace TurboVUi
{
    [Serializable()]
    public class HistoryEvent : IComparable<HistoryEvent>
    {
        /// <summary>
        /// Names and types mirror GWHistoryEvent so the copying constructor can match them.
        /// </summary>
        public UInt32 uid = 0;
        public UInt64 gatewayMAC = 0;
        public DateTime timestamp;
        public User user = new User();
        public UInt16 chan = 0;
        public UInt16 zone = 0;


        public HistoryEvent()
        {

        }

        public HistoryEvent(DateTime dt, User user, UInt16 chan, UInt16 zone)
        {
            timestamp = dt;
            this.user = user;
            this.chan = chan;
            this.zone = zone;

        }

        /// <summary>
        /// Field initializers have already run before the copy, so any field the copy leaves alone
        /// keeps its default, such as the new User.
        /// </summary>
        public HistoryEvent(GWHistoryEvent e)
        {
            ObjectCloner.CopyFieldsByName(e, this);
           
        }

        /// <summary>
        /// Empty hook; the two first-family and V2 audio classes override it, also with empty
        /// bodies.
        /// </summary>
        public virtual void OnRemove()
        {

        }

        public virtual string GetDetails()
        {
            return "";
        }

        /// <summary>
        /// Only timestamps are compared, so two different events at the same instant compare as 0.
        /// Their relative order in a sort is not fixed by this method.
        /// </summary>
        public int CompareTo(HistoryEvent obj)
        {
            return timestamp.CompareTo(obj.timestamp);
        }

        /// <summary>
        /// Returns false on null or on any difference in uid, timestamp, chan or zone, then checks
        /// the user. gatewayMAC is not compared.
        /// </summary>
        public virtual bool IsEqual(HistoryEvent other)
        {
            if (other == null || this.uid != other.uid || timestamp != other.timestamp ||
                chan != other.chan || zone != other.zone)
                return false;
            // Users that the != test treats as the same pass. Otherwise a null own user fails, and
            // User.IsEqualTo decides the rest.
            if (this.user != other.user)
            {
                if (user == null || user.IsEqualTo(other.user) == false)
                    return false;
            }
            return true;
        }
    }

    [Serializable()]
    public class AudioHistoryEvent : HistoryEvent
    {
        public TimeSpan event_elaps;
        public AUDIOEVENT_DIR audio_dir = 0;
        public AudioID audio_id = new AudioID();

        public User toUser = new User();
        public Int32 toGroup = 0;

        /// <summary>
        /// No base constructor is named, so the parameterless HistoryEvent constructor runs first,
        /// and the copy then fills inherited and own fields alike.
        /// </summary>
        public AudioHistoryEvent(GWAudioHistoryEvent e)
        {
            ObjectCloner.CopyFieldsByName(e, this);
        }

        public override void OnRemove()
        {

        }

        /// <summary>
        /// Each if tests a different direction, with RX_GROUP split on whether toGroup is 0, so at
        /// most one description is chosen. A positive duration is then appended, rounded to one
        /// decimal: 12.34 seconds gives "   (12.3s)". A direction none of the tests covers leaves
        /// only that suffix or an empty string.
        /// </summary>
        public override string GetDetails()
        {
            string extraInfo = string.Empty;
            if (audio_dir == AUDIOEVENT_DIR.TX_PRIVATE)
                extraInfo = "TX Private Call to (" + toUser.ToString() + ")";
    
            if (audio_dir == AUDIOEVENT_DIR.TX_GROUP)
                extraInfo = "TX Group Call to (" + toUser.ToString() + ")";
    
            // This family shows the group as its raw number, while AudioHistoryEventV2 shows a
            // group object built from it.
            if (audio_dir == AUDIOEVENT_DIR.RX_GROUP && toGroup != 0)
                extraInfo = "RX Group Call from (" + user.ToString() + ") on group (" + toGroup.ToString() + ")";

            if (audio_dir == AUDIOEVENT_DIR.RX_GROUP && toGroup == 0)
                extraInfo = "RX Group Call from (" + user.ToString() + ")";

            if (audio_dir == AUDIOEVENT_DIR.RX_PRIVATE)
                extraInfo = "RX Private Call from (" + user.ToString() + ")";
    
            if (audio_dir == AUDIOEVENT_DIR.INTERCOM)
                extraInfo = "Intercom";
    
            if (audio_dir == AUDIOEVENT_DIR.RX_MONITOR)
                extraInfo = "Monitor";

            TimeSpan ts = this.event_elaps;
            if (ts.TotalSeconds > 0)
            {
                extraInfo += "   (" + Math.Round(ts.TotalSeconds, 1) + "s)";
            }

            return extraInfo;
        }

        public override bool IsEqual(HistoryEvent other)
        {

            // Any other type, including a plain HistoryEvent, makes the comparison fail before the
            // base fields are checked.
            AudioHistoryEvent temp = other as AudioHistoryEvent;
            if (temp == null || base.IsEqual(other) == false || event_elaps != temp.event_elaps ||
                audio_dir != temp.audio_dir || toGroup != temp.toGroup)
                return false;
            if (this.toUser != temp.toUser)
            {
                if (toUser == null || toUser.IsEqualTo(temp.toUser) == false)
                    return false;
            }
            // audio_id follows the same pattern as toUser: it passes if the != test treats the ids
            // as the same, or if the own id is non-null and IsEqualTo accepts it.
            if (audio_id != temp.audio_id)
            {
                if (audio_id == null || audio_id.IsEqualTo(temp.audio_id) == false)
                    return false;
            }
            return true;
        }
    }

    [Serializable()]
    public class CallAlertHistoryEvent : HistoryEvent
    {
        public User toUser = new User();

        public CallAlertHistoryEvent(GWCallAlertHistoryEvent e)
        {
            ObjectCloner.CopyFieldsByName(e, this);
        }



        public override string GetDetails()
        {
            return "Call Alert";
        }

        public override bool IsEqual(HistoryEvent other)
        {

            CallAlertHistoryEvent temp = other as CallAlertHistoryEvent;
            if (temp == null || base.IsEqual(other) == false)
                return false;
            if (this.toUser != temp.toUser)
            {
                if (toUser == null || toUser.IsEqualTo(temp.toUser) == false)
                    return false;
            }
            return true;
        }
    }

    [Serializable()]
    public class EmergencyHistoryEvent : HistoryEvent
    {
        public EmergencyHistoryEvent(GWEmergencyHistoryEvent e)
        {
            ObjectCloner.CopyFieldsByName(e, this);
        }

        public override string GetDetails()
        {
            return "Emergency";
        }

        public override bool IsEqual(HistoryEvent other)
        {
            // Only another EmergencyHistoryEvent can be equal, since the class has no fields
            // beyond the base ones.
            if ((other is EmergencyHistoryEvent) == false || base.IsEqual(other) == false)
                return false;

            return true;

        }
    }

    [Serializable()]
    public class TextHistoryEvent : HistoryEvent
    {
        public string text;

        public User toUser = new User();

        public TextHistoryEvent(GWTextHistoryEvent e)
        {
            ObjectCloner.CopyFieldsByName(e, this);
        }



        /// <summary>
        /// text has no initializer and stays null if the copy does not set it. String concatenation
        /// treats null as empty, so the line then ends after the colon.
        /// </summary>
        public override string GetDetails()
        {
            return "To " + toUser.ToString() + " : " + text;
        }

        public override bool IsEqual(HistoryEvent other)
        {

            TextHistoryEvent temp = other as TextHistoryEvent;
            // text is compared by value with !=, so two null texts match.
            if (temp == null || base.IsEqual(other) == false || this.text != temp.text)
                return false;
            if (this.toUser != temp.toUser)
            {
                if (toUser == null || toUser.IsEqualTo(temp.toUser) == false)
                    return false;
            }
            return true;

        }

    }


    /// <summary>
    /// Implements IComparable for both HistoryEvent and HistoryEventV2, each comparing timestamps
    /// only.
    /// </summary>
    [Serializable()]
    public class HistoryEventV2 : HistoryEvent, IComparable<HistoryEventV2>
    {
        public string gatewayName = "";
        public string gatewayIPAddress = "";
        public string zoneName = "";
        public string channelName = "";

        public HistoryEventV2()
        {

        }

        public HistoryEventV2(DateTime dt, User user, UInt16 chan, UInt16 zone)
            : base (dt, user, chan, zone)
        { }

        #region IComparable Members

        public int CompareTo(HistoryEventV2 obj)
        {
            return timestamp.CompareTo(obj.timestamp);
        }

        #endregion

        /// <summary>
        /// This is a new overload, not an override of IsEqual(HistoryEvent), and the V2 subclasses
        /// override this one. A call made through a HistoryEvent-typed reference therefore runs the
        /// base comparison without their extra fields.
        /// </summary>
        public virtual bool IsEqual(HistoryEventV2 other)
        {

            return base.IsEqual(other);

        }
    }

    /// <summary>
    /// A latitude and longitude box given by two corners. The single-point constructor makes both
    /// corners the same point, and the parameterless one puts both at 0,0.
    /// </summary>
    [Serializable()]
    public class LatLngRect
    {
        public double Lat1;
        public double Lat2;
        public double Lng1;
        public double Lng2;

        public LatLngRect()
            : this(0.0, 0.0, 0.0, 0.0)
        {

        }

        public LatLngRect(double lat, double lon)
            : this(lat, lon, lat, lon)
        {

        }

        /// <summary>
        /// Arguments give the latitude and longitude of the first corner and then of the second,
        /// while the fields are declared in a different order.
        /// </summary>
        public LatLngRect(double lat1, double lon1, double lat2, double lon2)
        {
            this.Lat1 = lat1;
            this.Lng1 = lon1;

            this.Lat2 = lat2;
            this.Lng2 = lon2;

        }



    }

    [Serializable()]
    public class GeoFenceConditionHistoryEvent : HistoryEventV2
    {
        public string address;
        public string UniqueID = "";
        public string Name = "";
        public string userNames = "";
        public TimeSpan ConditionMetFor = TimeSpan.Zero;

        /// <summary>
        /// Starts as a zero-size box at 0,0 rather than null.
        /// </summary>
        public LatLngRect Region = new LatLngRect();

        public GeoFenceConditionHistoryEvent()
        {

        }

        public GeoFenceConditionHistoryEvent(DateTime time, User user)
            : base(time, user, 0, 0)
        {


        }

        /// <summary>
        /// Shows the name followed by how long the condition was met, as formatted by
        /// TimeSpanFormat.ToShortString.
        /// </summary>
        public override string GetDetails()
        {
            return Name + "  for  " + TimeSpanFormat.ToShortString(this.ConditionMetFor);
        }

    }

    [Serializable()]
    public class TelemetryHistoryEventV2 : HistoryEventV2
    {
        public TelemetryState TelemetryState;
        public Int32 PinNumber = 0;
        public Boolean changedState = false;

        /// <summary>
        /// PinNumber is set to -1 here, replacing the field's initial 0, and the state starts as
        /// HIGH.
        /// </summary>
        public TelemetryHistoryEventV2()
        {
            PinNumber = -1;
            this.TelemetryState = TelemetryState.HIGH;
            this.changedState = false;
        }

        /// <summary>
        /// This constructor does not chain to the parameterless one. PinNumber therefore starts at
        /// 0 and TelemetryState at its enum's zero value before the fields are copied.
        /// </summary>
        public TelemetryHistoryEventV2(GWTelemetryHistoryEventV2 e)
        {
            ObjectCloner.CopyFieldsByName(e, this);
        }

    }

    [Serializable()]
    public class AudioHistoryEventV2 : HistoryEventV2
    {
        public TimeSpan event_elaps;
        public AUDIOEVENT_DIR audio_dir = 0;
        
        /// <summary>
        /// Unlike the first-family class, toUser has no initializer and is null until set.
        /// </summary>
        public User toUser;
        public Int32 toGroup = 0;
        public User toGroupUser; //User object for toGroup.

        public AudioID audio_id = new AudioID();

        public AudioHistoryEventV2()
        {

        }

        public AudioHistoryEventV2(GWAudioHistoryEventV2 e)
        {
            ObjectCloner.CopyFieldsByName(e, this);
            // Only this constructor builds toGroupUser, after the copy has set toGroup; the
            // parameterless constructor leaves it null.
            toGroupUser = User.CreateDigitalGroupId((UInt64)this.toGroup, "");
        }

        public override void OnRemove()
        {

        }

        public override string GetDetails()
        {
            string extraInfo = string.Empty;
            if (audio_dir == AUDIOEVENT_DIR.TX_PRIVATE)
                extraInfo = "TX Private Call to (" + toUser.ToString() + ")";

            if (audio_dir == AUDIOEVENT_DIR.TX_GROUP)
                extraInfo = "TX Group Call to (" + toUser.ToString() + ")";
            // Uses toGroupUser, which only the copying constructor sets.
            if (audio_dir == AUDIOEVENT_DIR.RX_GROUP && toGroup != 0)
                extraInfo = "RX Group Call from (" + user.ToString() + ") on group (" + toGroupUser.ToString() + ")";
            if (audio_dir == AUDIOEVENT_DIR.RX_GROUP && toGroup == 0)
                extraInfo = "RX Group Call from (" + user.ToString() + ")";
            if (audio_dir == AUDIOEVENT_DIR.RX_PRIVATE)
                extraInfo = "RX Private Call from (" + user.ToString() + ")";
            if (audio_dir == AUDIOEVENT_DIR.INTERCOM)
                extraInfo = "Intercom";
            if (audio_dir == AUDIOEVENT_DIR.RX_MONITOR)
                extraInfo = "Monitor";
            TimeSpan ts = this.event_elaps;
            if (ts.TotalSeconds > 0)
            {
                extraInfo += "   (" + Math.Round(ts.TotalSeconds, 1) + "s)";
            }
            return extraInfo;
        }

        /// <summary>
        /// toGroupUser is not compared, because it is derived from toGroup, which is.
        /// </summary>
        public override bool IsEqual(HistoryEventV2 other)
        {

            AudioHistoryEventV2 temp = other as AudioHistoryEventV2;
            if (temp == null || base.IsEqual(other) == false || event_elaps != temp.event_elaps ||
                audio_dir != temp.audio_dir || toGroup != temp.toGroup)
                return false;
            if (this.toUser != temp.toUser)
            {
                if (toUser == null || toUser.IsEqualTo(temp.toUser) == false)
                    return false;
            }
            if (audio_id != temp.audio_id)
            {
                if (audio_id == null || audio_id.IsEqualTo(temp.audio_id) == false)
                    return false;
            }
            return true;
        }

    }

    [Serializable()]
    public class CallAlertHistoryEventV2 : HistoryEventV2
    {
        public User toUser;

        public CallAlertHistoryEventV2()
        {
        }

        public CallAlertHistoryEventV2(GWCallAlertHistoryEventV2 e)
        {
            ObjectCloner.CopyFieldsByName(e, this);
        }



        public override string GetDetails()
        {
            return "Call Alert";
        }

        public override bool IsEqual(HistoryEventV2 other)
        {

            CallAlertHistoryEventV2 temp = other as CallAlertHistoryEventV2;
            if (temp == null || base.IsEqual(other) == false)
            {
                return false;
            }
            else
            {
                // Folds the nested check used elsewhere into one condition. toUser passes if the
                // != test treats the users as the same, or if the own user is non-null and
                // IsEqualTo accepts it.
                if (this.toUser != temp.toUser && (this.toUser == null || this.toUser.IsEqualTo(temp.toUser) == false))
                    return false;
                return true;
            }

        }
    }

    [Serializable()]
    public class EmergencyHistoryEventV2 : HistoryEventV2
    {
        public EmergencyHistoryEventV2()
        {
        }

        public EmergencyHistoryEventV2(GWEmergencyHistoryEventV2 e)
        {
            ObjectCloner.CopyFieldsByName(e, this);
        }


        public override string GetDetails()
        {
            return "Emergency";
        }

        public override bool IsEqual(HistoryEventV2 other)
        {
            if ((other is EmergencyHistoryEventV2) == false || base.IsEqual(other) == false)
                return false;

            return true;

        }
    }

    /// <summary>
    /// Extends the GPS event with a stoppedFor duration; the value constructor passes 0 for speed.
    /// </summary>
    public class StopHistoryEvent : GPSHistoryEventV2
    {
        public TimeSpan stoppedFor = new TimeSpan();

        public StopHistoryEvent()
        {
        }

        public StopHistoryEvent(DateTime dt, User srcUser, UInt16 chan, UInt16 zone, float lat, float lon, TimeSpan stoppedFor)
            : base(dt, srcUser, chan, zone, lat, lon, 0)
        {
            this.stoppedFor = stoppedFor;
        }
    }

    [Serializable()]
    public class GPSHistoryEventV2 : HistoryEventV2
    {
        /// <summary>
        /// The tolerance for lat and lon in IsEqual. 45.1234 against 45.1240 differs by 0.0006 and
        /// matches, while against 45.1254 it differs by 0.002 and does not.
        /// </summary>
        public const float _floatError = 0.001f;

        public float lat = 0;
        public float lon = 0;
        /// <summary>
        /// address starts null here, whereas GWGPSHistoryEventV2 starts it as an empty string.
        /// </summary>
        public String address = null;
        public float speed = 0;
        public float altitude = -1;

        public GPSHistoryEventV2()
        {
        }

        public GPSHistoryEventV2(DateTime dt, User srcUser, UInt16 chan, UInt16 zone, float lat, float lon, float speed) :
            base(dt, srcUser, chan, zone)
        {
            this.lat = lat;
            this.lon = lon;
            this.speed = speed;
        }

        public GPSHistoryEventV2(GWGPSHistoryEventV2 e)
        {
            ObjectCloner.CopyFieldsByName(e, this);
        }

        public override string GetDetails()
        {
            // string.Format uses the current culture, so the decimal separator follows it.
            return string.Format("GPS lat:{0} lon:{1}", this.lat, this.lon);
        }

        /// <summary>
        /// Beyond the base fields, only the position is compared; speed, altitude and address are
        /// not.
        /// </summary>
        public override bool IsEqual(HistoryEventV2 other)
        {
            GPSHistoryEventV2 temp = other as GPSHistoryEventV2;
            if (temp == null || base.IsEqual(other) == false)
                return false;
            if (Math.Abs(lat - temp.lat) > _floatError || Math.Abs(lon - temp.lon) > _floatError)
                return false;

            return true;
        }
    }

    [Serializable()]
    public class TextHistoryEventV2 : HistoryEventV2
    {
        public User toUser;
        public string text;

        public TextHistoryEventV2()
        {

        }

        public TextHistoryEventV2(GWTextHistoryEventV2 e)
        {
            ObjectCloner.CopyFieldsByName(e, this);
        }

        public override string GetDetails()
        {
            return "To " + toUser.ToString() + " : " + text;
        }

        public override bool IsEqual(HistoryEventV2 other)
        {

            TextHistoryEventV2 temp = other as TextHistoryEventV2;
            if (temp == null || base.IsEqual(other) == false || this.text != temp.text)
                return false;
            if (this.toUser != temp.toUser)
            {
                if (toUser == null || toUser.IsEqualTo(temp.toUser) == false)
                    return false;
            }
            return true;

        }

    }

    [Serializable()]
    public class UserStatusHistoryEventV2 : HistoryEventV2
    {
        /// <summary>
        /// Set only through the value constructor. GetDetails does not show it, but IsEqual
        /// compares it.
        /// </summary>
        public Boolean available;

        public UserStatusHistoryEventV2()
        {
        }

        public UserStatusHistoryEventV2(DateTime dt, User srcUser, UInt16 chan, UInt16 zone, Boolean available) :
            base(dt, srcUser, chan, zone)
        {
            this.available = available;
        }

        public override string GetDetails()
        {
            return "User Status";
        }

        public override bool IsEqual(HistoryEventV2 other)
        {
            UserStatusHistoryEventV2 temp = other as UserStatusHistoryEventV2;
            if (temp == null || base.IsEqual(other) == false || available != temp.available)
                return false;
            return true;

        }
    }
}
