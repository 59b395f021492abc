// Replacement for the time server that Clock asks: a small HTTP server on 127.0.0.1 answering /time.php
// with the current Unix time in seconds.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class TimeServer
{
	static HttpListener listener;

	/// <summary>Starts the server once and returns the address of its /time.php.</summary>
	public static string Start()
	{
		if (listener == null)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Task.Run(Serve);
		}
		return Url;
	}

	static string Url { get { foreach (string p in listener.Prefixes) return p + "time.php"; return null; } }

	static async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext c;
			try { c = await listener.GetContextAsync(); } catch (Exception) { return; }
			bool known = c.Request.Url.AbsolutePath == "/time.php";
			byte[] body = Encoding.ASCII.GetBytes(known ? DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString() : "not found");
			c.Response.StatusCode = known ? 200 : 404;
			c.Response.ContentLength64 = body.Length;
			c.Response.OutputStream.Write(body, 0, body.Length);
			c.Response.Close();
		}
	}
}
