/*
 * Stand-in for the PABCSystem part of the runtime library that Little Adventure was written
 * against: console output, whole-file text reading and writing, and the Pascal string helpers the
 * game calls.
 */
using System;
using System.IO;
using System.Text;

namespace PABCSystem
{
    public static class PABCSystem
    {
        /// <summary>
        /// Writes the arguments one after another, then a line end.
        /// </summary>
        public static void Writeln(params object[] args)
        {
            foreach (object a in args) Console.Write(a);
            Console.WriteLine();
        }

        public static string ReadAllText(string path, Encoding en) => File.ReadAllText(path, en);

        public static void WriteAllText(string path, string text, Encoding en) => File.WriteAllText(path, text, en);

        /// <summary>
        /// s followed by n: tp("img/blue_fire", 3) is "img/blue_fire3".
        /// </summary>
        public static string tp(string s, int n) => s + n;

        /// <summary>
        /// Pascal's Copy: count characters from the 1-based index, clamped to the string; an index
        /// below 1 counts from the first character, one past the end gives "".
        /// </summary>
        public static string Copy(string s, int index, int count)
        {
            if (index < 1) index = 1;
            if (count <= 0 || index > s.Length) return "";
            return s.Substring(index - 1, Math.Min(count, s.Length - index + 1));
        }

        public static void Halt() => Environment.Exit(0);
    }
}
