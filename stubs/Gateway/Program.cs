// Stand-in for the radio IP gateway (see StandInGateway.cs): the command line of the stand-in program.
using System;
using System.Collections.Generic;
using System.Threading;
using TurboVUi;

namespace StandInGateway
{
    public static class Program
    {
        const string Usage = "StandInGateway [-port <port>] -u <user> -p <password> [-u <user> -p <password> ...] [-log <folder>] [-version <major.minor>]\n" +
            "  Stands in for the radio IP gateway on port 48222 by default. The first account is the administrator.\n" +
            "  -version: the gateway's version (default: the client's own); a client of another version is refused.";

        public static int Main(string[] args)
        {
            int port = Gateway.DefaultPort;
            var accounts = new List<UserAccount>();
            string log = null;
            string[] version = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string v = args[i + 1];
                switch (args[i])
                {
                    case "-port": port = int.Parse(v); break;
                    case "-u": accounts.Add(new UserAccount(v, "", accounts.Count == 0)); break;
                    case "-p": if (accounts.Count > 0) accounts[accounts.Count - 1].password = v; break;
                    case "-log": log = v; break;
                    case "-version": version = v.Split('.'); break;
                    default: Console.WriteLine(Usage); return 1;
                }
            }
            if (accounts.Count == 0 || args.Length % 2 != 0)
            {
                Console.WriteLine(Usage);
                return 1;
            }
            var gateway = new Gateway { LogFolder = log };
            if (version != null)
            {
                gateway.MajorVersion = int.Parse(version[0]);
                gateway.MinorVersion = version.Length > 1 ? int.Parse(version[1]) : 0;
            }
            gateway.Start(port, accounts);
            Console.WriteLine("Type help for the gateway's events.");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                    break;
                Console.WriteLine(gateway.Command(line));
            }
            if (line == null)
                Thread.Sleep(Timeout.Infinite); // no console (started in the background): run until stopped
            gateway.Stop();
            return 0;
        }
    }
}
