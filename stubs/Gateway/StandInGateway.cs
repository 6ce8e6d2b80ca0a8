// Stand-in for the radio IP gateway: the server that commands a two-way radio and that the client logs into.
// Neither the gateway nor its radio can be had here, so this program simulates both on the project's own
// AsyncSocket.SocketListener and message classes: logins against the accounts given on its command line (it holds
// no licence, so a right login is SUCCESS_TRIAL), a radio whose zone/channel/scan/monitor/emergency/power state the
// clients change, transmit and receive audio through the project's ConvertAudio, texts, call alerts, history,
// settings kept in memory, and the gateway's own events typed on standard input (see Help).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AsyncSocket;
using Shared;
using TurboVUi;

namespace StandInGateway
{
    public class Gateway : SocketListener
    {
        public const int DefaultPort = 48222;
        const int SampleRate = 11025, Bits = 16, Chunk = 2240; // 2240 bytes = 7 GSM frames, about 0.1 s
        const ulong GatewayMac = 0x0000A0B0C0D0E0F0;
        const int TextDeliveryMs = 300; // the radio network's time to deliver a text

        class Session
        {
            public SocketConnection Conn;
            public UserAccount Account;
            public User User;
            public PCUserEx PcUser;
            public LoginRequest Login;
            public AudioFormatCompression Compression = AudioFormatCompression.NONE;
            public ConvertAudio Codec;
            public bool LoggedIn;
            public MemoryStream Upgrade;
            public ServerUpgradeMsg UpgradeHeader;
            public int PlayToken;
            public override string ToString() { return User != null ? User.name + "#" + User.id : "(not logged in)"; }
        }

        class Radio
        {
            public User User;
            public bool Enabled = true;
            public float Lat, Lon;
        }

        class Stream
        {
            public AudioID Aid;
            public Session From;
            public User To;
            public AUDIO_DIRECTION Dir;
            public PCMAudioFormat Format;
            public MemoryStream Pcm = new MemoryStream();
            public IWaveFileWriter Wav;
            public string File;
            public DateTime Start = DateTime.UtcNow;
        }

        readonly object sync = new object();
        readonly Dictionary<SocketConnection, Session> sessions = new Dictionary<SocketConnection, Session>();
        readonly List<UserAccount> accounts = new List<UserAccount>();
        readonly List<Radio> radios = new List<Radio>();
        readonly Dictionary<AudioID, Stream> streams = new Dictionary<AudioID, Stream>();
        readonly Dictionary<AudioID, byte[]> keptAudio = new Dictionary<AudioID, byte[]>();
        readonly List<GWHistoryEvent> history = new List<GWHistoryEvent>();
        readonly Dictionary<INDICATOR_ID, byte> indicatorOverride = new Dictionary<INDICATOR_ID, byte>();
        readonly IAudio audio = new TurboVUiAudioLib.WindowsAudioAdapter();
        GatewaySettingsMsg settings = new GatewaySettingsMsg();
        readonly User group = User.CreateGroupId(1, "All Units");
        readonly User ownRadio = User.CreateBaseId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, 100, "Gateway radio");
        Zone[] zones;
        ushort zone = 1, chan = 1;
        bool radioConnected = true, scan, monitor, emergency;
        XCMP_PWR_LEVEL power = XCMP_PWR_LEVEL.HIGH;
        CALL_DIRECTION callDir = CALL_DIRECTION.NONE;
        User callFrom, callTo;
        string menu, extraLine;
        int menuZone;
        ulong nextClientId = 9001;
        uint nextHistoryId = 1;
        ushort nextTmsId = 1, nextStreamId = 1;
        Timer revertTimer;

        public string Name = "Stand-in Gateway";
        public string LogFolder;
        /// <summary>The gateway's version; a client of another major.minor is answered INCORRECT_VERSION.</summary>
        public int MajorVersion = TurboVUi_Gateway_Client.MajorVersion, MinorVersion = TurboVUi_Gateway_Client.MinorVersion;

        public Gateway() : base(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(3))
        {
            RegisterTypes.Init();
            zones = new Zone[] {
                new Zone(1, "Zone 1", true, new Channel[] {
                    new Channel(1, "Dispatch", true, CHANNEL_TYPE.DIGITAL), new Channel(2, "Ops", true, CHANNEL_TYPE.DIGITAL),
                    new Channel(3, "Analog 3", true, CHANNEL_TYPE.ANALOG), new Channel(4, "Talkaround", true, CHANNEL_TYPE.DIGITAL),
                    new Channel(5, "Chan 5", true, CHANNEL_TYPE.DIGITAL) }),
                new Zone(2, "Zone 2", true, new Channel[] {
                    new Channel(1, "North", true, CHANNEL_TYPE.DIGITAL), new Channel(2, "South", true, CHANNEL_TYPE.ANALOG),
                    new Channel(3, "Events", true, CHANNEL_TYPE.DIGITAL) }) };
            for (uint i = 1; i <= 3; i++)
                radios.Add(new Radio { User = User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, 1000 + i, "Unit " + (1000 + i)), Lat = 45.50f + i / 100f, Lon = -73.56f - i / 100f });
            settings.RadioIp = "192.168.10.1";
            settings.RadioId = (int)ownRadio.id;
            settings.CAINetwork = 12;
            settings.CAIGroupNetwork = 225;
            settings.ARSPort = 4005;
            settings.TMSPort = 4007;
            settings.aliases = radios.Select(r => r.User).Concat(new[] { group }).Select(u => new RadioAlias(u.isGroup) { name = u.name, mototrboId = (uint)u.id }).ToArray();

