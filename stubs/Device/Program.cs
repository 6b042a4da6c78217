// Stand-in for the phone: the program a user starts. It reads touches as commands, one a line, from standard input.
using System;

namespace Phone
{
    static class Program
    {
        static void Main()
        {
            var phone = new Phone();
            phone.Start();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0)
                    phone.Run(line.Trim());
            }
        }
    }
}
