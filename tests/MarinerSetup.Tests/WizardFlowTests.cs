/*
 * Drives the setup wizard view model through its commands and checks step order, skipped steps and
 * the outcome for each mode, session and component choice. Background steps are awaited by polling
 * their flags.
 */
using System.Collections.Generic;
using System.IO;
using BaseLib;
using MarinerSetup.Models;
using MarinerSetup.Models.Installations;
using MarinerSetup.ViewModels;
using Xunit;

namespace MarinerSetup.Tests
{
    public class WizardFlowTests
    {
        /// <summary>
        /// Shared with ComponentTests, which sets the same Release value.
        /// </summary>
        internal const string FW4Key = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";

        [Fact]
        public void ClientInstallationRunsThroughEveryStepToSuccess()
        {
            using (var folder = new TestFolder())
            {
                // ClientOnly mode skips regime and type selection, going from Hello straight to
                // the components.
                folder.WriteSystemInfo(SetupModeType.ClientOnly);
                string msi = folder.WritePackage("SetupFiles/MarinerSystem/product.msi", 0);
                string serviceMsi = folder.WritePackage("SetupFiles/UpdateService/service.msi", 0);
                // With the framework installed, no prerequisite has to be installed.
                TestFolder.SetLocalMachineValue(FW4Key, "Release", 461808);

                var vm = new SetupViewModel();
                var steps = new List<StepType>();
                // Steps change from background work too, so the list is locked on every add and
                // read.
                vm.Scenario.PropertyChanged += (s, e) => { lock (steps) steps.Add(vm.Scenario.CurrentStep.Type); };
                Assert.Equal(StepType.Hello, vm.Scenario.CurrentStep.Type);

                vm.GoNextCommand.Execute(null);
                // The components step checks in the background, and Next is enabled only after the
                // check finishes.
                TestFolder.WaitFor(() => vm.InstallationComponentViewModel.IsEnableNext);
                vm.GoNextCommand.Execute(null);
                Assert.Equal(StepType.UpdaterSettings, vm.Scenario.CurrentStep.Type);
                vm.GoNextCommand.Execute(null);
                // The updater install runs in the background, so the test waits until the wizard
                // reaches MarinerSettings.
                TestFolder.WaitFor(() => { lock (steps) return steps.Contains(StepType.MarinerSettings); });
                vm.InstallationMarinerSettingsViewModel.InstallingPath = folder.Combine("Mariner");
                vm.GoNextCommand.Execute(null);
                TestFolder.WaitFor(() => vm.FinishViewModel.IsEnableNext);

                // Hello is absent because only changes after subscribing are recorded.
                Assert.Equal(new[] { StepType.AdditionalComponents, StepType.UpdaterSettings, StepType.UpdaterInstall,
                                     StepType.MarinerSettings, StepType.MarinerInstall, StepType.Finish }, steps.ToArray());
                Assert.Equal(SetupResult.Success, vm.CurrentSetup.Result);
                // Both packages receive their install folder and their own verbose log path.
                Assert.Contains("INSTALLFOLDER=" + folder.Combine("Mariner") + " ", TestFolder.ReadArgs(msi));
                Assert.Contains(vm.CurrentSetup.MarinerSystem.MsiLogFile, TestFolder.ReadArgs(msi));
                Assert.Contains("INSTALLFOLDER=", TestFolder.ReadArgs(serviceMsi));
                Assert.Contains(vm.CurrentSetup.UpdateService.MsiLogFile, TestFolder.ReadArgs(serviceMsi));
                // The finish step writes the result line, zips the log package and saves the setup
                // parameters.
                Assert.Contains("SETUP COMPLETED WITH RESULT: Success", TestFolder.ReadLog());
                Assert.True(File.Exists(Path.Combine(AppManager.CurrentLogDir, Settings.LogPackageDirName, Settings.LogPackageZipName + ".zip")));
                Assert.True(File.Exists(Path.Combine(Settings.CommonAppDataFolderPath, "MARINOS", "Unknown", "3.7.0.1", "SetupParameters.xml")));
                TestFolder.DeleteLocalMachineKey(FW4Key);
            }
        }

