using System;
using System.Collections.Generic;
using fullphat.libSnp;

namespace SnpDemo2 {
	class Program {
		/// <summary>
		/// APPID and APPPWD are repeated in every request, so the notifications are sent under the
		/// same identity the registration used.
		/// </summary>
		const string APPID = "net.fullphat.snp_demo_2";
		const string APPNAME = "SNP Demo 2";
		const string APPPWD = "xxxxx";
		static void Main(string[] args)
      {
         Console.Write("\nHost? ");
         string host = Console.ReadLine();
         Console.Write("Port? ");
         string portText = Console.ReadLine();

         int port = 0;
         if (!Int32.TryParse(portText, out port)) {
            Console.WriteLine("Invalid port!");
            return;
         }

         // TryParse accepts zero and negatives, so the port is checked against 1 to 65535 here;
         // for example "0" or "70000" stops the program.
         if ((port < 1) || (port > 65535)) {
            Console.WriteLine("Invalid port!");
            return;
         }

         // An empty answer or "." at the host prompt falls back to the local machine.
         if ((host == "") || (host == ".")) {
            host = "127.0.0.1";
         }

			// we are a "well known" application, so we must register notification
			// event types
			List<EventInfo> event_types = new List<EventInfo>();

			// event types have a text identifier and a friendly name which are used here.
			// you can provide an optional text description here too
			event_types.Add(new EventInfo("foo", "Foo", "Foo"));
			event_types.Add(new EventInfo("bar", "Bar", "Bar"));

			// create a new SNP request using Snp.RegisterRequest
			Console.WriteLine("Registering...");
			// Registration must succeed before any notification is sent, since each notification
			// names "foo" or "bar", which are only declared in this request; on failure Main
			// returns without notifying.
			SnpRequest req = Snp.RegisterRequest(APPID, APPPWD, APPNAME, "", event_types);

			// send this request to the chosen host and port
			SnpResponse res = req.SendTo(host, port);
			if (!res.Success) {
            Console.WriteLine("Failed: " + res.StatusCode);
				return;
			}

			// notification requests are simple to construct, again using a provided
			// command builder method
			Console.WriteLine("Notifying using 'foo' event...");
			req = Snp.NotifyRequest(APPID, APPPWD, "foo", "Foo event", "This is the 'foo' event", "!system-info", "", 0);

			// send and receive a response
			res = req.SendTo(host, port);
			// Notification failures are reported but not fatal, so every later sample is still
			// attempted.
			if (!res.Success) {
            Console.WriteLine("Failed: " + res.StatusCode);
			}

			// send another notification, this time a warning level alert using the
			// 'bar' event
			Console.WriteLine("Notifying using 'bar' event...");
			req = Snp.NotifyRequest(APPID, APPPWD, "bar", "Bar event", "This is the 'bar' event", "!system-warning", "", 0);
			res = req.SendTo(host, port);
			if (!res.Success) {
            Console.WriteLine("Failed: " + res.StatusCode);
			}

			// how about a high priority notification?
			Console.WriteLine("High priority...");
			req = Snp.NotifyRequest(APPID, APPPWD, "bar", "High priority", "Important stuff...", "!system-critical", "", 0);
			// Priority is set on the built request after NotifyRequest and before SendTo, so only
			// this notification carries it.
			req.Priority = Priorities.HIGH;
			res = req.SendTo(host, port);
			if (!res.Success) {
            Console.WriteLine("Failed: " + res.StatusCode);
			}

			// add a callback
			Console.WriteLine("With callback...");
			req = Snp.NotifyRequest(APPID, APPPWD, "bar", "With callback", "Check out the website...", "", "", 0);
			req.Callback = "http://notifications.example";
			res = req.SendTo(host, port);
			if (!res.Success) {
            Console.WriteLine("Failed: " + res.StatusCode);
			}

			// how about a sticky notification
			Console.WriteLine("Sticky...");
			req = Snp.NotifyRequest(APPID, APPPWD, "bar", "Sticky", "Click to dismiss", "", "", 0);
			req.Sticky = true;
			res = req.SendTo(host, port);
			if (!res.Success) {
            Console.WriteLine("Failed: " + res.StatusCode);
			}

			Console.WriteLine("Done!");
		}
	}
}
