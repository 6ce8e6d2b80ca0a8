namespace TurboVUi
{
    public enum PUI_ID : short //common controls
    {
        ON_OFF = 0,		// Full Hardkeypad ONLY
        PTT = 1,
        // Volume Buttons
        VOLUME_UP = 80,		// Compact Form Factor ONLY
        VOLUME_DOWN = 81,	// Compact Form Factor ONLY
        CHANNEL_UP = 82,		// Compact Form Factor ONLY
        CHANNEL_DOWN = 83,	// Compact Form Factor ONLY
        // Common Buttons
        OK_SELECT = 85,
        LEFT_ARROW = 128,
        BACK_HOME = 129,
        RIGHT_ARROW = 130,
        UP_ARROW = 135,
        DOWN_ARROW = 136,
        MENU = 139,	// Full Hardkeypad ONLY
        // Assignable buttons - common to all hardwares 
        RADIO_PROG_1 = 160,
        RADIO_PROG_2 = 161,
        RADIO_PROG_3 = 162,
        RADIO_PROG_4 = 163
    }
    public enum PUI_STATE : byte //button pui states
    {
        RELEASE,
        PRESS,
        SHORT_PRESS,
        LONG_PRESS
    } 
}
