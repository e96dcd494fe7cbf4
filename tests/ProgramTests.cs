/*
 * Runs the WordConvert entry point in-process by reflection, with the console captured, and checks
 * its exit codes and messages: 0 after an HTML conversion, 1 with usage text when no format is
 * given, 2 when the input cannot be opened, and 3 for an unknown format. The success test also
 * reads Program's private static word field and expects its Application property to throw
 * ObjectDisposedException.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

namespace WordConvert.Tests {

    public class ProgramTests {

        [Fact]
        public void ConvertsTextToEscapedHtmlInUtf16() {
            string input = Temp("in.txt");
            string output = Temp("out.html");
            File.WriteAllLines(input, new[] { "a < b", "c & d" });

            Assert.Equal(0, Run(input, output, "HTML"));

            byte[] bytes = File.ReadAllBytes(output);
            // UTF-16 little-endian output starts with the byte order mark FF FE, so the text is
            // decoded from offset 2.
            Assert.Equal(new byte[] { 0xFF, 0xFE }, bytes[..2]);
            string html = Encoding.Unicode.GetString(bytes, 2, bytes.Length - 2);
            Assert.Contains("<p>a &lt; b</p>", html);
            Assert.Contains("<p>c &amp; d</p>", html);

            // Word is quit: the wrapper that Main keeps is disposed.
            object word = Assembly.Load("WordConvert").GetType("WordConvert.Program")
                .GetField("word", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Reflection wraps the getter's exception in TargetInvocationException, so the
            // ObjectDisposedException is checked as the inner exception.
            Exception e = Assert.Throws<TargetInvocationException>(
                () => word.GetType().GetProperty("Application").GetValue(word));
            Assert.IsType<ObjectDisposedException>(e.InnerException);
        }

        [Fact]
        public void InputAndOutputAlonePrintUsage() {
            Assert.Equal(1, Run(Temp("in.txt"), Temp("out.html")));
            Assert.Contains("Usage: WordConvert Input Output [Format]", output);
            // Run turns CRLF into LF, so each listed format ends in a bare newline on any
            // platform.
            Assert.Contains("\tHTML\n", output);
            Assert.Contains("\tText\n", output);
        }

        [Fact]
        public void ReportsOpenAndFormatFailures() {
            Assert.Equal(2, Run(Temp("missing.txt"), Temp("out.html"), "HTML"));
            Assert.Contains("Unable to open file", output);

            string input = Temp("in.txt");
            File.WriteAllText(input, "text");
            Assert.Equal(3, Run(input, Temp("out.pdf"), "PDF"));
            Assert.Contains("Bad Format Value", output);
            Assert.Contains("\tHTML\n", output);
        }

        private int Run(params string[] args) {
            TextWriter console = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try {
                MethodInfo main = Assembly.Load("WordConvert").EntryPoint;
                return (int)main.Invoke(null, new object[] { args });
            } finally {
                // Restoring the console in finally keeps later tests from writing into this writer
                // when Main throws.
                Console.SetOut(console);
                output = writer.ToString().Replace("\r\n", "\n");
            }
        }

        private string Temp(string name) {
            return Path.Combine(folder, name);
        }

        /// <summary>
        /// xUnit creates one instance per test, so each test gets its own new temporary folder.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        private string output;

    }

}
