using System;
using System.IO;
using System.Text;

namespace UacFileWriter
{
    public enum Action
    {
        CreateFile=1, RemoveFile, 
    }
    internal static class Program
    {
        private static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("At least 2 parameter need to be provided (Action + path)");
                return;
            }

            Action action = (Action) Convert.ToInt32(args[0]) ;
            string path = args[1];
            string content = null;
            if (args.Length > 2)
            {
                content = args[2];
            }
            switch (action)
            {
                case Action.CreateFile:
                    CreateFile(path, content);
                    break;
                case Action.RemoveFile:
                    RemoveFile(path);
                    break;
                default:
                    Console.WriteLine("Unknown action {0}", action);
                    break;
            }
        }

        private static void RemoveFile(string path)
        {
            File.Delete(path);
        }

        private static void CreateFile(string path, string content)
        {
            File.WriteAllText(path, content, Encoding.UTF8);
        }
    }
}
