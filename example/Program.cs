using System;

namespace Example
{
    /// <summary>
    /// Starts the game and reads one command a line from standard input until it ends.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Host host = new Host();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.Write(host.Execute(line));
            }
        }
    }
}
