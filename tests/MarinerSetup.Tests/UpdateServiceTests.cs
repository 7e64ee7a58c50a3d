/*
 * Tests validation in the update service settings step, including a port already in use. Also
 * tests installing the service package: a failure is listed, and a success adds a firewall rule
 * for the service program and saves its settings.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using MarinerSetup.Models;
using MarinerSetup.Models.Commands;
using MarinerSetup.Models.Installations;
using MarinerSetup.ViewModels;
using Xunit;

namespace MarinerSetup.Tests
{
    public class UpdateServiceTests
    {
        /// <summary>
        /// Builds a ClientOnly client setup and checks optional components, so the update service
        /// is marked for install.
        /// </summary>
        private static Setup ClientSetup(TestFolder folder)
        {
            folder.WriteSystemInfo(SetupModeType.ClientOnly);
            var setup = new Setup();
            Assert.True(setup.InitializeMarinerSystem());
            setup.Type = SetupType.Client;
            setup.CompileInstallationComponets();
            setup.CheckOptionalComponentsForInstalled();
            return setup;
        }

        [Fact]
        public void SettingsAreRefusedForAnEmptyFolderABadPortOrABusyPort()
        {
            using (var folder = new TestFolder())
            {
                var step = new StepInstallationUpdaterSettingsViewModel(ClientSetup(folder));
                // The defaults the step prepares are valid, so Next is enabled.
                step.Prepare();
                Assert.True(step.IsEnableNext);

                // An empty install folder makes the step invalid and disables both Next and going
                // forward.
                step.InstallingPath = "";
                Assert.False(step.IsValid());
                Assert.False(step.IsEnableNext);
                Assert.False(step.CanGoNext());
                step.InstallingPath = folder.Combine("Service");

                // One below the allowed range is refused.
                step.Port = AvailablePortManager.MinPortRange - 1;
                Assert.False(step.IsValid());
                Assert.False(step.IsEnableNext);

                // An updates folder that does not exist is refused.
                step.UpdatesPath = folder.Combine("missing");
                Assert.False(step.IsValid());
                step.UpdatesPath = folder.Path;

                // Port 0 lets the operating system pick a free port. While the listener holds it,
                // the settings are valid by their own rules, but the step will not go on and flags
                // BadPort.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                try
                {
                    step.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                    Assert.True(step.IsValid());
                    Assert.False(step.CanGoNext());
                    Assert.True(step.BadPort);
                }
                finally
                {
                    listener.Stop();
                }
                // Once the listener stops, the same port is free and the step goes on.
                Assert.True(step.CanGoNext());
                Assert.False(step.BadPort);
            }
        }

        [Fact]
        public void AFailedServiceInstallIsListedAndASuccessfulOneGetsAFirewallRule()
        {
            using (var folder = new TestFolder())
            {
                var setup = ClientSetup(folder);
                Assert.Equal(ComponetState.ForInstall, setup.UpdateService.State);
                // Exit code 1 fails the install and puts the service on the optional failed list.
                folder.WritePackage("SetupFiles/UpdateService/service.msi", 1);

                Assert.False(setup.InstallUpdateService());
                Assert.True(setup.HasOptionalComponentsFailedInstalling);
                Assert.Equal(new[] { setup.UpdateService }, setup.OptionalFailedInstalledComponentList);

                string rules = folder.Combine("rules.txt");
                // The firewall commands are read back from this file.
                Environment.SetEnvironmentVariable("NETSH_RULES_FILE", rules);
                string serviceKey = @"SYSTEM\CurrentControlSet\Services\" + Properties.Resources.txtUpdateServiceName;
                // The rule's program comes from the service's ImagePath, with the quotes and the
                // -service argument removed.
                TestFolder.SetLocalMachineValue(serviceKey, "ImagePath", "\"C:\\Service Folder\\UpdateService.exe\" -service");
                folder.WritePackage("SetupFiles/UpdateService/service.msi", 0);
                try
                {
                    Assert.True(setup.InstallUpdateService());
                    Assert.Contains("advfirewall firewall add rule", File.ReadAllText(rules));
                    Assert.Contains("program=C:\\Service Folder\\UpdateService.exe enable=yes", File.ReadAllText(rules));
                    // A successful install also saves SUS_Settings.xml under the common
                    // application data folder.
                    Assert.True(File.Exists(Path.Combine(Settings.CommonAppDataFolderPath, "SUS_Settings.xml")));
                }
                finally
                {
                    // Cleared in finally so later tests run without the rules file and without the
                    // service key.
                    Environment.SetEnvironmentVariable("NETSH_RULES_FILE", null);
                    TestFolder.DeleteLocalMachineKey(serviceKey);
                }
            }
        }
    }
}
