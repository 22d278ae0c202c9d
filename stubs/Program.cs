// Starts the PBX stand-in: Stubs.exe <port> <data folder>. It serves until the process is ended.
using System;
using System.Threading;

namespace Stubs
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Stubs.exe <port> <data folder>");
                Environment.Exit(2);
            }
            new PbxServer(int.Parse(args[0]), args[1]);
            Console.WriteLine("PBX stand-in on http://127.0.0.1:{0}/ serving {1}", args[0], args[1]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
