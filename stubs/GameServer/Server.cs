// Stand-in for the game's server: the HTTP answers (from answer files or an in-memory set of them) and the socket
// (policy answer, socket login, chat passed on) on 127.0.0.1. The rules are described at the top of Program.cs.
// Tests start it in-process: Server.Start(0, 0, answers) picks free ports (Port, SocketPort); Dispose/Stop ends it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        private const string NoAnswer = "{\"state\":0}";
        private const string Policy =
            "<?xml version=\"1.0\"?><cross-domain-policy><allow-access-from domain=\"*\" to-ports=\"*\"/></cross-domain-policy>\0";

        private readonly Func<string, string> m_answers;
        private readonly List<TcpClient> m_clients = new List<TcpClient>();
        private HttpListener m_http;
        private TcpListener m_socket;

        /// <summary>Where each request and answer is logged (the console by default).</summary>
        public Action<string> Log { get; set; } = Console.WriteLine;

        public int Port { get; private set; }

        public int SocketPort { get; private set; }

        private Server(Func<string, string> answers)
        {
            m_answers = answers;
        }

        /// <summary>Answers from the files of a folder ("user.json", "build.getBuild.json", ...). Port 0: a free port.</summary>
        public static Server Start(int port, int socketPort, string answersDir)
        {
            string dir = Path.GetFullPath(answersDir);
            Server server = new Server(name =>
            {
                string file = Path.Combine(dir, name);
                return File.Exists(file) ? File.ReadAllText(file) : null;
            });
            server.Run(port, socketPort);
            server.Log("answers: " + dir + (Directory.Exists(dir) ? string.Empty : " (missing)"));
            return server;
        }

        /// <summary>Answers from a file name -> text dictionary, as if it were the answers folder.</summary>
        public static Server Start(int port, int socketPort, IDictionary<string, string> answers, Action<string> log = null)
        {
            Server server = new Server(name =>
            {
                string text;
                return answers.TryGetValue(name, out text) ? text : null;
            });
            if (log != null)
            {
                server.Log = log;
            }
            server.Run(port, socketPort);
            return server;
        }

        private void Run(int port, int socketPort)
        {
            m_socket = new TcpListener(IPAddress.Loopback, socketPort);
            m_socket.Start();
            SocketPort = ((IPEndPoint)m_socket.LocalEndpoint).Port;
            Port = port != 0 ? port : FreePort();
            m_http = new HttpListener();
            m_http.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            m_http.Start();
            Task.Run(ServeHttp);
            Task.Run(ServeSocket);
            Log("GameServer: http://127.0.0.1:" + Port + "/ socket 127.0.0.1:" + SocketPort);
        }

        public void Stop()
        {
            if (m_http == null)
            {
                return;
            }
            m_http.Close();
            m_socket.Stop();
            lock (m_clients)
            {
                foreach (TcpClient client in m_clients)
                {
                    client.Close();
                }
                m_clients.Clear();
            }
            m_http = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        #region HTTP

        private async Task ServeHttp()
        {
            HttpListener http = m_http;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await http.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Log("http error: " + e.Message);
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            NameValueCollection query = request.QueryString;
            string api = query["api"];
            string c = query["c"];
            List<string> names = new List<string>();
            if (!string.IsNullOrEmpty(api))
            {
                if (!string.IsNullOrEmpty(c))
                {
                    names.Add(api + "." + c + ".json");
                }
                names.Add(api + ".json");
            }
            else
            {
                string[] parts = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                names.Add((parts.Length == 0 ? "index" : Path.GetFileNameWithoutExtension(parts[0])) + ".json");
            }

            string used = null;
            string text = null;
            foreach (string name in names)
            {
                text = m_answers(name);
                if (text != null)
                {
                    used = name;
                    break;
                }
            }
            text = text == null ? NoAnswer : Fill(text, query);

            Log("http " + request.HttpMethod + " " + request.Url.PathAndQuery + " -> "
                + (used ?? "{\"state\":0} (no " + string.Join(", ", names) + ")"));
            byte[] body = Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private string Fill(string text, NameValueCollection query)
        {
            return Regex.Replace(text, @"\{\{(\w+)\}\}", m =>
            {
                string key = m.Groups[1].Value;
                if (key == "port")
                {
                    return Port.ToString();
                }
                if (key == "socket_port")
                {
                    return SocketPort.ToString();
                }
                return query[key] ?? m.Value;
            });
        }

        #endregion

        #region Socket

        private async Task ServeSocket()
        {
            TcpListener listener = m_socket;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                lock (m_clients)
                {
                    m_clients.Add(client);
                }
                Log("socket connected: " + client.Client.RemoteEndPoint);
                _ = Task.Run(() => ServeClient(client));
            }
        }

        private async Task ServeClient(TcpClient client)
        {
            string who = client.Client.RemoteEndPoint.ToString();
            List<byte> buffer = new List<byte>();
            byte[] chunk = new byte[4096];
            try
            {
                NetworkStream stream = client.GetStream();
                while (true)
                {
                    int count = await stream.ReadAsync(chunk, 0, chunk.Length);
                    if (count == 0)
                    {
                        break;
                    }
                    buffer.AddRange(new ArraySegment<byte>(chunk, 0, count));
                    while (TakeMessage(client, who, buffer))
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (m_clients)
            {
                m_clients.Remove(client);
            }
            client.Close();
            Log("socket closed: " + who);
        }

        /// <summary>Takes one policy request or one whole frame off the buffer and answers it; false if none is complete.</summary>
        private bool TakeMessage(TcpClient client, string who, List<byte> buffer)
        {
            if (buffer.Count > 0 && buffer[0] == (byte)'<')
            {
                int end = buffer.FindIndex(b => b == 0 || b == (byte)'\n');
                if (end < 0)
                {
                    return false;
                }
                string request = Encoding.UTF8.GetString(buffer.GetRange(0, end).ToArray());
                buffer.RemoveRange(0, end + 1);
                Send(client, Encoding.UTF8.GetBytes(Policy));
                Log("socket " + who + " " + request + " -> policy");
                return true;
            }
            if (buffer.Count < 8)
            {
                return false;
            }
            byte[] head = buffer.GetRange(0, 8).ToArray();
            int length = ReadInt(head, 0);
            if (buffer.Count < 4 + length)
            {
                return false;
            }
            byte[] frame = buffer.GetRange(0, 4 + length).ToArray();
            buffer.RemoveRange(0, 4 + length);
            int code = ReadInt(head, 4);
            string body = Encoding.UTF8.GetString(frame, 8, length - 4);
            switch (code)
            {
                case 1:
                    Send(client, Frame(1, NoAnswer));
                    Log("socket " + who + " login " + body + " -> op 1 " + NoAnswer);
                    break;
                case 2:
                    Log("socket " + who + " heart " + body + " -> no answer");
                    break;
                case 4:
                    List<TcpClient> clients;
                    lock (m_clients)
                    {
                        clients = new List<TcpClient>(m_clients);
                    }
                    foreach (TcpClient other in clients)
                    {
                        Send(other, frame);
                    }
                    Log("socket " + who + " chat " + body + " -> passed on to " + clients.Count + " client(s)");
                    break;
                default:
                    Log("socket " + who + " op " + code + " " + body + " -> no answer");
                    break;
            }
            return true;
        }

        private static void Send(TcpClient client, byte[] data)
        {
            lock (client)
            {
                try
                {
                    client.GetStream().Write(data, 0, data.Length);
                }
                catch (Exception)
                {
                }
            }
        }

        private static byte[] Frame(int code, string json)
        {
            byte[] body = Encoding.UTF8.GetBytes(json);
            byte[] frame = new byte[8 + body.Length];
            WriteInt(frame, 0, 4 + body.Length);
            WriteInt(frame, 4, code);
            body.CopyTo(frame, 8);
            return frame;
        }

        private static int ReadInt(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        private static void WriteInt(byte[] data, int offset, int value)
        {
            data[offset] = (byte)(value >> 24);
            data[offset + 1] = (byte)(value >> 16);
            data[offset + 2] = (byte)(value >> 8);
            data[offset + 3] = (byte)value;
        }

        #endregion
    }
}
