// The example's start: boots the game and plays commands from standard input or from the file named.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        TextWriter output = Console.Out;
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Host.Boot();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            output.WriteLine("> " + line);
            if (!Host.Run(line, output)) break;
        }
    }
}
