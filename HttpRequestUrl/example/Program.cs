/*
 * Prints the GET response for the first argument, or for a local default URL.
 */
using System;
using HttpRequestUrl;

namespace HttpRequestUrl.Example
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine(new HttpRequestUrlClass().MakeWebRequestGET(args.Length > 0 ? args[0] : "http://127.0.0.1:8085/"));
        }
    }
}
