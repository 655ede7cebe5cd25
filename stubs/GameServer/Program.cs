// Stand-in for the game's server: a console program that answers the game's requests on 127.0.0.1 and holds no game
// rules (no state beyond the connected sockets).
//
//   dotnet run --project stubs/GameServer -- [--answers <dir>] [--port 8090] [--socket-port 8091]
//   (defaults: answers dir stubs/GameServer/answers, relative to the current folder; port 8090; socket port 8091)
//
// HTTP: the game sends GET http://127.0.0.1:<port>/<path>?[sessionToken=..&]api=<api>&c=<c>&<fields>[&sign=..]
//   (WWWGameLoginForm / WWWGameLogicForm; api names the module, c the command: api=user&c=loginDevice).
//   Answer file rule: the first file of the answers dir that exists of
//     <api>.<c>.json        e.g. build.getBuild.json
//     <api>.json            e.g. user.json (answers user/regDevice, user/loginDevice and user/loginOpenid alike)
//   and, for a request without api (the server list, /serverconf/?pf=1&area=2):
//     <first path segment>.json   e.g. serverconf.json
//   No such file: {"state":0}. In an answer, {{port}} and {{socket_port}} are replaced by this server's ports and
//   {{<field>}} by the value of that request field (e.g. {{build_id}}). The sign is not checked.
//
// Socket (TCP, --socket-port), as NetComponent/NetworkManager speak it:
//   - "<policy-file-request/>" (ended by '\n' or '\0') -> a cross-domain policy text ended by '\0'.
//   - Frames as NetMsg: 4-byte big-endian length (of what follows), 4-byte big-endian op code, UTF-8 JSON.
//     op 1 (EmOpCode.Login, LoginSendMsg {"sessionToken":..}) -> op 1 frame {"state":0}
//     op 2 (EmOpCode.Heart, HeartSendMsg) -> no answer (the client expects none; its heartbeat answer is HTTP role/heartbeat)
//     op 4 (chat, FriendSendMsg) -> the frame is passed on unchanged to every connected client, the sender included
//     any other op -> logged, no answer.
// Each request and the answer sent is logged to the console.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string answers = "stubs/GameServer/answers";
            int port = 8090;
            int socketPort = 8091;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--answers":
                        answers = args[i + 1];
                        break;
                    case "--port":
                        port = int.Parse(args[i + 1]);
                        break;
                    case "--socket-port":
                        socketPort = int.Parse(args[i + 1]);
                        break;
                    default:
                        Console.Error.WriteLine("usage: GameServer [--answers <dir>] [--port 8090] [--socket-port 8091]");
                        return 2;
                }
            }

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            using (Server server = Server.Start(port, socketPort, answers))
            {
                stop.WaitOne();
            }
            return 0;
        }
    }
}
