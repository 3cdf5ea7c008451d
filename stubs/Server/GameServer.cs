// Stands in for the game server (ServerManager.m_Domain + "v12/<request>") and for the Google sheet host: an HTTP server
// on 127.0.0.1 only. POST bodies are URL-escaped Base64 of the game's own AES-RJ256 cipher of a JSON object; the
// request name is the last path segment; the answer is the AES cipher of the JSON of the packet the client expects.
// A GET whose query has gid=<id> answers Resources/Data/<id>.csv.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using LitJson;

public static partial class GameServer
{
	static HttpListener s_Listener;
	static int s_Port;
	static readonly object s_Lock = new object();
	static string s_Key, s_IV;

	/// <summary>Dice of enchanting, draws and reward boxes; a test may replace it with a seeded one.</summary>
	public static Random Rng = new Random();

	/// <summary>Listens on 127.0.0.1 (port: the argument, else GAME_SERVER_PORT, else a free one) with the state kept in
	/// stateFile (none, or no such file yet: freshly seeded), and returns the port. While running, a second call only
	/// returns the port.</summary>
	public static int Start(int port = 0, string stateFile = null)
	{
		lock (s_Lock)
		{
			if (s_Listener != null) return s_Port;
			if (port == 0) int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port);
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			// The same key and IV strings as the client's HttpNetwork.
			var net = new HttpNetwork();
			s_Key = (string)typeof(HttpNetwork).GetField("SerializeKey", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(net);
			s_IV = (string)typeof(HttpNetwork).GetField("SerializeIV", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(net);
			LoadTables();
			s_StateFile = stateFile;
			LoadState();
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			s_Listener = listener;
			s_Port = port;
			Task.Run(() => Loop(listener));
			return port;
		}
	}

	public static void Stop()
	{
		lock (s_Lock)
		{
			if (s_Listener == null) return;
			s_Listener.Close();
			s_Listener = null;
		}
	}

	static async Task Loop(HttpListener listener)
	{
		while (listener.IsListening)
		{
			HttpListenerContext c;
			try { c = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(() => Serve(c));
		}
	}

	static void Serve(HttpListenerContext c)
	{
		byte[] body = new byte[0];
		try
		{
			var req = c.Request;
			string gid = req.QueryString["gid"];
			if (gid != null)
			{
				string file = Path.Combine(DataDir, int.Parse(gid) + ".csv");
				if (File.Exists(file)) body = File.ReadAllBytes(file);
				else c.Response.StatusCode = 404;
			}
			else
			{
				string text = AES.DecryptRJ256(s_Key, s_IV, Uri.UnescapeDataString(new StreamReader(req.InputStream).ReadToEnd()));
				JsonData q = JsonMapper.ToObject(text.Substring(0, text.LastIndexOf('}') + 1));
				string name = req.Url.Segments[req.Url.Segments.Length - 1];
				HttpNetwork.Packet p;
				lock (s_Lock) { p = Handle(name, q); SaveState(); }
				body = Encoding.UTF8.GetBytes(AES.EncryptRJ256(s_Key, s_IV, ToJson(p)));
			}
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("GameServer: " + e);
			c.Response.StatusCode = 500;
		}
		c.Response.ContentLength64 = body.Length;
		c.Response.OutputStream.Write(body, 0, body.Length);
		c.Response.Close();
	}

	/// <summary>JSON of the public instance fields only (the packets' properties are client-side helpers).</summary>
	static string ToJson(object o)
	{
		var w = new JsonWriter();
		Write(w, o);
		return w.ToString();
	}

	static void Write(JsonWriter w, object o)
	{
		switch (o)
		{
			case null: w.Write((string)null); break;
			case string s: w.Write(s); break;
			case bool b: w.Write(b); break;
			case int i: w.Write(i); break;
			case long l: w.Write(l); break;
			case float f: w.Write((double)f); break;
			case double d: w.Write(d); break;
			case IList list:
				w.WriteArrayStart();
				foreach (var e in list) Write(w, e);
				w.WriteArrayEnd();
				break;
			default:
				w.WriteObjectStart();
				foreach (var f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					w.WritePropertyName(f.Name);
					Write(w, f.GetValue(o));
				}
				w.WriteObjectEnd();
				break;
		}
	}

	/// <summary>RESOURCES_DIR/Data, else Resources/Data beside the Game.slnx found above the program or the working folder.</summary>
	static string DataDir
	{
		get
		{
			string dir = Environment.GetEnvironmentVariable("RESOURCES_DIR");
			foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (var d = new DirectoryInfo(start); string.IsNullOrEmpty(dir) && d != null; d = d.Parent)
					if (File.Exists(Path.Combine(d.FullName, "Game.slnx"))) dir = Path.Combine(d.FullName, "Resources");
			return Path.Combine(dir ?? "Resources", "Data");
		}
	}
}
