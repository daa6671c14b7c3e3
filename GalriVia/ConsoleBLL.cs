using System;

namespace GalriVia
{
    public static class ConsoleBLL
    {
        private static readonly object locker = new object();

        /// <summary>
        /// 以指定颜色输出一行，输出后恢复原来的颜色
        /// </summary>
        public static void WriteLine(string text, ConsoleColor color)
        {
            lock (locker)
            {
                ConsoleColor old = Console.ForegroundColor;
                Console.ForegroundColor = color;
                Console.WriteLine(text);
                Console.ForegroundColor = old;
            }
        }

        public static void LogError(Exception ex)
        {
            WriteLine(ex.ToString(), ConsoleColor.Red);
        }
    }
}
