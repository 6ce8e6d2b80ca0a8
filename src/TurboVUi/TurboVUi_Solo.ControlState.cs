/*
 * Handles the licence-timeout notices, resets the mirrored radio display, the LEDs and the talk
 * and intercom buttons to a neutral state, brings the window forward, and decides when call alerts
 * can be sent. Both timeout popups show the last server summary. One then shuts the program down
 * and the other reopens the connection dialog. Both microphone toggles route through SetMicVolume,
 * so the volume always reflects the current pair of checked states.
 */
using CustomSerializer;
using HIDLib;
using HotkeyLib;
using Shared;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using TurboVUiAudioLib;
using SelvoRix;

namespace TurboVUi
{
    public partial class TurboVUi_Solo : Shared.BrandedForm
    {
        enum NotifyMessageType
        {
            Unknown,
            GatewayActivationExpired,
            DemoTimeout,
            ExceededMaximumClientLicenses,
        }
        public delegate object ConnectionStatusAsyncDel();

        /// <summary>
        /// The message box is modal, so ShutDown(false) runs only after the user presses OK.
        /// </summary>
        private void PopupBubbleUnlicensedActivation()
        {
            ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(null, lastServerMessageSummary, "Trial License Timeout", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            ShutDown(false);
        }
        /// <summary>
        /// The program keeps running after a demo timeout: it reopens the connection dialog with
        /// reconnect set to false.
        /// </summary>
        private void PopupBubbleUnlicensedDemo()
        {
            ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(null, lastServerMessageSummary, "Demo Trial License Timeout", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            ShowConnectionDialog(false);
        }
        
        void ClearControlState()
        {
            radioControl.LedStatus.GreenLedMode = TurboVUi.RadioControl.LEDMode.Off;
            radioControl.LedStatus.YellowLedMode = TurboVUi.RadioControl.LEDMode.Off;
            radioControl.LedStatus.RedLedMode = TurboVUi.RadioControl.LEDMode.Off;

            // An empty array, not null, is assigned, so the display holds no lines of text
            // afterwards.
            radioControl.Display.DisplayText = new TextDisplayParams[0];

            radioControl.Display.ShowDivider = false;

            pttButton.Enabled = true;

            SetButtonText(pttButton, "Push To Talk", null);
            SetButtonColor(pttButton, Color.Empty, Color.Empty);

            intercomButton.Enabled = true;
            
            intercomButton.Text = "Intercom";
            SetButtonColor(intercomButton, Color.Empty, Color.Empty);

            this.setFormFont();
        }
        /// <summary>
        /// Runs on the UI thread, so the client's threads may call it.
        /// </summary>
        private void MakeVisible()
        {
            UIHandler.Instance.Invoke(new MethodInvoker(() =>
            {
            if (!this.Visible)
            {
                Show();
                this.WindowState = FormWindowState.Normal;
            }
            else
            {
                this.WindowState = FormWindowState.Normal;
                // Switching TopMost on and then back to its saved value raises an already visible
                // window above the others without leaving it pinned on top.
                bool orig = this.TopMost;
                this.TopMost = true;
                this.TopMost = orig;
            }
            }));
        }
        private void UpdateCallAlertControls()
        {
            // UKNOWN counts as digital, so an unknown channel type keeps the user list visible.
            bool isDigital = (client.ChannelType == CHANNEL_TYPE.DIGITAL) || (client.ChannelType == CHANNEL_TYPE.UKNOWN);
            bool isIdle = client.CallDirection == CALL_DIRECTION.NONE;

            User selectedUser = userComboBox.SelectedUser;
            // A selected entry with id 0, a group, or a user whose isMototrboRadio flag is false
            // leaves the alert button disabled.
            bool userSelected = (selectedUser.id != 0) && (selectedUser.isMototrboRadio) && (!selectedUser.isGroup);

            userComboBox.Visible = isDigital;
            // For example, on a digital channel with CallDirection NONE and an individual radio
            // selected, the button is enabled. Any call in progress disables it.
            callAlertButton.Enabled = isDigital && isIdle && userSelected;
        }
        /// <summary>
        /// Both toggles recompute the volume from scratch instead of adjusting it.
        /// </summary>
        private void monitorButton_CheckedChanged(object sender, EventArgs e)
        {
            SetMicVolume();
        }

        private void muteMicButton_CheckedChanged(object sender, EventArgs e)
        {
            SetMicVolume();
        }

        private delegate void ShowConnectionDialogDel(bool reconnect);
        private delegate void MouseEventDel(Object sender, MouseEventArgs e);
    }
}
