// Starts the Welreno store server stand-in: Server [catalogueFolder] [prefix]; runs until killed.
using System;
using System.IO;
using System.Threading;

static class Program
{
    static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "catalogue");
        string prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:8080/";
        using StoreServer server = new StoreServer(folder, prefix);
        server.Start();
        Console.WriteLine("Welreno store stand-in at " + prefix + " serving " + Path.GetFullPath(folder));
        Thread.Sleep(Timeout.Infinite);
    }
}
