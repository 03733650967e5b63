/*
 * Each test runs Host.exe under mono in a fresh temporary folder holding copies of Subassembly.dll
 * and the template. It then checks the combined console text and the proxy DLL that appears in
 * that folder. NewFolder prepares the folder, RunHost makes one call on the subassembly class and
 * returns everything it printed, and ExpectedLine builds the line a successful call prints.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Class: SubassemblyTests
    /// Summary: The static constructor runs once per process, so each test runs the stand-in host
    /// in a process of its own, in a new folder that holds Host.exe, Subassembly.dll and the
    /// template.
    /// </summary>
    public class SubassemblyTests
    {
        /// <summary>
        /// The tests check whether this proxy file exists in the test folder and when it was last
        /// written.
        /// </summary>
        private const string ProxyDllName = "b561df0be13a43769be396db8ecb84cf_Proxy.dll";
        private const string TemplateName = "ProxyDllTemplate.tpl";

        static private string NewFolder()
        {
            // The "N" format gives a folder name with no hyphens, and a new GUID per call keeps
            // tests from sharing a proxy DLL or template.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string file in new string[3] { "Host.exe", "Subassembly.dll", TemplateName })
            {
                // Files are copied from the test output directory, and File.Copy throws if any of
                // the three is missing there.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(folder, file));
            }
            return folder;
        }

        static private string RunHost(string folder, string method)
        {
            // The host gets exactly one method name after the class name; the relative file names
            // resolve against WorkingDirectory.
            ProcessStartInfo startInfo = new ProcessStartInfo("mono",
                "Host.exe Subassembly.dll Subassembly.Kabeltrog_Ausfuehrungsart_1_V2020 " + method);
            startInfo.WorkingDirectory = folder;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            using (Process process = Process.Start(startInfo))
            {
                // Standard error is appended so that compiler failure messages can be found with
                // Assert.Contains.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        static private string ExpectedLine(string method)
        {
            return "Kabeltrog_Ausfuehrungsart_1_V2020." + method + " (b561df0be13a43769be396db8ecb84cf.xaml, 13.0.613.0)";
        }

        [Theory]
        [InlineData("GetLogicalNames")]
        [InlineData("GetInputParameters")]
        [InlineData("GetOutputParameters")]
        [InlineData("Draw")]
        public void EachCallReachesItsProxyMethod(string method)
        {
            string folder = NewFolder();

            // Trim removes the line ending the subassembly prints after its output.
            Assert.Equal(ExpectedLine(method), RunHost(folder, method).Trim());
            Assert.True(File.Exists(Path.Combine(folder, ProxyDllName)));
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(-1, true)]
        public void ProxyIsCompiledAgainOnlyWhenTheTemplateIsNewer(int dllHoursAfterTemplate, bool compiledAgain)
        {
            string folder = NewFolder();
            string proxyDllFile = Path.Combine(folder, ProxyDllName);
            // This first run creates the proxy DLL, so its write time can be set below.
            RunHost(folder, "Draw");
            DateTime templateTime = new DateTime(2020, 6, 1, 12, 0, 0);
            // With 0 the DLL is exactly as new as the template and is kept; with -1 the template
            // is one hour newer, so the next run must rewrite the DLL and change its write time.
            DateTime dllTime = templateTime.AddHours(dllHoursAfterTemplate);
            File.SetLastWriteTime(Path.Combine(folder, TemplateName), templateTime);
            File.SetLastWriteTime(proxyDllFile, dllTime);

            Assert.Equal(ExpectedLine("Draw"), RunHost(folder, "Draw").Trim());
            Assert.Equal(compiledAgain, File.GetLastWriteTime(proxyDllFile) != dllTime);
        }

        [Fact]
        public void ExistingProxyIsUsedWhenTheTemplateIsMissing()
        {
            string folder = NewFolder();
            RunHost(folder, "Draw");
            // The proxy already exists, so the next call must still succeed without a template.
            File.Delete(Path.Combine(folder, TemplateName));

            Assert.Equal(ExpectedLine("Draw"), RunHost(folder, "Draw").Trim());
        }

        [Fact]
        public void TemplateThatDoesNotCompileStopsTheFirstCall()
        {
            string folder = NewFolder();
            // The unclosed brace makes compilation fail, so no proxy DLL may be written.
            File.WriteAllText(Path.Combine(folder, TemplateName), "public class %SubassemblyClassName_Proxy% {");

            Assert.Contains("Failed to compile assembly from source!", RunHost(folder, "Draw"));
            Assert.False(File.Exists(Path.Combine(folder, ProxyDllName)));
        }
    }
}
