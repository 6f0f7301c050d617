// Stand-in for the promo server behind PromoController's base_url: serves a folder's files on 127.0.0.1, answering as an HTTP proxy.
// Usage: dotnet run --project stubs/PromoServer -- <folder> [port]   (port 0 picks a free one)
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class PromoServer
{
	static string folder;

	public static async Task<int> Main(string[] args)
	{
		if (args.Length < 1 || !Directory.Exists(args[0]))
		{
			Console.Error.WriteLine("usage: PromoServer <folder> [port]");
			return 1;
		}
		folder = Path.GetFullPath(args[0]);
		TcpListener listener = new TcpListener(IPAddress.Loopback, args.Length > 1 ? int.Parse(args[1]) : 8765);
		listener.Start();
		Console.WriteLine("listening on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		while (true)
		{
			TcpClient client = await listener.AcceptTcpClientAsync();
			_ = Task.Run(() => Serve(client));
		}
	}

	// Request line "GET http://host/path/file HTTP/1.1" (proxy) or "GET /path/file HTTP/1.1": the last segment names the file.
	static async Task Serve(TcpClient client)
	{
		using (client)
		{
			NetworkStream stream = client.GetStream();
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string request = await reader.ReadLineAsync() ?? string.Empty;
			while (!string.IsNullOrEmpty(await reader.ReadLineAsync()))
			{
			}
			string[] parts = request.Split(' ');
			string path = parts.Length > 1 ? parts[1].Split('?', '#')[0] : string.Empty;
			string name = Uri.UnescapeDataString(path.Substring(path.LastIndexOf('/') + 1));
			string file = Path.Combine(folder, name);
			bool found = parts[0] == "GET" && name.Length > 0 && Path.GetFileName(name) == name && File.Exists(file);
			byte[] body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found\n");
			string head = "HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\nContent-Type: " + (found ? ContentType(name) : "text/plain")
				+ "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			await stream.WriteAsync(Encoding.ASCII.GetBytes(head));
			await stream.WriteAsync(body);
			Console.WriteLine(request + " -> " + (found ? 200 : 404));
		}
	}

	static string ContentType(string name)
	{
		switch (Path.GetExtension(name).ToLowerInvariant())
		{
			case ".json": return "application/json";
			case ".png": return "image/png";
			case ".jpg": case ".jpeg": return "image/jpeg";
			default: return "application/octet-stream";
		}
	}
}
