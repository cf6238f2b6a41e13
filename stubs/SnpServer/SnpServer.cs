// stand-in for the SNP notification server: answers the client library's requests on
// 127.0.0.1 and prints each notification
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SnpServer {
	public class Server {
		// registered app ids with their password and event type ids
		Dictionary<string, string> passwords = new();
		Dictionary<string, List<string>> events = new();
		TcpListener listener;

		static void Main(string[] args) {
			new Server().Start(args.Length > 0 ? int.Parse(args[0]) : 9887);
			Thread.Sleep(Timeout.Infinite);
		}

		// port 0 picks a free port; returns the port it listens on
		public int Start(int port) {
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Console.WriteLine("Listening on 127.0.0.1:" + port);
			new Thread(Serve) { IsBackground = true }.Start();
			return port;
		}

		void Serve() {
			while (true) {
				using (TcpClient c = listener.AcceptTcpClient()) {
					StreamReader r = new StreamReader(c.GetStream());
					string command = r.ReadLine(), l;
					Dictionary<string, string> v = new();
					List<string> types = new();
					while ((l = r.ReadLine()) != null && l != "END") {
						string[] nv = l.Split(": ", 2);
						if (nv[0] == "event-type") {
							types.Add(nv[1].Split('|')[0]);
						} else {
							v[nv[0]] = nv[1];
						}
					}
					int code = 0;
					if (command == "SNP/3.1 REGISTER") {
						passwords[v["app-id"]] = v["password"];
						events[v["app-id"]] = types;
					} else {
						code = Notify(v);
					}
					string reply = code == 0 ? "SUCCESS" : "FAILED\r\nerror-code: " + code;
					c.GetStream().Write(Encoding.UTF8.GetBytes("SNP/3.1 " + reply + "\r\nEND\r\n"));
				}
			}
		}

		// fails with 1 for an unknown app, 2 for a wrong password, 3 for an undeclared event
		int Notify(Dictionary<string, string> v) {
			string app = v["app-id"];
			if (!passwords.ContainsKey(app)) {
				return 1;
			}
			if (passwords[app] != v["password"]) {
				return 2;
			}
			if (!events[app].Contains(v["event"])) {
				return 3;
			}
			string line = "Notification:";
			foreach (string k in new string[] { "event", "title", "text", "icon", "priority", "callback", "sticky" }) {
				if (v.ContainsKey(k)) {
					line += " " + k + ": " + v[k] + ";";
				}
			}
			Console.WriteLine(line);
			return 0;
		}
	}
}
