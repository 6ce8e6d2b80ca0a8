/*
 * Keeps at most one open emergency window per user in a UserHash and links the alarm sound to
 * those windows: ShowEmergency opens one and starts the alarm, and closing it frees the user's
 * entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Shared;

namespace TurboVUi {
    internal class EmergencyFormController {
        private UserHash<EmergencyForm> userToFormHash;

        public EmergencyFormController() {
            this.userToFormHash = new UserHash<EmergencyForm>();
        }

        public bool IsEmergencyShown(User user) {
            return this.userToFormHash.ContainsKey(user);
        }

        public void ShowEmergency(User user, Form parent) {
            // Users with id 0 never get an emergency window.
            if (user.id != 0) {
                UIHandler.Instance.Invoke(new MethodInvoker(delegate {
                    // This check runs on the UI thread, so a repeated call for a user whose window
                    // is open does nothing.
                    if (!this.userToFormHash.ContainsKey(user)) {
                        EmergencyForm ef = new EmergencyForm(user);
                        ef.FormClosed += new FormClosedEventHandler(this.form_FormClosed);
                        this.userToFormHash[user] = ef;
                        ef.Show(parent);
                        TurboVUi_Sounds.StartEmerg();
                    }
                }));
            }
        }

        private void form_FormClosed(object sender, FormClosedEventArgs e) {
            EmergencyForm ef = sender as EmergencyForm;
            this.userToFormHash.Remove(ef.User);
            // The alarm stops when the last emergency window closes.
            if (!this.userToFormHash.GetValues().Any())
                TurboVUi_Sounds.StopEmerg();
            // The call alert stops on every close, even while other emergency windows stay open.
            TurboVUi_Sounds.StopCallAlert();
        }
    }
}
