using System.Linq;

namespace TurboVUi
{
    public enum CHANNEL_TYPE : byte
    {
        UKNOWN,
        DIGITAL,
        ANALOG,
        DIGITALANDANALOG
    }

    public enum LOCATION_RESULT_CODE : int
    {
        SUCCESS = 0x0,
        UNSUPPORTED_VERS = 0x08,
        SYNTAX_ERROR = 0xa,
        PROTOCOL_ELEMENT_NOT_SUPPORTED = 0x00b,
        PROTOCOL_ELEMENT_VALUE_OUT_OF_RANGE = 0x0d,
        QUERY_INFO_NOT_ATTAINABLE = 0x0f,
        NO_SUCH_REQUEST = 0x15,
        DUPLICATE_REQUEST_ID = 0x16,
        BAD_GPS_GEOMETERY = 0x201,
        IRRS_RES_INSUFF_DATA = 0x1005,
        IRRS_RES_NO_PROVIDERS = 0x1006,
    }
    public enum DISPLAY_REGION : byte
    {
        OVERLAY = 0x00,
        PRIMARY,
        SECONDARY,
        Line3,
        Line4,
        Line5,
        Line6
    }

    public enum GwTMSSStatus : byte
    {
        Scheduled = 0x01,       
        Pending = 0x02,
        Sending = 0x03,
        WaitingForAck = 0x04,
        SentAndGotAck = 0x05,
        FailedQeueFull = 0x06,
        FailedRadioBusy = 0x07,
        FailedRadioDisconnected = 0x08,
        FailedUnacknowledged = 0x09

    }

    public enum ICURadioAliasType
    { 
        Private = 0,
        Group = 1
    }

    public enum ImmediateLocationRadioState
    {
        None,
        Searching,
        Found,
        Fail,
    }

    /*
     *telemetry enumerations
     */
    public enum TelemetryEdgeState : byte
    {
        HighToLow = 0x00, // In active states, this indicates the movement of the signal 
                          // from a high level to a low level.
                          // In inactive states, this indicates the movement of the signal 
                          // from a low level to a high level.
        LowToHi = 0x01	  // In active states, this indicates the movement of the signal 
                          // from a low level to a high level.
                          // In inactive states, this indicates the movement of the signal 
                          // from a high level to a low level.
    } 
    public enum TelemetryMessageType : byte
    {
        Individual = 0x00, //The message is intended for one specific radio only
        Broadcast = 0x01,  //The message is intended for all radios.
        Reserved1 = 0x02,  //(Reserved for future use)
        Reserved2 = 0x03   //(Reserved for future use)
    } 
    public enum TelemetryOpcode : byte
    {
        Set = 0x00,   //Drive a specified pin(s) to its active state
        Clear = 0x01, //Drive a specified pin(s) to its inactive state
        Toggle = 0x02,  //Force the current pin state(s) to its alternate state
        Pulse = 0x03,  //Perform one complete transition of the pin state (e.g. toggle pin twice)
        QueryStatus = 0x08, //Query the current state of the specified pins
        QueryStatusResponse = 0x0C, //Acknowledgement message sent by the radio to the message originator, after receiving a QueryStatus message
        AnnounceStatus = 0x10, //Announce any Active GPIO Pins
        AnnonceStatusWithText = 0x11, //Announce any Active GPIO Pins & Send User Defined Text
        Ack = 0x3E, //Admin ACK
        Nack = 0x3F, //Admin NACK
    }
    public enum TelemetryState
    {
        HIGH = 0,
        LOW = 1
    }

    public enum LICENSE_TYPE : byte
    {
        TURBOVUI_SOLO = 0x00,
        TURBOVUI_DISPATCH,
        GATEWAY_PATCH,
        LIC_CLOCKED,
    }
    public enum LOGIN_REPLY : byte
    {
        NO_CONNECTION = 0x00,

        SUCCESS,
        SUCCESS_TRIAL,

