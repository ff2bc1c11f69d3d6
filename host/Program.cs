using System;
using System.IO;

namespace Host
{
    /// <summary>
    /// The start: `dotnet run --project host -- [--data DIR] [--seed N]` loads "Main", then reads one
    /// command a line from standard input (wait S, tap NAME, drag X Y S, show, quit).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(AppContext.BaseDirectory, "data");
            int seed = Environment.TickCount;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data")
                {
                    data = args[++i];
                }
                else if (args[i] == "--seed")
                {
                    seed = int.Parse(args[++i]);
                }
            }
            var game = new Game(data, seed);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                bool more = game.Run(line, Console.Out);
                if (!more)
                {
                    break;
                }
            }
            game.Quit();
            return 0;
        }
    }
}
