using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace ObroTia.Resources
{
    public static class Logger
    {
        /// <summary>
        /// Escreve uma linha com data e hora no Console (que a MainWindow direciona para o arquivo de log).
        /// </summary>
        public static void Log(string msg, [CallerFilePath] string arquivo = "", [CallerMemberName] string metodo = "", [CallerLineNumber] int linha = 0)
        {
            Console.WriteLine(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss.fff") + " [" + Path.GetFileName(arquivo) + ":" + metodo + ":" + linha + "] " + msg);
            Console.Out.Flush();
        }
    }
}