        INVALID_ACCOUNT,
        NO_RESPONSE,
        INCORRECT_VERSION,
        CANNOT_CONNECT_TO_SELF,
        ALREADY_IN_PATCH,
        MISSING_DISPATCH_LICENSE_ID,
        DISPATCH_LICENSE_ID_ALREADY_IN_USE
    }

    /*
        * Setting related defines and enumerations
        */
    public enum SETTING_ACTION : byte
    {
        SET = 0,
        GET,
        ADD,
        DEL
    }

    public enum IOActiveState
    {
        [Shared.EnumDescription("Active High")]
        High = 0,
        [Shared.EnumDescription("Active Low")]
        Low,
    };

    /*
    * Server related enumerations
    */
    public enum SERVER_REPLY
    {
        SUCCESS = 0,
        FAILURE,
        OLD_PASSWORDS_DONT_MATCH,
        TIMEOUT,
    }
    public enum ImportSettingGroup
    {
        Ignore,
        General,
        UserAccounts,
        RadioAliases,
        ZonesChannels,
        EnhancedUI,
    }

    public enum SERVER_SETTINGS
    {
        LICENSE_KEY = 0,
        USERACCOUNTS,
        RADIOALIASES,
        ZONE_CHANNELS,
        GENERAL,
    };
    public enum NAV_MENU_LIST_OPTIONS : ushort
    {
        MAIN_MENU = 0x0000,
        CONTACTS = 0x0001,
        SCAN = 0x0002,
        ZONE = 0x0003,
        TEXT_MESSAGES = 0x0004,
        VOICE_MESSAGED = 0x0005,
        VOICE_RECORDER = 0x0006,
        UTILITIES = 0x0007,
        RADIO_SETTINGS = 0x0008,
        RADIO_INFO = 0x0009,
        SET_TALKAROUND = 0x000A,
        SET_TONES_ALERTS = 0x000B,
        SET_HORN_LIGHTS = 0x000C,
        SET_COMPANDING = 0x000D,
        SET_POWER = 0x000E,
        SET_BACKLIGHT = 0x000F,
        SET_SQUELCH = 0x0010,
        SET_WELCOME_SCREEN = 0x0011,
        SET_KEYPAD_LOCK = 0x0012,
        SET_LANGUAGE = 0x0013,
        SET_LED_INDICATOR = 0x0014,
        SET_VOX = 0x0015,
        SET_ALL_TONES = 0x0016,
        SET_TALK_PERMIT_TONE = 0x0017,
        SET_CALL_RINGERS = 0x0018,
        SET_KEYPAD_TONES = 0x0019,
        SET_ESCALERT_TONE = 0x001A,
        SET_CALL_ALERT_RINGERS = 0x001B,
        SET_PRIVATE_CALL_RING = 0x001C,
        SET_TEXT_MESSAGE_RING = 0x001D,
        INFO_BATTERY = 0x001E,
        INFO_MY_NUMBER = 0x001F,
        INFO_FIRMWARE_VERSION = 0x0020,
        INFO_CODEPLUG_VERSION = 0x0021,
        INFO_BATTERY_CAPACITY = 0x0022,
        INFO_BATTERY_FIRST_USED = 0x0023,
        INFO_BATTERY_END_OF_LIFE = 0x0024,
        DEVICE_MENU_CONTROL_1 = 0x0025,
        DEVICE_MENU_CONTROL_2 = 0x0026,
        DEVICE_MENU_CONTROL_3 = 0x0027,
        DEVICE_MENU_CONTROL_4 = 0x0028,
        DEVICE_MENU_CONTROL_5 = 0x0029,
        INVALID_MENU = 0xffff,
        UCL_LIST = 0x0001,
        SCAN_LIST = 0x0002,
        ZONE_LIST = 0x0003,
        MISSED_CALL_LIST = 0x0004,
        MESSAGE_INBOX_LIST = 0x0005
    }
   
}
