/*
 * Reads the gateway settings when the form loads, then builds three views from them: every
 * non-array public field goes into the General list, with NetworkInfo spread out into its own
 * fields, and the accounts and aliases arrays fill their two grids. Save builds a
 * SetGatewaySettingsMsg by copying every public field of the last settings read. It then replaces
 * only the accounts and aliases arrays with the grid rows, sends the message and shows the
 * gateway's reply in the status label. LoadSettings disables Save when the read returns null,
 * because the copy needs those loaded fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TurboVUi
{
    /// <summary>
    /// Settings ▸ Gateway: reads the gateway's settings, shows its general values, and edits the
    /// user accounts and radio aliases, which Save writes back (the client keeps the gateway's
    /// current network, radio and time values when it sends them).
    /// </summary>
    public class ServerSettingsForm : Shared.BrandedForm
    {
        TurboVUi_Gateway_Client client;
        /// <summary>
        /// The settings from the last read; Save copies its fields, so it must be non-null whenever
        /// Save is enabled.
        /// </summary>
        GatewaySettingsMsg loaded;
        ListView general = new ListView() { Name = "general", View = View.Details, Dock = DockStyle.Fill, FullRowSelect = true };
        DataGridView accounts = new DataGridView() { Name = "accounts", Dock = DockStyle.Fill };
        DataGridView aliases = new DataGridView() { Name = "aliases", Dock = DockStyle.Fill };
        Label statusLabel = new Label() { Name = "statusLabel", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        Button saveButton = new Button() { Name = "saveButton", Text = "Save", Dock = DockStyle.Right };
        Button closeButton = new Button() { Name = "closeButton", Text = "Close", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };

        public ServerSettingsForm(TurboVUi_Gateway_Client client)
        {
            this.client = client;
            Text = "Gateway Settings";
            Size = new Size(560, 460);

            general.Columns.Add("Setting", 180);
            general.Columns.Add("Value", 320);
            accounts.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = "User", Name = "user" });
            accounts.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = "Password", Name = "password" });
            accounts.Columns.Add(new DataGridViewCheckBoxColumn() { HeaderText = "Admin", Name = "isAdmin" });
            aliases.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = "Name", Name = "name" });
            // Typing the id columns as uint makes the grid keep numbers rather than text in these
            // cells.
            aliases.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = "MOTOTRBO Id", Name = "mototrboId", ValueType = typeof(uint) });
            aliases.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = "MDC Id", Name = "mdc", ValueType = typeof(uint) });
            aliases.Columns.Add(new DataGridViewCheckBoxColumn() { HeaderText = "Group", Name = "isGroup" });

            TabControl tabs = new TabControl() { Dock = DockStyle.Fill };
            tabs.TabPages.Add("General");
            tabs.TabPages[0].Controls.Add(general);
            tabs.TabPages.Add("Accounts");
            tabs.TabPages[1].Controls.Add(accounts);
            tabs.TabPages.Add("Radio Aliases");
            tabs.TabPages[2].Controls.Add(aliases);
            Panel bottom = new Panel() { Dock = DockStyle.Bottom, Height = 28 };
            bottom.Controls.Add(statusLabel);
            // The same docking order applies here: Close, added last, sits at the far right, Save
            // sits to its left, and the label fills the rest.
            bottom.Controls.Add(saveButton);
            bottom.Controls.Add(closeButton);
            // The Fill tab control is added before the bottom-docked panel; Windows Forms docks
            // the last-added control first, so the panel takes its strip and the tabs fill the
            // space above it.
            Controls.Add(tabs);
            Controls.Add(bottom);
            // Esc presses Close.
            CancelButton = closeButton;

            saveButton.Click += saveButton_Click;
            // The settings are read on Load rather than in the constructor, so creating the form
            // does not contact the gateway.
            Load += (s, e) => LoadSettings();
        }

        private void LoadSettings()
        {
            // The result is stored in loaded even when it is null, and all three views are cleared
            // before the null check, so a failed read leaves the views empty instead of showing
            // stale values.
            GatewaySettingsMsg settings = loaded = client.Settings.GetGatewaySettings();
            general.Items.Clear();
            accounts.Rows.Clear();
            aliases.Rows.Clear();
            if (settings == null)
            {
                statusLabel.Text = "The gateway settings could not be read.";
                saveButton.Enabled = false;
                return;
            }

            foreach (FieldInfo field in typeof(GatewaySettingsMsg).GetFields())
            {
                object value = field.GetValue(settings);
                // Arrays, namely the accounts and aliases, are skipped here because they have
                // their own tabs.
                if (value is Array)
                    continue;
                if (value is NetworkInfo)
                {
                    // A NetworkInfo value is flattened into one row per field of its own rather
                    // than shown as a single object string.
                    foreach (FieldInfo netField in value.GetType().GetFields())
                        general.Items.Add(new ListViewItem(new string[] { netField.Name, Convert.ToString(netField.GetValue(value)) }));
                    continue;
                }
                // Convert.ToString turns a null field into an empty string, so a missing value
                // shows as a blank Value cell.
                general.Items.Add(new ListViewItem(new string[] { field.Name, Convert.ToString(value) }));
            }
            foreach (UserAccount account in settings.accounts)
                accounts.Rows.Add(account.user, account.password, account.isAdmin);
            foreach (RadioAlias alias in settings.aliases)
                aliases.Rows.Add(alias.name, alias.mototrboId, alias.mdc, alias.isGroup);
            statusLabel.Text = "";
            saveButton.Enabled = true;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            SetGatewaySettingsMsg settings = new SetGatewaySettingsMsg();
            // The copy carries every field of the loaded settings, including the network values
            // shown under General, so the only changes sent are the two arrays set below.
            foreach (FieldInfo field in typeof(GatewaySettingsMsg).GetFields())
                field.SetValue(settings, field.GetValue(loaded));
            List<UserAccount> accountList = new List<UserAccount>();
            // The grid's empty new-entry row is skipped. For empty cells, Convert.ToString gives
            // "" and Convert.ToBoolean gives false, so a user typed without ticking Admin is sent
            // as a non-admin.
            foreach (DataGridViewRow row in accounts.Rows)
                if (!row.IsNewRow)
                    accountList.Add(new UserAccount(Convert.ToString(row.Cells[0].Value), Convert.ToString(row.Cells[1].Value), Convert.ToBoolean(row.Cells[2].Value)));
            List<RadioAlias> aliasList = new List<RadioAlias>();
            // An empty id cell converts to 0 through Convert.ToUInt32, so an alias with only a
            // name is sent with MOTOTRBO id 0 and MDC id 0.
            foreach (DataGridViewRow row in aliases.Rows)
                if (!row.IsNewRow)
                    aliasList.Add(new RadioAlias(Convert.ToBoolean(row.Cells[3].Value)) { name = Convert.ToString(row.Cells[0].Value), mototrboId = Convert.ToUInt32(row.Cells[1].Value), mdc = Convert.ToUInt32(row.Cells[2].Value) });
            settings.accounts = accountList.ToArray();
            settings.aliases = aliasList.ToArray();

            GatewaySettingsReplyEnum reply = client.Settings.SetGatewaySettings(settings);
            switch (reply)
            {
                case GatewaySettingsReplyEnum.SUCCESS:
                    statusLabel.Text = "The gateway settings were saved.";
                    break;
                case GatewaySettingsReplyEnum.NOT_ADMIN:
                    statusLabel.Text = "Only an administrator can change the gateway settings.";
                    break;
                case GatewaySettingsReplyEnum.INVALID_NETWORK:
                    statusLabel.Text = "The gateway refused the network settings.";
                    break;
                // Any reply other than the three named ones ends here.
                default:
                    statusLabel.Text = "The gateway settings were not saved.";
                    break;
            }
        }
    }
}
