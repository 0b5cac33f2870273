using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace PCamUWP_Helper.Tests
{
    public class ProcessorTests
    {
        // The file the processor reads, with the machine-wide data folder put in as it does.
        private static readonly string ParameterFilePath = ((string)typeof(ReadExternalParameterProcessor)
            .GetField("ExternalParameterFilePath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
            .Replace("%ProgramData%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData))
            .Replace('\\', Path.DirectorySeparatorChar);

        private static string RunWithArguments(params string[] args)
        {
            var output = new StringWriter();
            var standardOutput = Console.Out;
            Console.SetOut(output);
            try
            {
                ProcessorFactory.Create(args).Execute().Wait();
            }
            finally
            {
                // Restored in finally so a failing processor leaves later tests writing to the
                // real console.
                Console.SetOut(standardOutput);
            }
            return output.ToString();
        }

        [Fact]
        public void ReadSendsTheWholeParameterFile()
        {
            var text = "<Parameters>\n  <Zoom>2</Zoom>\n</Parameters>\n";
            var folder = Path.GetDirectoryName(ParameterFilePath);
            var createdFolder = folder;
            // Walks up to the highest missing ancestor, so cleanup removes only folders this test
            // created and never one that was already there.
            while (!Directory.Exists(Path.GetDirectoryName(createdFolder)))
            {
                createdFolder = Path.GetDirectoryName(createdFolder);
            }
            // True only when the data folder itself already exists; otherwise createdFolder is a
            // missing ancestor.
            var folderExisted = Directory.Exists(createdFolder);
            Directory.CreateDirectory(folder);
            File.WriteAllText(ParameterFilePath, text);
            try
            {
                var output = RunWithArguments("/m", "rep");

                Assert.Contains("IsSuccessed: True" + Environment.NewLine, output);
                Assert.Contains("ExternalParameters: " + text + Environment.NewLine, output);
            }
            finally
            {
                File.Delete(ParameterFilePath);
                if (!folderExisted) Directory.Delete(createdFolder, true);
            }
        }

        [Fact]
        public void ReadSendsFalseAndNoTextWhenTheFileIsMissing()
        {
            // Fails instead of deleting a parameter file already present on the machine.
            Assert.False(File.Exists(ParameterFilePath));

            var output = RunWithArguments("/m", "rep");

            Assert.Contains("IsSuccessed: False" + Environment.NewLine, output);
            Assert.EndsWith("ExternalParameters: " + Environment.NewLine, output);
        }

        [Theory]
        [InlineData(false, "/m")]
        [InlineData(false, "/m", "x")]
        [InlineData(false, "/M", "rep")]
        [InlineData(true, "-a", "/m", "rep", "b")]
        public void OnlyModeRepMakesAProcessor(bool makesProcessor, params string[] args)
        {
            var processor = ProcessorFactory.Create(args);

            Assert.Equal(makesProcessor, processor is ReadExternalParameterProcessor);
        }
    }
}
