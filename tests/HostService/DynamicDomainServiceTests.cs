/*
 * Tests DynamicDomainService and HostService's Main by compiling small DynamicPart assemblies into
 * the Parts folder beside the test assembly and reading the start and stop lines that each part
 * appends to a shared log file. Each test starts and ends with no Parts folder, and AssertLog
 * empties the log after each check, so every assertion sees only the lines written since the last
 * one.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.CSharp;
using PeldaRo.Dynamic.Components;
using PeldaRo.Dynamic.Structs;
using Xunit;

namespace PeldaRo.Tests.HostService
{
    public class DynamicDomainServiceTests : IDisposable
    {
        /// <summary>
        ///     The default parts folder, beside the running program (here the test assembly).
        /// </summary>
        private readonly string _parts = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Parts");

        /// <summary>
        ///     Each test part appends "NAME vVERSION start|stop" here.
        /// </summary>
        private readonly string _log = Path.GetTempFileName();

        public DynamicDomainServiceTests()
        {
            if (Directory.Exists(_parts)) Directory.Delete(_parts, true);
        }

        public void Dispose()
        {
            if (Directory.Exists(_parts)) Directory.Delete(_parts, true);
            File.Delete(_log);
        }

        /// <summary>
        ///     Compiles a version of part NAME and copies it over Parts/NAME/NAME.dll; the part logs
        ///     "start unshadowed" when it runs from that file rather than from a shadow copy.
        /// </summary>
        private void BuildPart(string name, int version)
        {
            // The part logs "start unshadowed" only if its loaded assembly lies under the Parts
            // folder; the tests expect plain "start", so every started part must run from a copy
            // elsewhere.
            string source = "public class P : PeldaRo.Dynamic.Components.DynamicPart {" +
                            $" public override void Start() {{ Log(GetType().Assembly.Location.StartsWith(@\"{_parts}\")" +
                            " ? \"start unshadowed\" : \"start\"); } public override void Stop() { Log(\"stop\"); }" +
                            $" void Log(string s) {{ System.IO.File.AppendAllText(@\"{_log}\", \"{name} v{version} \" + s + \"\\n\"); }} }}";
            // Compiling to a temp file and then copying with overwrite replaces a part's dll while
            // an earlier version of it is running.
            string dll = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dll");
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { typeof(DynamicPart).Assembly.Location }, dll), source);
            Assert.False(results.Errors.HasErrors);
            File.Copy(dll, Path.Combine(Directory.CreateDirectory(Path.Combine(_parts, name)).FullName, name + ".dll"), true);
            File.Delete(dll);
        }

        private void AssertLog(params string[] lines)
        {
            Assert.Equal(lines, File.ReadAllLines(_log));
            File.WriteAllText(_log, "");
        }

        /// <summary>
        ///     Runs HostService's Main over the given input and gives the service's console lines.
        /// </summary>
        private static string[] RunProgram(string input)
        {
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            try
            {
                // Main is non-public, so it is found by reflection; the console is restored in
                // finally even if Main throws.
                typeof(global::HostService.ServiceDemo).Assembly.GetType("HostService.Program")
                    .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
            }
            // Only lines with the service's prefix are kept, so other console output does not
            // affect the comparison.
            return output.ToString().Split('\n').Where(line => line.StartsWith("Host Service:")).ToArray();
        }

        [Fact]
        public void Update_ReloadsPartsReplacedAddedAndRemovedOnDisk()
        {
            BuildPart("a", 1);
            DynamicDomainService service = new DynamicDomainService(new ServiceDescriptionInfo { Name = "test" });
            service.Start();
            AssertLog("a v1 start");

            BuildPart("a", 2);
            // Naming a part reloads just that part: v1 stops before v2 starts.
            service.Update("a");
            AssertLog("a v1 stop", "a v2 start");

            // An unknown name logs nothing; a bare Update then restarts the existing part a and
            // starts the new part b.
            service.Update("x");
            BuildPart("b", 1);
            service.Update();
            AssertLog("a v2 stop", "a v2 start", "b v1 start");

            Directory.Delete(Path.Combine(_parts, "b"), true);
            // With b's folder gone, Update restarts a and stops b, and no b start follows.
            service.Update();
            AssertLog("a v2 stop", "a v2 start", "b v1 stop");
        }

        [Fact]
        public void Program_RunsUpdateAndRestartCommandsUntilExit()
        {
            BuildPart("a", 1);
            // The log ends on a start, so leaving through exit leaves the part without a logged
            // stop.
            Assert.Equal(new[] { "Host Service: part a started", "Host Service: part a reloaded", "Host Service: part a reloaded" },
                         RunProgram("update a\nupdate\nrestart\nexit\nupdate a\n"));
            AssertLog("a v1 start", "a v1 stop", "a v1 start", "a v1 stop", "a v1 start");
        }

        [Fact]
        public void Program_EndsAtEndOfInput()
        {
            // RunProgram returns only once Main does, so this passes only if empty input ends the
            // program without an exit command.
            Assert.Equal(new[] { "Host Service: no parts folder " + _parts }, RunProgram(""));
        }
    }
}
