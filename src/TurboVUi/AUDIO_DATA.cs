using System;
using System.Linq;

namespace TurboVUi
{
    /// <summary>
    /// Determines if the audio data should be routed to the Internaspeaker or the external speaker.
    /// OTAM(owner transmit monitor) is additionally routed to the internal speaker.
    /// </summary>
    [Serializable]
    public enum AUDIOEVENT_DIR
    { 
    	TX_GROUP	  = 0,	// utf8[0] // from AudioStreamType::TX & conference=false
	    TX_PRIVATE   = 1,	//utf8[1] // from AudioStreamType::TX & conference=false
	    RX_GROUP	  = 2,	//utf8[2] // from AudioStreamType::RX
	    RX_PRIVATE   = 3,	//utf8[3] // from AudioStreamType::RX & monitor = false
	    RX_MONITOR   = 4,	//utf8[4] // from AudioStreamType::REMOTE_MONITOR or monitor = true
        INTERCOM     = 5,   //utf8[5] // from AudioStreamType::INTERCOM & conference=false
	    CLIENT_TO_CLIENT = 6  // internal/external off AUDIO/PHONE/PUI settings, but not wrapping in particular messages.
    };

    public enum AUDIO_DIRECTION
    {
        TRANSMIT_RADIO_DEFAULT = 0,
        TRANSMIT_RADIO_TO = 1,
        INTERCOM = 2,
        CLIENT_TO_CLIENT = 3,
    }
}
