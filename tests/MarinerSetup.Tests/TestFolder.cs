using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using BaseLib;
using MarinerSetup.Models;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MarinerSetup.Tests
{
    /// <summary>
    /// A temporary folder made the current directory (the setup reads SetupFiles from there), with
    /// helpers for setup packages and the registry; everything is undone on Dispose.
    /// </summary>
    sealed class TestFolder : IDisposable
    {
        private readonly string _oldDirectory = Directory.GetCurrentDirectory();

        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "MarinerSetupTests", Guid.NewGuid().ToString("N"));

        public TestFolder()
        {
            Directory.CreateDirectory(Path);
            Directory.SetCurrentDirectory(Path);
        }

        public string Combine(params string[] parts)
        {
            return System.IO.Path.Combine(Path, System.IO.Path.Combine(parts));
        }

        /// <summary>
        /// Writes an executable package that records its arguments in file + ".args", optionally
        /// sleeps, and exits with the code.
        /// </summary>
        public string WritePackage(string relativePath, int exitCode, int sleepSeconds = 0)
        {
            string file = Combine(relativePath);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            File.WriteAllText(file, string.Format("#!/bin/sh\necho \"$@\" > \"$0.args\"\nsleep {0}\nexit {1}\n", sleepSeconds, exitCode));
            Process.Start("chmod", "+x \"" + file + "\"").WaitForExit();
            return file;
        }

        public static string ReadArgs(string package)
        {
            return File.Exists(package + ".args") ? File.ReadAllText(package + ".args").Trim() : null;
        }

        /// <summary>
        /// Writes the system description into SetupFiles/MarinerSystem.
        /// </summary>
        public void WriteSystemInfo(SetupModeType mode, CommonProgrammInfo.TypeModule module = CommonProgrammInfo.TypeModule.Unknown, string productCode = "{11111111-2222-3333-4444-555555555555}")
        {
            Directory.CreateDirectory(Settings.MarinerSystemSetupFileFolder);
            MarinerLoader.SaveMarinerInfo(new ProgramInitialization
            {
                Project = "Marinos",
                Module = (int)module,
                Version = "3.7.0.1",
                TruncatedVersion = "3.7",
                SetupMode = (int)mode,
                ProductCode = productCode
            }, Settings.MarinerSystemSetupFileFolder);
        }

        /// <summary>
        /// Reads the setup log without locking out the setup's own writes to it.
        /// </summary>
        public static string ReadLog()
        {
            using (var stream = new FileStream(AppManager.CurrentLogFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Waits for a background step; fails the test when it takes longer than 20 seconds.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20), "timed out");
                System.Threading.Thread.Sleep(20);
            }
        }

        public static void SetLocalMachineValue(string keyPath, string name, object value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyPath))
                key.SetValue(name, value);
        }

        public static void DeleteLocalMachineKey(string keyPath)
        {
            Registry.LocalMachine.DeleteSubKeyTree(keyPath, false);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(_oldDirectory);
            try
            {
                Directory.Delete(Path, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// While in use, background steps started on this thread finish on pool threads, and an
    /// exception of their completion is dropped instead of failing the test.
    /// </summary>
    sealed class QuietContext : SynchronizationContext, IDisposable
    {
        private readonly SynchronizationContext _old = Current;

        public QuietContext()
        {
            SetSynchronizationContext(this);
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            ThreadPool.QueueUserWorkItem(s => { try { callback(s); } catch (Exception) { } }, state);
        }

        public void Dispose()
        {
            SetSynchronizationContext(_old);
        }
    }
}
