using System;

namespace Host
{
    /// <summary>
    /// `dotnet run --project host -- Map|Game|GameOver`: loads the scene, then reads commands from
    /// standard input, one a line (frames N, click NAME, slide NAME V, drag NAME X Y, release NAME,
    /// screen, quit) and prints what each printed. End of input quits like `quit`.
    /// </summary>
    public static class Start
    {
        public static int Main(string[] args)
        {
            var scene = args.Length > 0 ? args[0] : "Map";
            try
            {
                Runner.Load(scene);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
            catch (Exception e)
            {
                // As in Unity, an exception while the scene starts is logged and the game runs on.
                Console.Error.WriteLine("Exception: " + e);
            }
            string line;
            while (!Runner.Finished && (line = Console.ReadLine()) != null)
            {
                Console.Out.Write(Runner.Command(line));
                Console.Out.Flush();
            }
            Console.Out.Write(Runner.Shutdown());
            Console.Out.Flush();
            return 0;
        }
    }
}