            OnClientConnect += ClientConnected;
            OnClientDisconnect += ClientDisconnected;
            OnException += (ex, c, o, h, d) => Log("error handling " + (o == null ? "?" : o.GetType().Name) + ": " + ex);
            RegisterObject<LoginRequest>(RECV_Login, false);
            RegisterObject<ChannelZoneStateMsg>(RECV_ChannelZone);
            RegisterObject<ScanStateMsg>((c, m, d) => SetState(d, () => scan = m.enabled, new ScanStateMsg(m.enabled)));
            RegisterObject<MonitorStateMsg>((c, m, d) => SetState(d, () => monitor = m.enabled, new MonitorStateMsg(m.enabled)));
            RegisterObject<EmergencyStateMsg>(RECV_EmergencyState);
            RegisterObject<PwrStateMsg>(RECV_Power);
            RegisterObject<SendEmergencyMsg>(RECV_EmergencyRevert);
            RegisterObject<RestartRadioMsg>((c, m, d) => RestartRadio());
            RegisterObject<PressButtonMsg>(RECV_Button);
            RegisterObject<EnterMenuMsg>((c, m, d) => { lock (sync) { menu = m.menu == NAV_MENU_LIST_OPTIONS.ZONE ? "Zone" : m.menu.ToString(); menuZone = zone; } PushRadio(); });
            RegisterObject<RequestToSendAudioMsg>(RECV_RequestToSend, false);
            RegisterObject<AudioStreamBeginMsg>(RECV_AudioBegin, false);
            RegisterObject<AudioStreamDataMsg>(RECV_AudioData, false);
            RegisterObject<AudioStreamEndMsg>(RECV_AudioEnd, false);
            RegisterObject<CallAlertMsg>(RECV_CallAlert);
            RegisterObject<SendTextMsg>(RECV_Text);
            RegisterObject<ChangePasswordMsg>(RECV_ChangePassword);
            RegisterObject<GetServerSettingsMsg>((c, m, d) => d.Reply(m.setting == SERVER_SETTINGS.LICENSE_KEY ? (object)new ConfigLicenseKeyMsg("") : Reply(SERVER_REPLY.FAILURE)));
            RegisterObject<ConfigLicenseKeyMsg>((c, m, d) => { Log("licence key refused: '" + m.key + "' (the stand-in holds no licence)"); d.Reply(Reply(SERVER_REPLY.FAILURE)); });
            RegisterObject<GetGatewaySettingsMsg>(RECV_GetSettings);
            RegisterObject<SetGatewaySettingsMsg>(RECV_SetSettings);
            RegisterObject<PingMsg>((c, m, d) => SendObjectTo(c, new PingReplyMsg { id = m.id }));
            RegisterObject<PingDataMsg>((c, m, d) => { if (m.reply) SendObjectTo(c, new PingDataMsg(m.id, false, m.data)); });
            RegisterObject<GetPreviousHistoryEventsMsg>(RECV_History);
            RegisterObject<HistoryAudioFileStartMsg>(RECV_HistoryPlay);
            RegisterObject<HistoryAudioFileStopMsg>((c, m, d) => { Session s = Get(c); if (s != null) Interlocked.Increment(ref s.PlayToken); });
            RegisterObject<EnableRadioMsg>((c, m, d) => RadioCommand(d, m.user, r => { r.Enabled = true; PushUsers(); }));
            RegisterObject<DisableRadioMsg>((c, m, d) => RadioCommand(d, m.user, r => { r.Enabled = false; PushUsers(); }));
            RegisterObject<RemoteMonitorRadioMsg>((c, m, d) => RadioCommand(d, m.user, r => r.Enabled, r => Background(() => Call(r.User, ownRadio, AudioStreamType.REMOTE_MONITOR, Tone(2), AUDIOEVENT_DIR.RX_MONITOR))));
            RegisterObject<RemoteCheckRadioMsg>((c, m, d) => RadioCommand(d, m.user, r => true, r => SendObjectTo(c, new RemoteCheckRadioResponseMsg { user = r.User, success = r.Enabled })));
            RegisterObject<ImmediateLocationRequestMsg>((c, m, d) => RadioCommand(d, m.user, r => true, r => SendObjectTo(c, new ImmediateLocationResponseMsg { user = r.User, state = r.Enabled ? ImmediateLocationRadioState.Found : ImmediateLocationRadioState.Fail })));
            RegisterObject<TriggeredLocationRequestMsg>((c, m, d) => RadioCommand((ReceiveMessageData<TriggeredLocationRequestMsg>)null, m.user, r => r.Enabled, r => Location(c, r)));
            RegisterObject<RebootGatewayMsg>(RECV_Reboot);
            RegisterObject<DisconnectClientMsg>(RECV_DisconnectClient);
            RegisterObject<ServerUpgradeMsg>(RECV_Upgrade, false);
        }

        // ---------------------------------------------------------------- start, stop, log

        public void Start(int port, IEnumerable<UserAccount> accountList)
        {
            lock (sync)
            {
                accounts.Clear();
                accounts.AddRange(accountList);
                settings.accounts = accounts.ToArray();
                settings.GatewayVersion = MajorVersion + "." + MinorVersion + "." + TurboVUi_Gateway_Client.BuildVersion;
            }
            if (LogFolder == null)
                LogFolder = Path.Combine(Path.GetTempPath(), "standin-gateway");
            Directory.CreateDirectory(LogFolder);
            Start(port);
            Log(Name + " listening on port " + port + ", accounts: " + string.Join(", ", accounts.Select(a => a.user + (a.isAdmin ? " (admin)" : ""))) + ", log folder " + LogFolder);
        }

        public void Stop()
        {
            foreach (var c in GetActiveConnections())
                CloseClientSocket(c, "Gateway stopped");
            Dispose();
        }

        public void Log(string text)
        {
            string line = DateTime.Now.ToString("HH:mm:ss.fff") + " " + text;
            Console.WriteLine(line);
            lock (this)
            {
                try { File.AppendAllText(Path.Combine(LogFolder ?? Path.GetTempPath(), "gateway.log"), line + Environment.NewLine); }
                catch (IOException) { }
            }
        }

        public override bool AllowReceiveObject(SocketConnection sockconn, object msg)
        {
            Session s = Get(sockconn);
            bool allowed = s != null && (s.LoggedIn || msg is IgnoreLoginBaseMessage);
            if (!(msg is AudioStreamDataMsg))
                Log((s == null ? "?" : s.ToString()) + " -> " + msg.GetType().Name + (allowed ? "" : " (ignored: not logged in)"));
            return allowed;
        }

        public override bool AllowSendObject(SocketConnection sockconn, object msg)
        {
            Session s = Get(sockconn);
            return s != null && (s.LoggedIn || msg is IgnoreLoginBaseMessage);
        }

        Session Get(SocketConnection c)
        {
            Session s;
            lock (sync)
                return c != null && sessions.TryGetValue(c, out s) ? s : null;
        }

        Session[] LoggedIn()
        {
            lock (sync)
                return sessions.Values.Where(s => s.LoggedIn).ToArray();
        }

        static ServerReplyMsg Reply(SERVER_REPLY r) { return new ServerReplyMsg { reply = r }; }

        static void Background(Action a) { new Thread(() => a()) { IsBackground = true }.Start(); }

        // ---------------------------------------------------------------- connect, login

        void ClientConnected(SocketConnection c)
        {
            Session s = new Session { Conn = c, Codec = new ConvertAudio(audio) };
            lock (sync)
                sessions[c] = s;
            Log("client connected");
            SendObjectTo(c, new ServerConnectVersionMsg { serverMajorVersion = MajorVersion, serverMinorVersion = MinorVersion, serverBuildVersion = TurboVUi_Gateway_Client.BuildVersion });
        }

        void ClientDisconnected(SocketConnection c, string reason)
        {
            Session s;
            Stream[] open;
            lock (sync)
            {
                if (!sessions.TryGetValue(c, out s))
                    return;
                sessions.Remove(c);
                open = streams.Values.Where(x => x.From == s).ToArray();
            }
            Log(s + " disconnected: " + reason);
            foreach (Stream x in open)
                EndStream(x);
            if (s.LoggedIn)
            {
                SendObjectToAll(new PCUserExUnavailableMsg { users = new PCUserEx[] { s.PcUser } });
                PushClients();
            }
        }

        void RECV_Login(SocketConnection c, LoginRequest req, ReceiveMessageData<LoginRequest> d)
        {
            Session s = Get(c);
            LoginReply reply = new LoginReply();
            reply.serverMajorVersion = MajorVersion;
            reply.serverMinorVersion = MinorVersion;
            bool sameVersion = req.clientMajorVersion == MajorVersion && req.clientMinorVersion == MinorVersion;
            reply.serverBuildVersion = TurboVUi_Gateway_Client.BuildVersion;
            reply.serverProtocolVersion = ProtocolVersion.CustomSerializer;
            UserAccount account;
            lock (sync)
            {
                if (!sameVersion)
                    account = null;
                else if (req.license_type == LICENSE_TYPE.GATEWAY_PATCH)
                    account = sessions.Values.Any(o => o.LoggedIn && o.Login.license_type == LICENSE_TYPE.GATEWAY_PATCH && o.Login.patchId == req.patchId && o.Login.MACAddress == req.MACAddress)
                        ? null : new UserAccount(req.user, "", false);
                else
                    account = accounts.FirstOrDefault(a => a.user == req.user && (SHA256.GetAsciiHash(a.password) == req.SHA256Password || (req.pass != "" && req.pass == a.password)));
                reply.response = account != null ? LOGIN_REPLY.SUCCESS_TRIAL : !sameVersion ? LOGIN_REPLY.INCORRECT_VERSION : req.license_type == LICENSE_TYPE.GATEWAY_PATCH ? LOGIN_REPLY.ALREADY_IN_PATCH : LOGIN_REPLY.INVALID_ACCOUNT;
                if (account != null)
                {
                    s.Account = account;
                    s.Login = req;
                    s.User = User.CreateClientId(nextClientId++, account.user);
                    s.User.isAdmin = account.isAdmin;
                    s.PcUser = new PCUserEx(s.User, DateTime.UtcNow, req.computerName, req.computerUser, req.ip, account.priority);
                    s.Compression = Encodable(s, req.receiveAudioCompression) ? req.receiveAudioCompression : AudioFormatCompression.NONE;
                    reply.user = s.User;
                    reply.account = new UserAccount(account.user, "", account.isAdmin);
                }
            }
            Log("login '" + req.user + "' (" + req.license_type + ", client " + req.clientMajorVersion + "." + req.clientMinorVersion + ", audio " + req.receiveAudioCompression + "): " + reply.response
                + (account != null ? " as " + s + ", sending audio as " + s.Compression : ""));
            SendObjectTo(c, reply);
            if (account == null)
                return;
            s.LoggedIn = true;
            SendObjectTo(c, new RadioStateChangeMsg(radioConnected));
            SendObjectTo(c, new GatewayNameMsg { name = Name });
            SendObjectTo(c, new GatewayRadioIdMsg { radioId = (int)ownRadio.id });
            SendObjectTo(c, new RadioFirmwareVersMsg { version = new FirmwareVersion { major = 2, minor = 10, build = 5 }, versionDisplayString = "R02.10.05" });
            SendObjectTo(c, new UpdateGatewayTimeMsg { dateTime = DateTime.UtcNow });
            object[] state;
            lock (sync)
                state = new object[] { new ChannelZoneNameUpdateMsg { zones = zones }, new ChannelZoneStateMsg(chan, zone), new ScanStateMsg(scan), new MonitorStateMsg(monitor),
                    new EmergencyStateMsg(emergency), new PwrStateMsg(power), Display(), Indicators(), UserStatus() };
            foreach (object o in state)
                SendObjectTo(c, o);
            if (req.license_type == LICENSE_TYPE.GATEWAY_PATCH)
                foreach (Session p in LoggedIn().Where(o => o.Login.license_type == LICENSE_TYPE.GATEWAY_PATCH && o.Login.patchId == req.patchId))
                    SendObjectTo(p.Conn, new PatchUpdateMsg { PatchId = req.patchId, Ips = LoggedIn().Where(o => o.Login.license_type == LICENSE_TYPE.GATEWAY_PATCH && o.Login.patchId == req.patchId).SelectMany(o => o.Login.ip ?? new string[0]).ToArray() });
            PushClients();
        }

        bool Encodable(Session s, AudioFormatCompression compression)
        {
            try { return s.Codec.Encode(new AudioID(), new byte[320], compression) != null; }
            catch (Exception) { return false; }
        }

        // ---------------------------------------------------------------- the simulated radio

        void SetState<T>(ReceiveMessageData<T> d, Action set, object push)
        {
            lock (sync) set();
            d.Reply(Reply(SERVER_REPLY.SUCCESS));
            SendObjectToAll(push);
            PushRadio();
        }

        void RECV_EmergencyState(SocketConnection c, EmergencyStateMsg m, ReceiveMessageData<EmergencyStateMsg> d)
        {
            bool started;
            lock (sync) { started = m.enabled && !emergency; emergency = m.enabled; }
            d.Reply(Reply(SERVER_REPLY.SUCCESS));
            SendObjectToAll(new EmergencyStateMsg(m.enabled));
            if (started)
                AddHistory(new GWEmergencyHistoryEventV2 { user = ownRadio });
            PushRadio();
        }

        void RECV_Power(SocketConnection c, PwrStateMsg m, ReceiveMessageData<PwrStateMsg> d)
        {
            if (!Enum.IsDefined(typeof(XCMP_PWR_LEVEL), m.level))
            {
                d.Reply(Reply(SERVER_REPLY.FAILURE));
                return;
            }
            power = m.level;
            d.Reply(Reply(SERVER_REPLY.SUCCESS));
            SendObjectToAll(new PwrStateMsg(power));
            PushRadio();
        }

        void RECV_ChannelZone(SocketConnection c, ChannelZoneStateMsg m, ReceiveMessageData<ChannelZoneStateMsg> d)
        {
            if (!SelectChannel(m.zone, m.chan))
            {
                Log("zone " + m.zone + " channel " + m.chan + " does not exist");
                ChannelZoneStateMsg now;
                lock (sync) now = new ChannelZoneStateMsg(chan, zone);
                SendObjectTo(c, now);
            }
        }

        bool SelectChannel(ushort z, ushort ch)
        {
            lock (sync)
            {
                if (z < 1 || z > zones.Length || ch < 1 || ch > zones[z - 1].channels.Length)
                    return false;
                zone = z;
                chan = ch;
            }
            Log("radio now on " + zones[z - 1].name + " / " + zones[z - 1].channels[ch - 1].name);
            SendObjectToAll(new ChannelZoneStateMsg(ch, z));
            PushRadio();
            return true;
        }

        Channel CurrentChannel { get { return zones[zone - 1].channels[chan - 1]; } }

        void RECV_EmergencyRevert(SocketConnection c, SendEmergencyMsg m, ReceiveMessageData<SendEmergencyMsg> d)
        {
            if (!SelectChannel(m.RevertZone, m.RevertChan))
                return;
            lock (sync) emergency = true;
            SendObjectToAll(new EmergencyStateMsg(true));
            AddHistory(new GWEmergencyHistoryEventV2 { user = ownRadio });
            PushRadio();
            if (revertTimer != null)
                revertTimer.Dispose();
            revertTimer = new Timer(o =>
            {
                lock (sync) emergency = false;
                SendObjectToAll(new EmergencyStateMsg(false));
                if (!SelectChannel(m.ReturnZone, m.ReturnChan))
                    PushRadio();
            }, null, Math.Max(0, m.EmergencyTimeMs), Timeout.Infinite);
        }

        void RestartRadio()
        {
            lock (sync) { radioConnected = false; scan = monitor = emergency = false; menu = null; }
            SendObjectToAll(new RadioStateChangeMsg(false));
            PushRadio();
            Background(() =>
            {
                Thread.Sleep(2000);
                lock (sync) radioConnected = true;
                SendObjectToAll(new RadioStateChangeMsg(true));
                SendObjectToAll(new ScanStateMsg(false));
                SendObjectToAll(new MonitorStateMsg(false));
                SendObjectToAll(new EmergencyStateMsg(false));
                PushRadio();
            });
        }

        void RECV_Button(SocketConnection c, PressButtonMsg m, ReceiveMessageData<PressButtonMsg> d)
        {
            if (m.state == PUI_STATE.RELEASE)
                return;
            int step = m.id == PUI_ID.CHANNEL_UP ? 1 : m.id == PUI_ID.CHANNEL_DOWN ? -1 : 0;
            if (step != 0)
            {
                int n;
                lock (sync) n = zones[zone - 1].channels.Length;
                SelectChannel(zone, (ushort)((chan - 1 + step + n) % n + 1));
                return;
            }
            switch (m.id)
            {
                case PUI_ID.RADIO_PROG_1: lock (sync) monitor = !monitor; SendObjectToAll(new MonitorStateMsg(monitor)); break;
                case PUI_ID.RADIO_PROG_2: lock (sync) scan = !scan; SendObjectToAll(new ScanStateMsg(scan)); break;
                case PUI_ID.RADIO_PROG_3: lock (sync) power = power == XCMP_PWR_LEVEL.HIGH ? XCMP_PWR_LEVEL.LOW : XCMP_PWR_LEVEL.HIGH; SendObjectToAll(new PwrStateMsg(power)); break;
                case PUI_ID.RADIO_PROG_4: lock (sync) emergency = !emergency; SendObjectToAll(new EmergencyStateMsg(emergency)); break;
                case PUI_ID.ON_OFF: RestartRadio(); return;
                case PUI_ID.MENU: lock (sync) { menu = "Zone"; menuZone = zone; } break;
                case PUI_ID.BACK_HOME: lock (sync) menu = null; break;
                case PUI_ID.LEFT_ARROW: case PUI_ID.UP_ARROW: lock (sync) menuZone = (menuZone + zones.Length - 2) % zones.Length + 1; break;
                case PUI_ID.RIGHT_ARROW: case PUI_ID.DOWN_ARROW: lock (sync) menuZone = menuZone % zones.Length + 1; break;
                case PUI_ID.OK_SELECT:
                    bool zoneMenu;
                    lock (sync) { zoneMenu = menu == "Zone"; menu = null; }
                    if (zoneMenu && SelectChannel((ushort)menuZone, 1))
                        return;
                    break;
            }
            PushRadio();
        }

        /// <summary>The display of the radio, computed from its state.</summary>
        RadioDisplay2Msg Display()
        {
            var lines = new List<RadioDisplayLineMsg>();
            Action<string, TextSize, RadioDisplayStyleFlagsMsgEnum> add = (t, size, f) => lines.Add(new RadioDisplayLineMsg(t, new RadioDisplayStyleMsg(size, TextAlign.Center, f)));
            lock (sync)
            {
                if (!radioConnected)
                    add("Restarting...", TextSize.Medium, RadioDisplayStyleFlagsMsgEnum.None);
                else if (menu != null)
                {
                    add(menu, TextSize.Medium, RadioDisplayStyleFlagsMsgEnum.Invert);
                    add(menu == "Zone" ? zones[menuZone - 1].name : "", TextSize.Medium, RadioDisplayStyleFlagsMsgEnum.None);
                }
                else
                {
                    add(CurrentChannel.name, TextSize.Large, RadioDisplayStyleFlagsMsgEnum.Bold);
                    add(zones[zone - 1].name + (power == XCMP_PWR_LEVEL.LOW ? "  L" : "  H"), TextSize.Medium, RadioDisplayStyleFlagsMsgEnum.None);
                    if (callDir == CALL_DIRECTION.TX)
                        add("TX " + callTo.ToDisplayString(), TextSize.Small, RadioDisplayStyleFlagsMsgEnum.None);
                    else if (callDir == CALL_DIRECTION.RX)
                        add("RX " + callFrom.ToDisplayString(), TextSize.Small, RadioDisplayStyleFlagsMsgEnum.None);
                    else if (emergency)
                        add("EMERGENCY", TextSize.Small, RadioDisplayStyleFlagsMsgEnum.Invert);
                    else if (scan || monitor)
                        add(scan ? "Scanning" : "Monitor", TextSize.Small, RadioDisplayStyleFlagsMsgEnum.None);
                    if (!string.IsNullOrEmpty(extraLine))
                        add(extraLine, TextSize.Small, RadioDisplayStyleFlagsMsgEnum.None);
                }
                return new RadioDisplay2Msg { lines = lines.ToArray() };
            }
        }

        /// <summary>LEDs and icons, computed from the radio's state unless set from the console.</summary>
        IndicatorsUpdateMsg Indicators()
        {
            lock (sync)
            {
                var v = new Dictionary<INDICATOR_ID, byte>();
                v[INDICATOR_ID.RED_LED] = (byte)(callDir == CALL_DIRECTION.TX ? 1 : emergency ? 6 : 0);
                v[INDICATOR_ID.GREEN_LED] = (byte)(callDir == CALL_DIRECTION.RX ? 1 : monitor ? 8 : 0);
                v[INDICATOR_ID.YELLOW_LED] = (byte)(scan ? 3 : 0);
                v[INDICATOR_ID.RSSI] = (byte)(!radioConnected ? 0 : callDir == CALL_DIRECTION.RX ? 5 : 4);
                v[INDICATOR_ID.DIVIDER_LINE] = (byte)(menu == null && radioConnected ? 1 : 0);
                v[INDICATOR_ID.SCAN] = (byte)(scan ? 1 : 0);
                v[INDICATOR_ID.EMERGENCY] = (byte)(emergency ? 1 : 0);
                v[INDICATOR_ID.POWER] = (byte)(power == XCMP_PWR_LEVEL.HIGH ? 1 : 0);
                foreach (var o in indicatorOverride)
                    v[o.Key] = o.Value;
                return new IndicatorsUpdateMsg(v.Keys.ToArray(), v.Values.ToArray());
            }
        }

        void PushRadio()
        {
            SendObjectToAll(Display());
            SendObjectToAll(Indicators());
        }

        UserStatusChangeMsgV2 UserStatus()
        {
            lock (sync)
                return new UserStatusChangeMsgV2(radios.Select(r => new UserAvailabilityStructV2(r.User)
                {
                    status = r.Enabled ? USER_AVAILABILITY_STATUS.AVAILABLE : USER_AVAILABILITY_STATUS.UNAVAILABLE,
                    lastUpdated = DateTime.UtcNow, latitude = r.Lat, longitude = r.Lon, speed = 0
                }).Concat(new[] { new UserAvailabilityStructV2(group) { status = USER_AVAILABILITY_STATUS.AVAILABLE, lastUpdated = DateTime.UtcNow } }).ToArray(), true);
        }

        void PushUsers() { SendObjectToAll(UserStatus()); }

        void PushClients() { SendObjectToAll(new PCUserExAvailableMsg(LoggedIn().Select(s => s.PcUser).ToArray(), true)); }

        User FindUser(User u)
        {
            if (u == null)
                return null;
            lock (sync)
            {
                Radio r = radios.FirstOrDefault(x => x.User.IsEqualTo(u));
                if (r != null) return r.User;
                if (group.IsEqualTo(u)) return group;
                Session s = sessions.Values.FirstOrDefault(x => x.LoggedIn && x.User.IsEqualTo(u));
                return s != null ? s.User : null;
            }
        }

        /// <summary>A command to one radio: a known radio for which ok holds succeeds, any other fails.</summary>
        void RadioCommand<T>(ReceiveMessageData<T> d, User u, Func<Radio, bool> ok, Action<Radio> then = null)
        {
            Radio r;
            lock (sync)
                r = u == null ? null : radios.FirstOrDefault(x => x.User.IsEqualTo(u));
            bool success = r != null && ok(r);
            Log((typeof(T).Name) + " " + (u == null ? "null" : u.ToString()) + ": " + (success ? "SUCCESS" : "FAILURE"));
            if (d != null)
                d.Reply(Reply(success ? SERVER_REPLY.SUCCESS : SERVER_REPLY.FAILURE));
            if (success && then != null)
                then(r);
        }

        void RadioCommand<T>(ReceiveMessageData<T> d, User u, Action<Radio> change) { RadioCommand(d, u, r => { change(r); return true; }); }

        void Location(SocketConnection c, Radio r)
        {
            r.Lat += 0.0005f;
            SendObjectTo(c, new LocationMsg());
            AddHistory(new GWGPSHistoryEventV2 { user = r.User, lat = r.Lat, lon = r.Lon, speed = 0, altitude = 30, address = "" });
        }

        // ---------------------------------------------------------------- audio

        void RECV_RequestToSend(SocketConnection c, RequestToSendAudioMsg m, ReceiveMessageData<RequestToSendAudioMsg> d)
        {
            Session s = Get(c);
            string fail = null;
            bool call = false;
            User to;
            lock (sync)
            {
                bool intercom = m.audioDir == AUDIO_DIRECTION.INTERCOM || m.audioDir == AUDIO_DIRECTION.CLIENT_TO_CLIENT;
                to = m.audioDir == AUDIO_DIRECTION.TRANSMIT_RADIO_DEFAULT ? (CurrentChannel.type == CHANNEL_TYPE.ANALOG ? User.CreateUnknownId() : group) : m.user;
                if (streams.ContainsKey(m.audioId))
                    fail = "Stream already in use";
                else if (!intercom && !radioConnected)
                    fail = "Radio not connected";
                else if (!intercom && callDir != CALL_DIRECTION.NONE)
                    fail = "Channel busy";
                else
                {
                    streams[m.audioId] = new Stream { Aid = m.audioId, From = s, To = to, Dir = m.audioDir };
                    if (call = !intercom)
                    {
                        callDir = CALL_DIRECTION.TX;
                        callFrom = s.User;
                        callTo = to;
                    }
                }
            }
            Log("transmit " + m.audioDir + " to " + to + " by " + s + ": " + (fail ?? "granted") + " (" + m.audioId + ")");
            var reply = new RequestToSendAudioReplyMsg(fail == null, SampleRate, m.audioDir, to, m.audioId);
            if (fail != null) { reply.FailSource = "Gateway"; reply.FailReason = fail; }
            SendObjectTo(c, reply);
            if (call)
            {
                SendObjectToAll(CallStatus(CALL_DIRECTION.TX, to, s.User));
                PushRadio();
            }
        }

        CallStatusChangeMsg CallStatus(CALL_DIRECTION dir, User to, User from)
        {
            lock (sync)
                return new CallStatusChangeMsg(dir, to ?? User.CreateUnknownId(), to != null && to.isGroup ? (uint)to.id : 0, from ?? User.CreateUnknownId(), 0, chan, zone);
        }

        void RECV_AudioBegin(SocketConnection c, AudioStreamBeginMsg m, ReceiveMessageData<AudioStreamBeginMsg> d)
        {
            Stream x;
            lock (sync)
                if (!streams.TryGetValue(m.aid, out x) || x.From != Get(c))
                {
                    Log("audio begin for a stream that was not granted: " + m.aid);
                    return;
                }
            x.Format = m.audioFormat;
            x.File = Path.Combine(LogFolder, "tx-" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + m.aid + ".wav");
            try { x.Wav = audio.CreateWaveFileWriter(x.File, AudioFormat.CreatePCM(m.audioFormat.sampleRate, 1, (short)m.audioFormat.bitsPerSample)); }
            catch (Exception e) { Log("cannot write " + x.File + ": " + e.Message); x.File = null; }
            Log("audio from " + x.From + " begins: " + m.audioFormat + " to " + m.toUser + (x.File != null ? ", writing " + x.File : ""));
            if (x.Dir == AUDIO_DIRECTION.INTERCOM || x.Dir == AUDIO_DIRECTION.CLIENT_TO_CLIENT)
                foreach (Session o in LoggedIn().Where(o => o != x.From))
                    SendObjectTo(o.Conn, new AudioStreamBeginMsg(x.Aid, new PCMAudioFormat(m.audioFormat.sampleRate, m.audioFormat.bitsPerSample, o.Compression), AudioStreamType.INTERCOM, m.toUser, x.From.User, 0, m.crossMuteId));
        }

        void RECV_AudioData(SocketConnection c, AudioStreamDataMsg m, ReceiveMessageData<AudioStreamDataMsg> d)
        {
            Stream x;
            lock (sync)
                if (!streams.TryGetValue(m.aid, out x) || x.Format == null)
                    return;
            byte[] pcm = x.From.Codec.Decode(m.aid, m.data, x.Format.compression);
            if (pcm == null)
                return;
            x.Pcm.Write(pcm, 0, pcm.Length);
            if (x.Wav != null)
                x.Wav.Write(pcm);
            if (x.Dir == AUDIO_DIRECTION.INTERCOM || x.Dir == AUDIO_DIRECTION.CLIENT_TO_CLIENT)
                foreach (Session o in LoggedIn().Where(o => o != x.From))
                    SendObjectTo(o.Conn, new AudioStreamDataMsg(m.aid, m.idx, o.Codec.Encode(m.aid, pcm, o.Compression)));
        }

        void RECV_AudioEnd(SocketConnection c, AudioStreamEndMsg m, ReceiveMessageData<AudioStreamEndMsg> d)
        {
            Stream x;
            lock (sync)
                if (!streams.TryGetValue(m.aid, out x) || x.From != Get(c))
                    return;
            EndStream(x);
        }

        void EndStream(Stream x)
        {
            bool call;
            lock (sync)
            {
                if (!streams.Remove(x.Aid))
                    return;
                call = callDir == CALL_DIRECTION.TX && callFrom == x.From.User;
                if (call)
                    callDir = CALL_DIRECTION.NONE;
            }
            if (x.Wav != null)
                x.Wav.Dispose();
            byte[] pcm = x.Pcm.ToArray();
            Log("audio from " + x.From + " ends: " + pcm.Length + " bytes PCM (" + (pcm.Length / 2.0 / SampleRate).ToString("0.00") + " s)" + (x.File != null ? " in " + x.File : ""));
            bool intercom = x.Dir == AUDIO_DIRECTION.INTERCOM || x.Dir == AUDIO_DIRECTION.CLIENT_TO_CLIENT;
            if (intercom)
                foreach (Session o in LoggedIn().Where(o => o != x.From))
                    SendObjectTo(o.Conn, new AudioStreamEndMsg(x.Aid));
            if (x.Format != null)
            {
                lock (sync) keptAudio[x.Aid] = pcm;
                AddHistory(new GWAudioHistoryEventV2
                {
                    user = x.From.User, toUser = x.To ?? User.CreateUnknownId(), toGroup = x.To != null && x.To.isGroup ? (int)x.To.id : 0, audio_id = x.Aid,
                    event_elaps = DateTime.UtcNow - x.Start,
                    audio_dir = intercom ? AUDIOEVENT_DIR.INTERCOM : x.To != null && !x.To.isGroup && !x.To.IsUnknown ? AUDIOEVENT_DIR.TX_PRIVATE : AUDIOEVENT_DIR.TX_GROUP
                });
            }
            if (call)
            {
                SendObjectToAll(CallStatus(CALL_DIRECTION.NONE, x.To, x.From.User));
                PushRadio();
            }
        }

        /// <summary>A call received by the radio, sent to every client in its compression and kept for history.</summary>
        public string Call(User from, User to, AudioStreamType type, byte[] pcm, AUDIOEVENT_DIR dir)
        {
            AudioID aid;
            lock (sync)
            {
                if (!radioConnected || callDir != CALL_DIRECTION.NONE)
                    return "the channel is busy";
                callDir = CALL_DIRECTION.RX;
                callFrom = from;
                callTo = to;
                aid = new AudioID(from, nextStreamId++, GatewayMac);
            }
            DateTime start = DateTime.UtcNow;
            Log("call " + type + " from " + from + " to " + to + ": " + pcm.Length + " bytes PCM (" + aid + ")");
            SendObjectToAll(CallStatus(CALL_DIRECTION.RX, to, from));
            PushRadio();
            Session[] targets = LoggedIn();
            foreach (Session s in targets)
                SendObjectTo(s.Conn, new AudioStreamBeginMsg(aid, new PCMAudioFormat(SampleRate, Bits, s.Compression), type, to, from, to.isGroup ? (uint)to.id : 0, 0));
            ushort idx = 0;
            for (int pos = 0; pos < pcm.Length; pos += Chunk, idx++)
            {
                byte[] part = pcm.Skip(pos).Take(Chunk).ToArray();
                foreach (Session s in targets)
                    SendObjectTo(s.Conn, new AudioStreamDataMsg(aid, idx, s.Codec.Encode(aid, part, s.Compression)));
                Thread.Sleep(Chunk * 1000 / (SampleRate * 2));
            }
            foreach (Session s in targets)
                SendObjectTo(s.Conn, new AudioStreamEndMsg(aid));
            lock (sync) { callDir = CALL_DIRECTION.NONE; keptAudio[aid] = pcm; }
            SendObjectToAll(CallStatus(CALL_DIRECTION.NONE, to, from));
            PushRadio();
            AddHistory(new GWAudioHistoryEventV2 { user = from, toUser = to, toGroup = to.isGroup ? (int)to.id : 0, audio_id = aid, audio_dir = dir, event_elaps = DateTime.UtcNow - start });
            return null;
        }

        public static byte[] Tone(double seconds)
        {
            var pcm = new byte[(int)(seconds * SampleRate) * 2];
            for (int i = 0; i < pcm.Length / 2; i++)
            {
                short v = (short)(8000 * Math.Sin(2 * Math.PI * 800 * i / SampleRate));
                pcm[2 * i] = (byte)v;
                pcm[2 * i + 1] = (byte)(v >> 8);
            }
            return pcm;
        }

        /// <summary>A WAV file as 11025 Hz 16-bit mono PCM (first channel, nearest sample).</summary>
        byte[] ReadWav(string file)
        {
            using (IWaveFileReader r = audio.CreateWaveFileReader(file))
            {
                var data = new byte[r.Length];
                r.Read(data, 0, data.Length);
                AudioFormat f = r.Format;
                int bytes = f.BitsPerSample / 8, frames = data.Length / f.BlockAlignment, n = (int)((long)frames * SampleRate / f.SampleRate);
                var pcm = new byte[n * 2];
                for (int i = 0; i < n; i++)
                {
                    int at = (int)((long)i * f.SampleRate / SampleRate) * f.BlockAlignment;
                    short v = bytes == 2 ? BitConverter.ToInt16(data, at) : (short)((data[at] - 128) << 8);
                    pcm[2 * i] = (byte)v;
                    pcm[2 * i + 1] = (byte)(v >> 8);
                }
                return pcm;
            }
        }

        // ---------------------------------------------------------------- alerts, texts, history

        void RECV_CallAlert(SocketConnection c, CallAlertMsg m, ReceiveMessageData<CallAlertMsg> d)
        {
            User to = FindUser(m.user);
            bool ok = to != null && !to.isGroup && !to.isClient && radioConnected;
            Log("call alert to " + m.user + ": " + (ok ? "sent" : "failed"));
            d.Reply(new CallAlertReplyMsg(ok));
            if (ok)
                AddHistory(new GWCallAlertHistoryEventV2 { user = Get(c).User, toUser = to });
        }

        void RECV_Text(SocketConnection c, SendTextMsg m, ReceiveMessageData<SendTextMsg> d)
        {
            Session s = Get(c);
            User to = FindUser(m.toUser);
            ushort tmsid;
            lock (sync) tmsid = nextTmsId++;
            DateTime now = DateTime.UtcNow;
            Log("text #" + tmsid + " to " + m.toUser + ": '" + m.text + "'" + (to == null ? " (unknown recipient)" : ""));
            SendObjectTo(c, new OnSendTextMsg(s.User, m.toUser, m.text, tmsid, now));
            if (to != null && to.isClient)
            {
                Session o = LoggedIn().FirstOrDefault(x => x.User.IsEqualTo(to));
                if (o != null)
                    SendObjectTo(o.Conn, new ReceiveTextMsg(s.User, m.text, now));
            }
            // The radio network delivers the text (or finds no such radio) a moment after the send reply.
            System.Threading.Tasks.Task.Delay(TextDeliveryMs).ContinueWith(t => SendObjectTo(c, new AckTextMsg(m.toUser, tmsid, to != null)));
            if (to != null)
                AddHistory(new GWTextHistoryEventV2 { user = s.User, toUser = to, text = m.text });
        }

        void AddHistory(GWHistoryEventV2 e)
        {
            lock (sync)
            {
                e.uid = nextHistoryId++;
                e.gatewayMAC = GatewayMac;
                e.timestamp = DateTime.UtcNow;
                e.chan = chan;
                e.zone = zone;
                e.gatewayName = Name;
                e.gatewayIPAddress = "127.0.0.1";
                e.zoneName = zones[zone - 1].name;
                e.channelName = CurrentChannel.name;
                history.Add(e);
            }
            SendObjectToAll(e);
        }

        void RECV_History(SocketConnection c, GetPreviousHistoryEventsMsg m, ReceiveMessageData<GetPreviousHistoryEventsMsg> d)
        {
            GWHistoryEvent[] list;
            lock (sync)
                list = m.searchForward
                    ? history.Where(e => e.timestamp > m.start).OrderBy(e => e.timestamp).Take((int)m.count).ToArray()
                    : history.Where(e => e.timestamp < m.start).OrderByDescending(e => e.timestamp).Take((int)m.count).ToArray();
            Log("history " + (m.searchForward ? "after " : "before ") + m.start.ToString("o") + ", " + m.count + " at most: " + list.Length + " events");
            var reply = new GetPreviousHistoryEventsMsg(m.start, m.count, m.searchForward, null, m.isPermanent);
            reply.data = DataUtil.Compress(new ObleRoClient.Serialization.SerializationHelper().SerializeGWHistory(list));
            SendObjectTo(c, reply);
        }

        void RECV_HistoryPlay(SocketConnection c, HistoryAudioFileStartMsg m, ReceiveMessageData<HistoryAudioFileStartMsg> d)
        {
            Session s = Get(c);
            byte[] pcm;
            lock (sync) keptAudio.TryGetValue(m.aid, out pcm);
            int token = Interlocked.Increment(ref s.PlayToken);
            var format = new PCMAudioFormat(SampleRate, Bits, s.Compression);
            if (pcm == null || pcm.Length == 0)
            {
                Log("history audio " + m.aid + " not kept");
                SendObjectTo(c, new HistoryAudioFileStateChangeMsg { state = FILESTREAMERSTATE.IDLE, pos = 0, audioId = m.aid, audioFormat = format });
                return;
            }
            Log("history audio " + m.aid + " streamed from " + m.pos.ToString("0.00"));
            Background(() =>
            {
                int at = (int)(Math.Min(Math.Max(m.pos, 0f), 1f) * pcm.Length) & ~1;
                SendObjectTo(c, new HistoryAudioFileStateChangeMsg { state = FILESTREAMERSTATE.STREAMING, pos = (float)at / pcm.Length, audioId = m.aid, audioFormat = format });
                for (int n = 0; at < pcm.Length && s.PlayToken == token; at += Chunk, n++)
                {
                    byte[] part = pcm.Skip(at).Take(Chunk).ToArray();
                    SendObjectTo(c, new HistoryAudioFileDataMsg { aid = m.aid, data = s.Codec.Encode(m.aid, part, s.Compression), packetNumber = n, pos = (float)Math.Min(at + Chunk, pcm.Length) / pcm.Length });
                    Thread.Sleep(Chunk * 1000 / (SampleRate * 2));
                }
                SendObjectTo(c, new HistoryAudioFileStateChangeMsg { state = FILESTREAMERSTATE.IDLE, pos = (float)Math.Min(at, pcm.Length) / pcm.Length, audioId = m.aid, audioFormat = format });
            });
        }

        // ---------------------------------------------------------------- accounts, settings, administration

        void RECV_ChangePassword(SocketConnection c, ChangePasswordMsg m, ReceiveMessageData<ChangePasswordMsg> d)
        {
            Session s = Get(c);
            SERVER_REPLY r;
            lock (sync)
            {
                if (s.Account.password != m.oldpass)
                    r = SERVER_REPLY.OLD_PASSWORDS_DONT_MATCH;
                else if (string.IsNullOrEmpty(m.newpass))
                    r = SERVER_REPLY.FAILURE;
                else
                {
                    s.Account.password = m.newpass;
                    r = SERVER_REPLY.SUCCESS;
                }
            }
            Log("password change for " + s.Account.user + ": " + r);
            d.Reply(Reply(r));
        }

        void RECV_GetSettings(SocketConnection c, GetGatewaySettingsMsg m, ReceiveMessageData<GetGatewaySettingsMsg> d)
        {
            var reply = new GatewaySettingsMsg();
            lock (sync)
            {
                foreach (var f in typeof(GatewaySettingsMsg).GetFields())
                    f.SetValue(reply, f.GetValue(settings));
                reply.DateTime = DateTime.UtcNow;
                reply.accounts = accounts.Select(a => new UserAccount(a.user, a.password, a.isAdmin)).ToArray();
            }
            d.Reply(reply);
        }

        void RECV_SetSettings(SocketConnection c, SetGatewaySettingsMsg m, ReceiveMessageData<SetGatewaySettingsMsg> d)
        {
            Session s = Get(c);
            GatewaySettingsReplyEnum r = GatewaySettingsReplyEnum.SUCCESS;
            System.Net.IPAddress ip;
            if (!s.Account.isAdmin)
                r = GatewaySettingsReplyEnum.NOT_ADMIN;
            else if (!System.Net.IPAddress.TryParse(m.RadioIp, out ip))
                r = GatewaySettingsReplyEnum.INVALID_NETWORK;
            else
                lock (sync)
                {
                    foreach (var f in typeof(GatewaySettingsMsg).GetFields())
                        f.SetValue(settings, f.GetValue(m));
                    var kept = (m.accounts ?? new UserAccount[0]).Where(a => !string.IsNullOrEmpty(a.user)).ToList();
                    foreach (var a in kept)
                    {
                        UserAccount old = accounts.FirstOrDefault(o => o.user == a.user);
                        if (old != null) { old.password = a.password; old.isAdmin = a.isAdmin; }
                        else accounts.Add(a);
                    }
                    accounts.RemoveAll(a => !kept.Any(k => k.user == a.user));
                    settings.accounts = accounts.ToArray();
                    foreach (RadioAlias alias in settings.aliases ?? new RadioAlias[0])
                        foreach (User u in radios.Select(x => x.User).Concat(new[] { group }).Where(u => u.isGroup == alias.isGroup && u.id == alias.mototrboId))
                            u.name = alias.name;
                }
            Log("gateway settings from " + s + ": " + r);
            d.Reply(new GatewaySettingsReplyMsg(r));
            if (r == GatewaySettingsReplyEnum.SUCCESS)
                PushUsers();
        }

        bool IsAdminPassword(string pass)
        {
            lock (sync)
                return accounts.Any(a => a.isAdmin && a.password == pass);
        }

        void RECV_Reboot(SocketConnection c, RebootGatewayMsg m, ReceiveMessageData<RebootGatewayMsg> d)
        {
            Session s = Get(c);
            bool ok = s.Account.isAdmin;
            Log("reboot requested by " + s + ": " + (ok ? "rebooting (every link is closed)" : "refused, not an administrator"));
            d.Reply(Reply(ok ? SERVER_REPLY.SUCCESS : SERVER_REPLY.FAILURE));
            if (ok)
                Background(() =>
                {
                    Thread.Sleep(500);
                    foreach (var conn in GetActiveConnections())
                        CloseClientSocket(conn, "Gateway rebooting");
                    lock (sync) { scan = monitor = emergency = false; menu = null; }
                });
        }

        void RECV_DisconnectClient(SocketConnection c, DisconnectClientMsg m, ReceiveMessageData<DisconnectClientMsg> d)
        {
            Session s = Get(c);
            Session target = LoggedIn().FirstOrDefault(x => m.user != null && x.User.IsEqualTo(m.user));
            Log("disconnect " + m.user + " requested by " + s + ": " + (target == null ? "no such client" : !s.Account.isAdmin ? "refused, not an administrator" : "closing its link"));
            if (target != null && s.Account.isAdmin)
                CloseClientSocket(target.Conn, "Disconnected by " + s.User.name);
        }

        void RECV_Upgrade(SocketConnection c, ServerUpgradeMsg m, ReceiveMessageData<ServerUpgradeMsg> d)
        {
            Session s = Get(c);
            var reply = new ServerUpgradeReplyMsg();
            if (!IsAdminPassword(m.adminPass))
                reply.Message = "Invalid Password";
            else if (m.beginTransfer)
            {
                s.Upgrade = new MemoryStream();
                s.UpgradeHeader = m;
                reply.Success = true;
                reply.Message = "Ready for " + m.fileSize + " bytes";
            }
            else if (s.Upgrade == null)
                reply.Message = "No upgrade transfer was started";
            else if (s.Upgrade.Length + (m.data == null ? 0 : m.data.Length) > s.UpgradeHeader.fileSize)
            {
                reply.Message = "More data than announced";
                s.Upgrade = null;
            }
            else
            {
                s.Upgrade.Write(m.data, 0, m.data.Length);
                reply.Success = true;
                reply.Message = "Received " + s.Upgrade.Length + " of " + s.UpgradeHeader.fileSize + " bytes";
                if (s.Upgrade.Length == s.UpgradeHeader.fileSize)
                {
                    string file = Path.Combine(LogFolder, "upgrade-" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".bin");
                    File.WriteAllBytes(file, s.Upgrade.ToArray());
                    reply.Message = "Upgrade of " + s.Upgrade.Length + " bytes received whole, kept in " + file + " (run parameters '" + s.UpgradeHeader.runParams + "' not run)";
                    s.Upgrade = null;
                }
            }
            Log("upgrade from " + s + ": " + (reply.Success ? "" : "refused: ") + reply.Message);
            d.Reply(reply);
        }

        // ---------------------------------------------------------------- the gateway's own events (standard input)

        public const string Help =
