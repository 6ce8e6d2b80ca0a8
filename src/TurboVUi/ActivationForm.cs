/*
 * Builds a fixed-size dialog from a two-column table, in which the status label and the buttons
 * span both columns. The current key is read from client.Settings when the form loads, and again
 * after a successful activation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TurboVUi
{
    /// <summary>
    /// Settings ▸ Update License: shows the gateway's licence key and sends a new one to it; the
    /// gateway decides, and its answer is shown.
    /// </summary>
    public class ActivationForm : Shared.BrandedForm
    {
        TurboVUi_Gateway_Client client;
        /// <summary>
        /// Read-only; only ShowCurrentKey fills it.
        /// </summary>
        TextBox currentKey = new TextBox() { Name = "currentKey", ReadOnly = true, Width = 320 };
        TextBox newKey = new TextBox() { Name = "newKey", Width = 320 };
        Label statusLabel = new Label() { Name = "statusLabel", AutoSize = true };
        Button activateButton = new Button() { Name = "activateButton", Text = "Activate", AutoSize = true };
        Button closeButton = new Button() { Name = "closeButton", Text = "Close", DialogResult = DialogResult.Cancel };

        public ActivationForm(TurboVUi_Gateway_Client client)
        {
            this.client = client;
            Text = "Update License";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(10);

            TableLayoutPanel table = new TableLayoutPanel() { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            table.Controls.Add(new Label() { Text = "Current key:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            table.Controls.Add(currentKey, 1, 0);
            table.Controls.Add(new Label() { Text = "New key:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            table.Controls.Add(newKey, 1, 1);
            table.Controls.Add(statusLabel, 0, 2);
            table.SetColumnSpan(statusLabel, 2);
            // RightToLeft places the first control added, Close, at the right edge and Activate to
            // its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel() { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(closeButton);
            buttons.Controls.Add(activateButton);
            table.Controls.Add(buttons, 0, 3);
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);
            // Escape presses Close; its Cancel DialogResult ends a modal showing.
            CancelButton = closeButton;

            activateButton.Click += activateButton_Click;
            // The key is fetched on Load rather than in the constructor.
            Load += (s, e) => ShowCurrentKey();
        }

        private void ShowCurrentKey()
        {
            string key = client.Settings.GetLicenseKey();
            currentKey.Text = key ?? "";
            // A null key leaves the box empty and shows the notice; a non-null key clears the
            // status text.
            statusLabel.Text = key == null ? "The gateway did not report a licence key." : "";
        }

        private void activateButton_Click(object sender, EventArgs e)
        {
            // The text is trimmed and sent even when it is empty. The bool that SetLicenseKey
            // returns alone picks the outcome.
            if (client.Settings.SetLicenseKey(newKey.Text.Trim()))
            {
                // The colour stays as set here until the next click changes it.
                statusLabel.ForeColor = Color.Green;
                statusLabel.Text = "The gateway accepted the licence key.";
                ShowCurrentKey();
            }
            else
            {
                statusLabel.ForeColor = Color.Red;
                statusLabel.Text = "The gateway refused the licence key.";
            }
        }
    }
}