        [Fact]
        public void NavigationSkipsTheStepsThatTheModeAndSessionDecide()
        {
            using (var folder = new TestFolder())
            {
                // Without a system the finish step fails after its report, and still leaves
                // waiting; the test's context drops a failure that escapes the step.
                SetupViewModel noInfo;
                using (new QuietContext())
                    noInfo = new SetupViewModel();
                Assert.Equal(StepType.Finish, noInfo.Scenario.CurrentStep.Type);
                // Without a system description, the wizard starts at Finish with an Error result.
                Assert.Equal(SetupResult.Error, noInfo.CurrentSetup.Result);
                TestFolder.WaitFor(() => !noInfo.FinishViewModel.IsWaiting);
                Assert.Contains("SETUP COMPLETED WITH RESULT: Error", TestFolder.ReadLog());

                folder.WriteSystemInfo(SetupModeType.Full);
                var full = new SetupViewModel();
                full.GoNextCommand.Execute(null);
                // Full mode asks for the regime. Choosing single-user skips the client/server
                // choice.
                Assert.Equal(StepType.RegimeSelection, full.Scenario.CurrentStep.Type);
                full.CurrentSetup.Regime = RegimeType.ForSingleUser;
                full.GoNextCommand.Execute(null);
                Assert.Equal(StepType.AdditionalComponents, full.Scenario.CurrentStep.Type);
                TestFolder.WaitFor(() => full.InstallationComponentViewModel.IsEnableNext);
                // Back from the components returns to the regime choice.
                full.GoBackCommand.Execute(null);
                Assert.Equal(StepType.RegimeSelection, full.Scenario.CurrentStep.Type);

                // A session with only a regime resumes at the type choice; a session that also has
                // a type resumes at the components.
                var regimeOnly = new SetupViewModel(new SetupSession { Regime = RegimeType.ForMultiUsers });
                Assert.Equal(StepType.ServerClientSelection, regimeOnly.Scenario.CurrentStep.Type);

                var withType = new SetupViewModel(SetupSessionManager.ProcessArgs(new[] { "en", "multi", "client" }));
                Assert.Equal(StepType.AdditionalComponents, withType.Scenario.CurrentStep.Type);
                TestFolder.WaitFor(() => withType.InstallationComponentViewModel.IsEnableNext);

                folder.WriteSystemInfo(SetupModeType.ServerOnly);
                var serverOnly = new SetupViewModel();
                serverOnly.GoNextCommand.Execute(null);
                Assert.Equal(StepType.AdditionalComponents, serverOnly.Scenario.CurrentStep.Type);
                // ServerOnly mode sets the type to Server itself and skips both choices.
                Assert.Equal(SetupType.Server, serverOnly.CurrentSetup.Type);
                TestFolder.WaitFor(() => serverOnly.InstallationComponentViewModel.IsEnableNext);

                // The update service, unchecked and then checked again after a repeat, gets its
                // steps back.
                folder.WriteSystemInfo(SetupModeType.ClientOnly);
                var client = new SetupViewModel();
                client.GoNextCommand.Execute(null);
                TestFolder.WaitFor(() => client.InstallationComponentViewModel.IsEnableNext);
                // The framework key is not set here, so with the service unchecked, Next goes to
                // the prerequisite result step instead of the updater settings.
                client.CurrentSetup.UpdateService.IsChecked = false;
                client.GoNextCommand.Execute(null);
                Assert.Equal(StepType.AdditionalComponentsInstallResult, client.Scenario.CurrentStep.Type);
                TestFolder.WaitFor(() => !client.Scenario.CurrentStep.IsWaiting);
                // Marking the framework installed before Repeat lets the repeated components check
                // pass.
                TestFolder.SetLocalMachineValue(FW4Key, "Release", 461808);
                client.RepeatCommand.Execute(null);
                TestFolder.WaitFor(() => client.InstallationComponentViewModel.IsEnableNext);
                client.CurrentSetup.UpdateService.IsChecked = true;
                // Checking the service again puts UpdaterSettings back as the next step.
                client.GoNextCommand.Execute(null);
                Assert.Equal(StepType.UpdaterSettings, client.Scenario.CurrentStep.Type);
                TestFolder.DeleteLocalMachineKey(FW4Key);
            }
        }
    }
}