@"Events of the gateway (one per line):
  call <radio id> [tone|<file.wav>] [seconds]  a call from a radio to the group, heard by every client
  text <radio id> <text>                       a text message from a radio
  alert <radio id>                             a call alert from a radio
  emergency <radio id>                         an emergency from a radio
  notify <text>                                a notice text to every client (ClientNotifyMsg)
  exitclient [user]                            the exit-client message, to one user or to all
  display [text]                               an extra line on the radio display (empty clears it)
  indicator <name> <value>|auto                an indicator value, e.g. RSSI 2, GREEN_LED 8, YELLOW_LED auto
  drop [user]                                  drop a client's link (or every link)
  state                                        the radio, the radios and the clients
  help                                         this list
  quit                                         stop the gateway
Radios: 1001, 1002, 1003 (any other id is an unknown radio); group 1.";

        public string Command(string line)
        {
            string[] w = (line ?? "").Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                return "";
            string rest = w.Length > 2 ? string.Join(" ", w.Skip(2)) : "";
            ulong id = 0;
            User radio = w.Length > 1 && ulong.TryParse(w[1], out id) ? (FindUser(User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, id, "")) ?? User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, id, "")) : null;
            Log("console: " + line.Trim());
            switch (w[0].ToLowerInvariant())
            {
                case "help": return Help;
                case "call":
                    if (radio == null) return "call <radio id> [tone|<file.wav>] [seconds]";
                    double secs;
                    if (w.Length < 4 || !double.TryParse(w[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out secs))
                        secs = 2;
                    byte[] pcm;
                    try { pcm = w.Length > 2 && w[2] != "tone" ? ReadWav(w[2]) : Tone(secs); }
                    catch (Exception e) { return "cannot read " + w[2] + ": " + e.Message; }
                    User to;
                    lock (sync) to = CurrentChannel.type == CHANNEL_TYPE.ANALOG ? User.CreateUnknownId() : group;
                    Background(() => { string r = Call(radio, to, AudioStreamType.RX, pcm, AUDIOEVENT_DIR.RX_GROUP); if (r != null) Log("call refused: " + r); });
                    return "call from " + radio + " started";
                case "text":
                    if (radio == null || rest == "") return "text <radio id> <text>";
                    SendObjectToAll(new ReceiveTextMsg(radio, rest, DateTime.UtcNow));
                    AddHistory(new GWTextHistoryEventV2 { user = radio, toUser = ownRadio, text = rest });
                    return "text sent";
                case "alert":
                    if (radio == null) return "alert <radio id>";
                    SendObjectToAll(new CallAlertMsg(radio));
                    AddHistory(new GWCallAlertHistoryEventV2 { user = radio, toUser = ownRadio });
                    return "call alert sent";
                case "emergency":
                    if (radio == null) return "emergency <radio id>";
                    SendObjectToAll(new EmergencyReceiveMsg { user = radio });
                    AddHistory(new GWEmergencyHistoryEventV2 { user = radio });
                    return "emergency sent";
                case "notify":
                    if (w.Length < 2) return "notify <text>";
                    SendObjectToAll(new ClientNotifyMsg { msg = line.Trim().Substring(w[0].Length).Trim() });
                    return "notice sent";
                case "exitclient":
                    foreach (Session s in Clients(w)) SendObjectTo(s.Conn, new ExitClientApplicationMsg());
                    return "exit-client message sent";
                case "display":
                    lock (sync) extraLine = line.Trim().Substring(w[0].Length).Trim();
                    PushRadio();
                    return "display updated";
                case "indicator":
                    INDICATOR_ID ind;
                    byte value;
                    if (w.Length < 3 || !Enum.TryParse(w[1], true, out ind)) return "indicator <" + string.Join("|", Enum.GetNames(typeof(INDICATOR_ID))) + "> <value>|auto";
                    lock (sync)
                    {
                        if (byte.TryParse(w[2], out value)) indicatorOverride[ind] = value;
                        else indicatorOverride.Remove(ind);
                    }
                    SendObjectToAll(new IndicatorUpdateMsg(ind, value));
                    PushRadio();
                    return "indicator " + ind + " = " + w[2];
                case "drop":
                    foreach (Session s in Clients(w)) CloseClientSocket(s.Conn, "Link dropped by the gateway");
                    return "dropped";
                case "state":
                    lock (sync)
                        return string.Format("radio {0}, {1} / {2}, scan {3}, monitor {4}, emergency {5}, power {6}, call {7}\nradios: {8}\nclients: {9}\nhistory: {10} events",
                            radioConnected ? "connected" : "restarting", zones[zone - 1].name, CurrentChannel.name, scan, monitor, emergency, power, callDir,
                            string.Join(", ", radios.Select(r => r.User + (r.Enabled ? "" : " (disabled)"))),
                            string.Join(", ", sessions.Values.Where(s => s.LoggedIn).Select(s => s.ToString() + " [" + s.Compression + "]")), history.Count);
                default:
                    return "unknown command, type help";
            }
        }

        Session[] Clients(string[] w)
        {
            return LoggedIn().Where(s => w.Length < 2 || s.User.name == w[1]).ToArray();
        }
    }
}
