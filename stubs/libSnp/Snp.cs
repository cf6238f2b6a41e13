// stand-in for the SNP client library: sends each SNP/3.1 request on its own TCP connection
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace fullphat.libSnp {
	public enum Priorities { NORMAL, HIGH }

	public class EventInfo {
		// the value of an "event-type" line
		internal string Text;
		public EventInfo(string id, string name, string description) {
			Text = id + "|" + name + "|" + description;
		}
	}

	public class SnpResponse {
		public bool Success;
		public int StatusCode;
	}

	public class SnpRequest {
		// our own code for a request that could not be sent
		public const int NO_CONNECTION = -1;
		public Priorities Priority;
		public string Callback;
		public bool Sticky;
		// the header and "name: value" lines so far
		internal string Text;

		// values come as name, value pairs
		internal SnpRequest(string command, params object[] values) {
			Text = "SNP/3.1 " + command + "\r\n";
			for (int i = 0; i < values.Length; i += 2) {
				Text += values[i] + ": " + values[i + 1] + "\r\n";
			}
		}

		public SnpResponse SendTo(string host, int port) {
			string text = Text + (Priority != Priorities.NORMAL ? "priority: " + Priority + "\r\n" : "")
				+ (string.IsNullOrEmpty(Callback) ? "" : "callback: " + Callback + "\r\n")
				+ (Sticky ? "sticky: true\r\n" : "") + "END\r\n";
			SnpResponse res = new SnpResponse();
			try {
				using (TcpClient c = new TcpClient(host, port)) {
					c.GetStream().Write(Encoding.UTF8.GetBytes(text));
					StreamReader r = new StreamReader(c.GetStream());
					res.Success = r.ReadLine() == "SNP/3.1 SUCCESS";
					if (!res.Success) {
						// "error-code: N"
						res.StatusCode = int.Parse(r.ReadLine().Substring(12));
					}
				}
			} catch (SocketException) {
				res.StatusCode = NO_CONNECTION;
			}
			return res;
		}
	}

	public static class Snp {
		public static SnpRequest RegisterRequest(string appId, string password, string title, string icon, List<EventInfo> events) {
			SnpRequest req = new SnpRequest("REGISTER", "app-id", appId, "password", password, "title", title, "icon", icon);
			foreach (EventInfo e in events) {
				req.Text += "event-type: " + e.Text + "\r\n";
			}
			return req;
		}

		public static SnpRequest NotifyRequest(string appId, string password, string eventId, string title, string text, string icon, string uid, int timeout) {
			return new SnpRequest("NOTIFY", "app-id", appId, "password", password, "event", eventId, "title", title, "text", text, "icon", icon, "uid", uid, "timeout", timeout);
		}
	}
}
