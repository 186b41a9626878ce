// Stand-in of the biometrics service (the Java "Unified API"), not the service itself: it listens
// on 127.0.0.1, takes one connection and sends it text lines in the wire's form: the available
// emotions, the sensors' descriptions or names, then one reading a line.
//   dotnet run --project stubs/UnifiedApi -- PORT SESSION_FILE [MS_BETWEEN_READINGS]
// replays a session file written in that same form, one reading every MS_BETWEEN_READINGS (1000
// by default), then closes.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class UnifiedApiService
{
    private readonly TcpListener listener;
    private TcpClient client;
    private StreamWriter writer;

    /// <summary>
    /// Listens on 127.0.0.1:port; port 0 takes a free one.
    /// </summary>
    public UnifiedApiService(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
    }

    public int port
    {
        get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
    }

    /// <summary>
    /// Sends one line; the first call waits for the core to connect.
    /// </summary>
    public void send(string line)
    {
        if (writer == null)
        {
            client = listener.AcceptTcpClient();
            listener.Stop();
            writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
        }
        writer.WriteLine(line);
    }

    public void close()
    {
        listener.Stop();
        client?.Close();
    }

    public static void Main(string[] args)
    {
        string[] session = File.ReadAllLines(args[1]);
        int millisecondsBetweenReadings = args.Length > 2 ? int.Parse(args[2]) : 1000;

        UnifiedApiService service = new UnifiedApiService(int.Parse(args[0]));
        Console.WriteLine("Unified API stand-in listening on 127.0.0.1:" + service.port);

        service.send(session[0]);
        service.send(session[1]);
        for (int i = 2; i < session.Length; ++i)
        {
            service.send(session[i]);
            Thread.Sleep(millisecondsBetweenReadings);
        }
        service.close();
    }
}
