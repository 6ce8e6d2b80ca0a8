/*
 * Builds a fixed-size change-password dialog entirely in code and sends the old and new passwords
 * to the gateway client when OK is pressed. A mismatch between the new and confirm boxes is caught
 * locally, with no server call. The gateway's reply chooses the status text, and only SUCCESS sets
 * DialogResult to OK, which closes a modal dialog. Cancel closes it through its preset
 * DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TurboVUi
{
    /// <summary>
    /// Settings ▸ Change Password: old, new and confirm go to the gateway; its answer is shown in
    /// the status line and the dialog closes with OK after a success.
    /// </summary>
    public class NewPasswordForm : Shared.BrandedForm
    {
        TurboVUi_Gateway_Client client;
        TextBox oldPassword = new TextBox() { Name = "oldPassword", PasswordChar = '*', Width = 180 };
        TextBox newPassword = new TextBox() { Name = "newPassword", PasswordChar = '*', Width = 180 };
        TextBox confirmPassword = new TextBox() { Name = "confirmPassword", PasswordChar = '*', Width = 180 };
        /// <summary>
        /// Starts red for error text; only a successful change turns it green.
        /// </summary>
        Label statusLabel = new Label() { Name = "statusLabel", AutoSize = true, ForeColor = Color.Red };
        Button okButton = new Button() { Name = "okButton", Text = "OK" };
        /// <summary>
        /// Its preset DialogResult lets a modal dialog close as Cancel without any click handler.
        /// </summary>
        Button cancelButton = new Button() { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel };

        public NewPasswordForm(TurboVUi_Gateway_Client client)
        {
            this.client = client;
            Text = "Change Password";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // The chained assignment sets both MinimizeBox and MaximizeBox to false.
            MaximizeBox = MinimizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(10);

            // Column 0 holds the labels and column 1 the inputs; rows 3 and 4 span both columns
            // for the status text and the buttons.
            TableLayoutPanel table = new TableLayoutPanel() { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            table.Controls.Add(new Label() { Text = "Old password:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            table.Controls.Add(oldPassword, 1, 0);
            table.Controls.Add(new Label() { Text = "New password:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            table.Controls.Add(newPassword, 1, 1);
            table.Controls.Add(new Label() { Text = "Confirm password:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            table.Controls.Add(confirmPassword, 1, 2);
            table.Controls.Add(statusLabel, 0, 3);
            table.SetColumnSpan(statusLabel, 2);
            // With right-to-left flow, Cancel is added first and sits at the far right, with OK to
            // its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel() { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            table.Controls.Add(buttons, 0, 4);
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);

            // Enter activates OK and Escape activates Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            okButton.Click += okButton_Click;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Runs before the gateway call, so a typo in the confirmation never reaches the
            // server. An empty new password with an empty confirmation passes this check.
            if (newPassword.Text != confirmPassword.Text)
            {
                statusLabel.Text = "The new passwords do not match.";
                return;
            }

            // The reply is the call's return value, so the outcome is handled within this click.
            SERVER_REPLY reply = client.Settings.ChangePassword(oldPassword.Text, newPassword.Text);
            if (reply == SERVER_REPLY.SUCCESS)
            {
                statusLabel.ForeColor = Color.Green;
                statusLabel.Text = "The password was changed.";
                // Setting a DialogResult other than None closes a modal form and returns OK to the
                // caller.
                DialogResult = DialogResult.OK;
            }
            else if (reply == SERVER_REPLY.OLD_PASSWORDS_DONT_MATCH)
            {
                statusLabel.Text = "The old password is not correct.";
            }
            else
            {
                // Any other reply is shown by its enum name, which string concatenation produces
                // through ToString.
                statusLabel.Text = "The gateway did not change the password (" + reply + ").";
            }
        }
    }
}
