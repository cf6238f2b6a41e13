using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Xunit;

// one class, since every test swaps the console
public class ProgramTests {
	// runs the program as a user does, with an empty host, and returns what it printed
	static string Run(object port) {
		StringWriter output = new StringWriter();
		Console.SetIn(new StringReader("\n" + port + "\n"));
		Console.SetOut(output);
		Assembly.Load("SnpDemo2").EntryPoint.Invoke(null, new object[] { new string[0] });
		return output.ToString();
	}

	[Theory]
	[InlineData("abc")]
	[InlineData("0")]
	public void BadPortStopsBeforeRegistering(string port) {
		string output = Run(port);
		Assert.Contains("Invalid port!", output);
		Assert.DoesNotContain("Registering", output);
	}

	[Fact]
	public void FailedRegistrationSendsNoNotification() {
		// a port that was free a moment ago
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		string output = Run(port);
		Assert.Contains("Failed: ", output);
		Assert.DoesNotContain("Notifying", output);
	}

	[Fact]
	public void RegistersAndSendsFiveNotifications() {
		string output = Run(new SnpServer.Server().Start(0));
		Assert.Contains("Done!", output);
		Assert.DoesNotContain("Failed", output);
		Assert.Equal(6, output.Split("Notification: ").Length);
		Assert.Contains("icon: !system-critical; priority: HIGH;", output);
		Assert.Contains("callback: http://notifications.example;", output);
		Assert.Contains("Click to dismiss; icon: ; sticky: true;", output);
	}
}
