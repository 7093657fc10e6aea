// Stand-in for the ad-time server behind AppConst.AdUrl: answers any HTTP request (also proxy-style
// absolute URIs) with {"time": <now, Unix seconds>, "showad": 1}. Usage: AdServer [port], default 8089.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("AdServer listening on 127.0.0.1:" + port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Answer(client));
        }
    }

    static void Answer(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine();
                if (string.IsNullOrEmpty(requestLine)) return;
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }

                string body = "{\"time\": " + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ", \"showad\": 1}";
                string head = "HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                byte[] bytes = Encoding.ASCII.GetBytes(head + body);
                stream.Write(bytes, 0, bytes.Length);
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + requestLine + " -> " + body);
            }
            catch (IOException e)
            {
                Console.WriteLine("request failed: " + e.Message);
            }
        }
    }
}
