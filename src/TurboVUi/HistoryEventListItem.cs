/*
 * Builds ListView rows for history events. The base constructor sets the icon key and fills the
 * time/date text, user, and zone/channel columns; each subclass adds a fourth column describing
 * the event. Audio and emergency rows add an empty fourth subitem and then call Update to fill it,
 * so Update can be called again later to refresh that text.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace TurboVUi {
	public class HistoryEventListItem : ListViewItem {
		public HistoryEvent Event;
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public HistoryEventListItem(HistoryEvent Event, string imageName) {
			this.Event = Event;

			this.ImageKey = imageName;

			// The timestamp is converted to local time and shown as the long time followed by the
			// short date.
			System.DateTime t = Event.timestamp.ToLocalTime();
			Text = t.ToLongTimeString() + "  " + t.ToShortDateString();
			SubItems.Add(Event.user.ToString());
			SubItems.Add(Event.zone.ToString() + " / " + Event.chan.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Update() {
		}

	}

	public class AudioHistoryEventListItem : HistoryEventListItem {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioHistoryEventListItem(AudioHistoryEvent e) : base(e, "speaker.gif") {
			// The placeholder must exist before Update writes SubItems[3], because the base
			// constructor leaves only three subitems: text, user, and zone/channel.
			SubItems.Add("");
			Update();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Update() {
			// If audio_dir matches none of the directions below, the label stays empty.
			string s = "";
			AudioHistoryEvent ae = Event as AudioHistoryEvent;
			if (ae.audio_dir == AUDIOEVENT_DIR.TX_GROUP) {
				// A toUser id of zero means there is no target, so the label omits it.
				if (ae.toUser.id != 0)
					s = "TX Group Call to " + ae.toUser.ToString();
				else
					s = "TX Group Call";
			}

			if (ae.audio_dir == AUDIOEVENT_DIR.TX_PRIVATE) {
				s = "TX Private Call to " + ae.toUser.ToString();
			}

			if (ae.audio_dir == AUDIOEVENT_DIR.RX_GROUP) {
				s = "RX Group Call";
			}

			if (ae.audio_dir == AUDIOEVENT_DIR.RX_PRIVATE) {
				s = "RX Private Call";
			}

			if (ae.audio_dir == AUDIOEVENT_DIR.INTERCOM) {
				s = "Intercom";
			}

			if (ae.audio_dir == AUDIOEVENT_DIR.RX_MONITOR) {
				s = "Monitor";
			}

			System.TimeSpan ts = ae.event_elaps;
			// The duration is appended only when it is positive, rounded to one decimal; for
			// example, 12.34 seconds shows as "(12.3s)".
			if (ts.TotalSeconds > 0) {
				SubItems[3].Text = s + "   (" + Math.Round(ts.TotalSeconds, 1).ToString() + "s)";
			}
			else {
				SubItems[3].Text = s;
			}
		}
	}

	public class CallAlertHistoryEventListItem : HistoryEventListItem {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CallAlertHistoryEventListItem(CallAlertHistoryEvent e) : base(e, "exclamation.gif") {
			// A nonzero target id marks a sent alert; zero means the alert was received.
			if (e.toUser.id != 0) {
				SubItems.Add("Sent Call Alert to: " + e.toUser.ToString());
			}
			else {
				SubItems.Add("Received Call Alert");
			}
		}
	}

	public class EmergencyHistoryEventListItem : HistoryEventListItem {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EmergencyHistoryEventListItem(HistoryEvent e) : base(e, "exclamation.gif") {
			SubItems.Add("");
			Update();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Update() {
			SubItems[3].Text = "Emergency";
		}
	}
}
