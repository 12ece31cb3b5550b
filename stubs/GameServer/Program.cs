// Stand-in for the DalleRix game server, run by itself: listens on 127.0.0.1 (the port given, else a free one), prints its address, holds the welcome notice, its coupon and the server message, and takes typed lines: days N (moves its clock N days ahead), quit.
using System;
using System.Globalization;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            using (var server = new Server())
            {
                TimeSpan ahead = TimeSpan.Zero;
                server.State.Clock = () => DateTime.UtcNow + ahead;
                server.State.AddWelcome();
                Console.WriteLine(server.Start(args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 0));
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 2 && words[0] == "days" && int.TryParse(words[1], out int days))
                    {
                        lock (server.State.Sync)
                        {
                            ahead += TimeSpan.FromDays(days);
                        }
                        Console.WriteLine("server time " + server.State.Now.ToString("u", CultureInfo.InvariantCulture));
                    }
                    else if (words.Length == 1 && words[0] == "quit")
                    {
                        break;
                    }
                    else if (words.Length > 0)
                    {
                        Console.WriteLine("commands: days N, quit");
                    }
                }
            }
            return 0;
        }
    }
}
