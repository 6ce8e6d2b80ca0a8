// Example of the gateway client's calls that no window makes (TurboVUi_Gateway_Client): it connects to a gateway
// (the stand-in gateway in stubs/Gateway when run after the README's start command), makes each call once and
// prints what came back.
using System;
using System.Linq;
using System.Net;
using System.Threading;
using TurboVUi;

namespace GatewayClientExample
{
    /// <summary>
    /// Parses "-a host:port", "-u user" and "-p password" argument pairs over their defaults,
    /// connects a gateway client to the first IPv4 address the host resolves to, and returns 1 when
    /// the login brings no answer or a response other than SUCCESS or SUCCESS_TRIAL. It then makes
    /// each call in turn and prints one line per result. Await hooks a handler that stores the
    /// reported value and sets an event, makes the call, and waits up to eight seconds; on timeout
    /// it gives default(T), which prints as "no answer" or "none". A second client (id 77) connects
    /// and is then dropped through DisconnectClient. RebootGateway comes last, and Main returns 0.
    /// </summary>
    public static class Example
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(8);

        static void Print(string what, object answer) { Console.WriteLine("{0,-34} {1}", what, answer); }

        static T Await<T>(Action<Action<T>> subscribe, Action call)
        {
            T value = default(T);
            var done = new ManualResetEvent(false);
            subscribe(v => { value = v; done.Set(); });
            call();
            return done.WaitOne(Wait) ? value : default(T);
        }

