// Stand-in for the game's download server (downloads.example), reached as the downloads' proxy: it prints
// each install and click report, serves promo.png, a blank placeholder, as the promo image, else 404.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class DownloadServer {

	// At a free port of 127.0.0.1, which it answers.
	public static int Start()
	{
		TcpListener listener = new(IPAddress.Loopback, 0);
		listener.Start();
		Task.Run(() => { while (true) answer(listener.AcceptTcpClient()); });
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	static void answer(TcpClient client)
	{
		using (client)
		{
			NetworkStream stream = client.GetStream();
			StreamReader reader = new(stream);
			Uri uri = new(reader.ReadLine().Split(' ')[1]);
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			string path = uri.Host == "downloads.example" ? uri.AbsolutePath : "";
			string status = "200 OK";
			byte[] body = [];
			if (path == "/gamedownload/installcount.php" || path == "/gamedownload/click.php")
				Console.WriteLine("download server: " + uri.PathAndQuery);
			else if (path == "/gamedownload/promo.png")
				body = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "promo.png"));
			else
				status = "404 Not Found";
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
			stream.Write(body);
		}
	}
}
