/*
 * Hands the command line to Options.Parse and maps its parse failures to a standard error message
 * with exit code 1, otherwise exit code 0.
 */
using System;

namespace BookOfNumbersLauncher
{
    internal static class Program
    {
        static int Main(string[] args)
        {
            try
            {
                Options.Parse(args);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is OverflowException)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            return 0;
        }
    }
}
