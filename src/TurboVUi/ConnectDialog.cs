/*
 * Drives the login form: the connect button checks the fields, saves the last address and user,
 * and enters the connecting state. ChangeState makes one attempt at once and starts connect_timer,
 * which makes another attempt every 5000 ms. Each attempt resolves the address through
 * ResolveAddress, gives the endpoint and credentials to the client, and connects on a background
 * task. The client's OnConnect reply is moved back to the UI thread; a rejection stops the
 * attempts and shows a message, and a success closes the dialog with OK. The client handlers are
 * added in the constructor and removed in CloseDialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Shared;
using System.Web;
using System.Diagnostics;
using System.Threading;
using ClientSettingsLib;
using FileLogLib;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using ComponentFactory.Krypton.Toolkit;

namespace TurboVUi
{
    public partial class ConnectDialog : BrandedForm
    {
        /// <summary>
        /// Shared client whose OnConnect and OnNotifyMessage events this form subscribes to; it
        /// gets new login info before every attempt.
        /// </summary>
        private TurboVUi_Gateway_Client client;
        private OnConnectDel onConnectDel;
        private OnNotifyMessageDel onNotifyMessageDel;

        /// <summary>
        /// Counts attempts since the last Connect press; it is reset before the first attempt, and
        /// without autoReconnect the sixth call gives up.
        /// </summary>
        private int tryCounter;

        /// <summary>
        /// True between ChangeState(true) and ChangeState(false); it gates TryConnect and reply
        /// handling, and decides whether the connect button starts or stops attempts.
        /// </summary>
        private bool connecting;
        /// <summary>
        /// When set, TryConnect retries with no attempt limit, and Shown starts connecting without
        /// a click; a manual Disconnect or an unresolvable host clears it.
        /// </summary>
        private bool autoReconnect;
        /// <summary>
        /// Keeps the address given to the Address setter so that Shown can write it back into the
        /// combo box.
        /// </summary>
        private string tempAddress;
        private bool connectTimerLock = false;

        /// <summary>
        /// Static cache, shared by all dialogs, from host text (after alias and port stripping) to
        /// its last good endpoint; it is used when a later resolution fails, and the cached
        /// endpoint keeps the port it was stored with.
        /// </summary>
        public  static Dictionary<string, System.Net.IPEndPoint> ipEndpointDictionary = new Dictionary<string, System.Net.IPEndPoint>();
        
        /// <summary>
        /// The delegates are kept in fields so that CloseDialog can remove the same instances it
        /// added here.
        /// </summary>
        public ConnectDialog(TurboVUi_Gateway_Client client)
        {
            this.tempAddress = "";

            InitializeComponent();

            this.client = client;

            this.statusLabel.Text = "";

            this.onConnectDel = new OnConnectDel(client_OnConnect);
            this.client.OnConnect += this.onConnectDel;

            this.onNotifyMessageDel = new OnNotifyMessageDel(client_OnNotifyMessage);
            this.client.OnNotifyMessage += this.onNotifyMessageDel;

            // Besides filling the combo box, this makes sure the alias list is not null, which
            // ResolveAddress needs before it loops over it.
            LoadGatewayAddresses();

            // Set the last connected info.
            this.Address = GlobalClientSettings.ClientSettings.lastaddress;
            this.Username = GlobalClientSettings.ClientSettings.lastuser;

        }

        /// <summary>
        /// Each name is inserted at index 0, so the list shows the aliases in reverse order and
        /// drops repeated names; for example, aliases A, B, A give items B, A.
        /// </summary>
        private void LoadGatewayAddresses()
        {
            this.gatewayComboBox.Items.Clear();

            if (GlobalClientSettings.ClientSettings.aliases != null)
            {
                // Find the gateways
                foreach (ServerAlias alias in GlobalClientSettings.ClientSettings.aliases)
                {   
                    // Make sure the entry has no duplicates.
                    if (!this.gatewayComboBox.Items.Contains(alias.name))
                    {
                        this.gatewayComboBox.Items.Insert(0, alias.name);
                    }
                }
            }
            else
            {
                GlobalClientSettings.ClientSettings.aliases = new List<ServerAlias>();
            }


        }

        /// <summary>
        /// Reads trimmed text; the setter also stores the value for Shown.
        /// </summary>
        public string Address
        {
            get
            {
                return this.gatewayComboBox.Text.Trim();
            }
            set
            {
                this.gatewayComboBox.Text = value;
                tempAddress = value;
            }
        }

        public string Username
        {
            get
            {
                return this.usernameTextBox.Text.Trim();
            }
            set
            {
                this.usernameTextBox.Text = value;
            }
        }

        public string Password
        {
            get
            {
                return this.passwordTextBox.Text.Trim();
            }
            set
            {
                this.passwordTextBox.Text = value;
            }
        }

        public bool AutoReconnect
        {
            get
            {
                return this.autoReconnect;
            }
            set
            {
                this.autoReconnect = value;
            }
        }

        /// <summary>
        /// Writes the stored address back, and if AutoReconnect was set before showing, acts as if
        /// Connect were pressed.
        /// </summary>
        private void ConnectDialog_Shown(object sender, EventArgs e)
        {
            this.gatewayComboBox.Text = tempAddress;

            if(AutoReconnect)
            {
                connectButton_Click(null, null);
            }
        }
        /// <summary>
        /// Cancel goes through CloseDialog so the client handlers are removed as well.
        /// </summary>
        private void exitButton_Click(object sender, EventArgs e)
        {
            if (KryptonMessageBox.Show("Are you sure you want to exit?", "TurboVUi", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                this.CloseDialog(DialogResult.Cancel);
            }
        }
        /// <summary>
        /// Updates the controls and pumps messages so the new button text appears before the
        /// synchronous first attempt runs.
        /// </summary>
        private void ChangeState(bool connecting)
        {
            this.connecting = connecting;
            this.connectButton.Text = connecting ? "Disconnect" : "Connect";


            this.gatewayComboBox.Enabled = !connecting;
            this.usernameTextBox.Enabled = !connecting;
            this.passwordTextBox.Enabled = !connecting;

            Application.DoEvents();

            // connecting is already set, so this makes an immediate attempt when true; when false,
            // TryConnect returns at once, and ChangeState called from inside TryConnect does not
            // recurse further.
            this.connect_timer_Tick(null, null);
            this.connect_timer.Enabled = connecting;
        }

        private void connect_timer_Tick(object sender, EventArgs e)
        {
            this.TryConnect();
        }

        // Attempts to resolve an address using the server alias list.
        public static IPEndPoint ResolveAddress(string addr)
        {
            // The default port number to connect.
            int port = 48222;

            // Resolve the address through the server alias list.
            addr = addr.Trim();
            // An exact alias name is replaced by its host, which may carry its own port; if
            // several aliases match, the last one wins.
            foreach (ServerAlias sa in GlobalClientSettings.ClientSettings.aliases)
            {
                if (sa.name == addr)
                {
                    addr = sa.host;
                }
            }


            // Strip off the :port
            try
            {
                // For example, "hostA:6000" gives host "hostA" and port 6000; a non-numeric port
                // throws and returns null, and port 0 or 70000 returns null; parts after a second
                // colon are ignored.
                string[] splits = addr.Split(':');
                if (splits.Length > 1)
                {
                    // Set the address.
                    addr = splits[0];

                    // Get the port.
                    port = System.Convert.ToInt32(splits[1]);

                    // Error check.
                    if (port <= 0 || port >= 65536)
                    {
                        return null;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }


            IPEndPoint result = null;

            // Try to parse as an ip address.
            try
            {
                result = new IPEndPoint(IPAddress.Any, port);

                result = new IPEndPoint(IPAddress.Parse(addr), port);
            }
            catch (Exception)
            {
                // Failed to parse the ip address.


                // Try to resolve as a dns name.

                try
                {
                    // Synchronous lookup that takes the last address in the returned list; if it
                    // throws, result stays the Any endpoint.
                    IPHostEntry dns = Dns.GetHostEntry(addr);
                    IPAddress[] dnsAddrs = dns.AddressList;

                    result = new IPEndPoint(dnsAddrs[dnsAddrs.Length - 1], port);
                }
                catch
                {
                }


            }

            if((result == null) || (result.Address.ToString() == "0.0.0.0"))
            {
                if (ipEndpointDictionary.ContainsKey(addr))
                {
                    result = ipEndpointDictionary[addr];
                }
            }
            else
            {
                ipEndpointDictionary[addr] = result;
            }
            return result;
        }

 
        /// <summary>
        /// Aliases may change in the config form, so the list is reloaded after it closes.
        /// </summary>
        private void settingsButton_Click(object sender, EventArgs e)
        {
            ClientConfigForm frm = new ClientConfigForm();
            frm.ShowDialog();

            LoadGatewayAddresses();
        }


        /// <summary>
        /// Toggles between starting and stopping attempts; the address is checked after trimming,
        /// but the username and password are checked untrimmed, so whitespace passes here and is
        /// trimmed when sent.
        /// </summary>
        private void connectButton_Click(object sender, EventArgs e)
        {
            if (!this.connecting)
            {
                if (this.gatewayComboBox.Text.Trim() == "")
                {
                    this.gatewayComboBox.Select();
                    return;
                }
                if(this.usernameTextBox.Text == "")
                {
                    this.usernameTextBox.Select();
                    return;
                }
                if(this.passwordTextBox.Text == "")
                {
                    this.passwordTextBox.Select();
                    return;
                }

                GlobalClientSettings.ClientSettings.lastaddress = this.Address;
                GlobalClientSettings.ClientSettings.lastuser = this.Username;
                try
                {
                    // A failed save is ignored, so connecting goes ahead anyway.
                    GlobalClientSettings.ClientSettings.SaveSettings();
                }
                catch
                {
                }

                this.tryCounter = 0;

                this.ChangeState(true);
            }
            else
            {
                // Clearing autoReconnect makes the attempt limit apply again; ChangeState(false)
                // stops the timer, and the attempt under way is dropped.
                this.autoReconnect = false;
                statusLabel.Text = "";
                this.ChangeState(false);
                client.Disconnect();
            }
        }

        private void TryConnect()
        {
            if (this.connecting)
            {
                // The first attempt comes at the press, and later ones on ticks 5 s apart; the
                // sixth call, about 25 s in, shows the error and stops.
                this.tryCounter++;
                if (this.tryCounter > 5 && !autoReconnect)
                {
                    this.statusLabel.Text = "Error connecting to gateway.";
                    this.statusLabel.StateCommon.ShortText.Color1 = Color.Red;

                    this.ChangeState(false);
                    return;
                }

                // Resolution, including DNS, runs on the UI thread during the timer tick.
                IPEndPoint endPoint = ResolveAddress(this.Address);

                if ((endPoint != null) && (endPoint.Address.ToString() != "0.0.0.0"))
                {
                    this.statusLabel.Text = "Connecting... Try " + this.tryCounter.ToString();
                    this.statusLabel.StateCommon.ShortText.Color1 = Color.Black;

                    Application.DoEvents();

                    Thread.Sleep(100);

                    FileLog.Debug("ConnectDialog.TryConnect()");
                    // Each attempt drops any earlier connection before setting new login info.
                    client.Disconnect();

                    
                    TurboVUiEndPoint gatewayEndPoint = new TurboVUiEndPoint(endPoint.Address, endPoint.Port);

                    client.SetLoginInfo(gatewayEndPoint, this.Username, this.Password);
                    // Connect runs on a thread-pool thread, so OnConnect may be raised off the UI
                    // thread.
                    Task.Run(() => {
                        client.Connect();
                    });
                }
                else
                {
                    // An unresolvable host ends the attempts even in auto-reconnect mode.
                    this.autoReconnect = false;

                    statusLabel.Text = "The host address specified could not be resolved.";

                    this.ChangeState(false);
                }
            }
        }
        
        /// <summary>
        /// Re-posts itself to the UI thread. Replies that arrive after connecting was cleared are
        /// dropped, and NO_RESPONSE or 0 is ignored so the timer keeps retrying.
        /// </summary>
        private void client_OnConnect(TurboVUi_Gateway_Client client, LoginReply reply)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new OnConnectDel(this.client_OnConnect), new object[] { client, reply });
                return;
            }

            if (!this.connecting)
            {
                return;
            }

            if((reply.response == LOGIN_REPLY.NO_RESPONSE) || (reply.response == 0))
            {
                return;
            }

            if (reply.response == LOGIN_REPLY.INVALID_ACCOUNT)
            {
                ChangeState(false);

                statusLabel.Text = "Warning: Invalid username/password";
                statusLabel.StateCommon.ShortText.Color1 = Color.Blue;
                return;
            }

            if (reply.response == LOGIN_REPLY.INCORRECT_VERSION)
            {
                ChangeState(false);

                // Shows the server-supplied major.minor version, for example "Client version 2.3
                // required."
                statusLabel.Text = "Warning: Client version " + reply.serverMajorVersion.ToString() + "." + reply.serverMinorVersion.ToString() + " required.";
                statusLabel.StateCommon.ShortText.Color1 = Color.Blue;

                return;

            }
            // Both success kinds stop the timer and close the dialog with OK.
            if (reply.response == LOGIN_REPLY.SUCCESS_TRIAL)
            {
                this.ChangeState(false);
                this.CloseDialog(DialogResult.OK);
            }
            if (reply.response == LOGIN_REPLY.SUCCESS)
            {
                this.ChangeState(false);
                this.CloseDialog(DialogResult.OK);
            }

            return;

        }

        private void client_OnNotifyMessage(TurboVUi_Gateway_Client client, string msg)
        {
        }

        /// <summary>
        /// Setting DialogResult closes the modal form; the handlers are removed first so the client
        /// stops calling into it.
        /// </summary>
        private void CloseDialog(DialogResult result)
        {
            this.client.OnConnect -= this.onConnectDel;
            this.client.OnNotifyMessage -= this.onNotifyMessageDel;

            this.DialogResult = result;
        }

        /// <summary>
        /// Enter (char 13) in the combo box, username or password acts like the connect button.
        /// </summary>
        private void loginField_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                connectButton_Click(null, null);
            }

        }

    }
}