        public static int Main(string[] args)
        {
            string address = "127.0.0.1:48222", user = "operator", password = "radio";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "-a") address = args[i + 1];
                if (args[i] == "-u") user = args[i + 1];
                if (args[i] == "-p") password = args[i + 1];
            }
            string[] hp = address.Split(':');
            var host = new TurboVUiEndPoint(Dns.GetHostAddresses(hp[0]).First(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork), hp.Length > 1 ? int.Parse(hp[1]) : 48222);
            var audio = new TurboVUiAudioLib.WindowsAudioAdapter();
            var client = new TurboVUi_Gateway_Client(LICENSE_TYPE.TURBOVUI_SOLO, host, user, password, null, audio, null);

            client.RegisterObject<ServerConnectVersionMsg>((c, m) => Print("RegisterObject<ServerConnectVersionMsg>", m.serverMajorVersion + "." + m.serverMinorVersion + "." + m.serverBuildVersion));
            LoginReply reply = Await<LoginReply>(f => client.OnConnect += (c, r) => f(r), client.Connect);
            Print("Connect (" + user + ")", reply == null ? "no answer" : reply.response + ", user " + reply.user + ", gateway version " + reply.serverMajorVersion + "." + reply.serverMinorVersion);
            if (reply == null || (reply.response != LOGIN_REPLY.SUCCESS && reply.response != LOGIN_REPLY.SUCCESS_TRIAL))
                return 1;
            Thread.Sleep(500);
            User radio = User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, 1001, ""), unknown = User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, 4242, "");

            Print("Ping", Await<TimeSpan?>(f => client.OnPingReply += t => f(t), client.Ping)?.TotalMilliseconds.ToString("0.0 ms") ?? "no reply");
            Print("PingData", client.PingData(true, new byte[1000]).TotalMilliseconds.ToString("0.0 ms"));
            Print("DisableRadio 1001", client.DisableRadio(radio));
            Print("EnableRadio 1001", client.EnableRadio(radio));
            Print("EnableRadio 4242 (unknown)", client.EnableRadio(unknown));
            var check = Await<string>(f => client.OnRemoteCheckRadioResponse += (u, ok) => f(u + " answered " + ok), () => Print("RemoteCheckRadio 1001", client.RemoteCheckRadio(radio, Wait)));
            Print("  OnRemoteCheckRadioResponse", check);
            var location = Await<ImmediateLocationResponseMsg>(f => client.OnImmediateLocationResponse += (c, m) => f(m), () => Print("ImmediateLocationRequest 1001", client.ImmediateLocationRequest(radio)));
            Print("  OnImmediateLocationResponse", location == null ? "none" : location.user + " " + location.state);
            Print("ImmediateLocationRequest (no wait)", client.ImmediateLocationRequest(radio, false));
            var gps = Await<HistoryEventV2>(f => client.OnHistoryEventV2 += (c, e) => { if (e is GPSHistoryEventV2) f(e); }, () => Print("TriggeredLocationRequest 1002", client.TriggeredLocationRequest(User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, 1002, ""))));
            Print("  OnHistoryEventV2 (GPS)", gps == null ? "none" : gps.user + " at " + ((GPSHistoryEventV2)gps).lat + ", " + ((GPSHistoryEventV2)gps).lon);
            var monitored = Await<HistoryEventV2>(f => client.OnHistoryEventV2 += (c, e) => { if (e is AudioHistoryEventV2) f(e); }, () => Print("RemoteMonitorRadio 1003", client.RemoteMonitorRadio(User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, 1003, ""))));
            Print("  OnHistoryEventV2 (audio)", monitored == null ? "none" : monitored.GetDetails());

            var events = Await<HistoryEvent[]>(f => client.OnGetPreviousHistoryEvents += (e, fwd) => f(e), () => client.GetPreviousHistoryEvents(DateTime.UtcNow.AddMinutes(1), 10, false));
            Print("GetPreviousHistoryEvents", events == null ? "no answer" : events.Length + " events: " + string.Join(", ", events.Select(e => e.GetType().Name)));
            var audioEvent = events == null ? null : events.OfType<AudioHistoryEventV2>().FirstOrDefault();
            if (audioEvent != null)
            {
                var playing = Await<string>(f => client.OnHistoryAudioFileStateChange += (p, pos) => f(p + " at " + pos.ToString("0.00")), () => client.PlayAudioHistoryEvent(audioEvent.audio_id, 0));
                Print("PlayAudioHistoryEvent", playing ?? "no answer");
                var stopped = Await<string>(f => client.OnHistoryAudioFileStateChange += (p, pos) => { if (!p) f("stopped at " + pos.ToString("0.00")); }, client.StopAudioHistoryEvent);
                Print("StopAudioHistoryEvent", stopped ?? "no answer");
            }

            Print("SendObject(PressButton CH up)", Await<string>(f => client.OnChannelZoneStateChange += (ch, z, t) => f("now zone " + z + " channel " + ch + " " + client.ChannelName), () => client.SendObject(new PressButtonMsg(PUI_ID.CHANNEL_UP, PUI_STATE.PRESS))) ?? "no answer");
            object key = client.SendObjectWait(new GetServerSettingsMsg(SERVER_SETTINGS.LICENSE_KEY), Wait);
            Print("SendObjectWait(GetServerSettings)", key is ConfigLicenseKeyMsg ? "licence key '" + ((ConfigLicenseKeyMsg)key).key + "'" : key ?? "no reply");
            var async = new ManualResetEvent(false);
            client.SendObjectWait(new GetGatewaySettingsMsg(), Wait, o => { Print("SendObjectWait(.., callback)", o is GatewaySettingsMsg ? "gateway settings, version " + ((GatewaySettingsMsg)o).GatewayVersion : o ?? "no reply"); async.Set(); });
            async.WaitOne(Wait);

            var upgrade = new ManualResetEvent(false);
            client.OnUpgradeServer += (c, progress, e) => { Print("  OnUpgradeServer", progress.ToString("P0") + (e != null ? " " + e.Message : "")); if (progress >= 1 || e != null) upgrade.Set(); };
            Print("UpgradeServer (120000 bytes)", client.UpgradeServer(password, new byte[120000], "-example"));
            upgrade.WaitOne(Wait);

            var patch = new TurboVUi_Gateway_Client(host, 77, null, audio);
            patch.OnPatchUpdated += (c, id, ips) => Print("  OnPatchUpdated", "patch " + id + " with " + ips.Length + " addresses");
            var patchReply = Await<LoginReply>(f => patch.OnConnect += (c, r) => f(r), patch.Connect);
            Print("patch client Connect", patchReply == null ? "no answer" : patchReply.response + ", user " + patchReply.user);
            Thread.Sleep(300);
            var dropped = Await<string>(f => patch.OnDisconnect += (c, t) => f("patch client disconnected"), () => client.DisconnectClient(patch.User));
            Print("DisconnectClient(patch client)", dropped ?? "still connected");
            patch.Dispose();

            var gone = Await<string>(f => client.OnDisconnect += (c, t) => f("link closed by the gateway"), () => Print("RebootGateway", client.RebootGateway()));
            Print("  OnDisconnect", gone ?? "still connected");
            client.Dispose();
            return 0;
        }
    }
}
