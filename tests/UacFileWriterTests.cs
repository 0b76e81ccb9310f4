using System;
using System.IO;
using System.Text;
using Xunit;

// The tests swap Console.Out and the module's tests share the connected add-on.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class UacFileWriterTests
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

        /// <summary>
        /// Starts the program's entry point with the arguments a user types and returns what it printed.
        /// </summary>
        private static string Run(params string[] args)
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                typeof(UacFileWriter.Action).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
            }

            return output.ToString();
        }

        [Fact]
        public void CreateFileWritesContentAsUtf8()
        {
            Run("1", path, "Grüße");

            Assert.Equal("Grüße", File.ReadAllText(path, Encoding.UTF8));
            File.Delete(path);
        }

        [Fact]
        public void RemoveFileDeletesIt()
        {
            File.WriteAllText(path, "text");

            Run("2", path);

            Assert.False(File.Exists(path));
        }

        [Fact]
        public void TooFewArgumentsAndUnknownActionOnlyPrint()
        {
            Assert.Equal("At least 2 parameter need to be provided (Action + path)" + Environment.NewLine, Run("1"));
            Assert.Equal("Unknown action 7" + Environment.NewLine, Run("7", path, "text"));
            Assert.False(File.Exists(path));
        }
    }
}
