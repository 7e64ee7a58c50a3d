/*
 * Tests installation components against a TestFolder and against registry values the tests set and
 * delete. The tests cover which prerequisites each setup type lists and how their state follows
 * the registry. They also cover how SQL instances from both registry views merge, and how package
 * exit codes and cancellation set the result. The remaining tests check where the manual is found
 * and what arguments the SQL Server package receives.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MarinerSetup.Models;
using MarinerSetup.Models.Installations;
using Xunit;

namespace MarinerSetup.Tests
{
    public class ComponentTests
    {
        private const string SqlKey = @"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL";
        private const string SqlWow6432Key = @"SOFTWARE\Wow6432Node\Microsoft\Microsoft SQL Server\Instance Names\SQL";

        /// <summary>
        /// Writes a Full-mode system description and initializes a multi-user setup of the given
        /// type. It then builds its component lists. The assertion stops the test if no system
        /// loads.
        /// </summary>
        private static Setup InitializedSetup(TestFolder folder, SetupType type)
        {
            folder.WriteSystemInfo(SetupModeType.Full);
            var setup = new Setup();
            Assert.True(setup.InitializeMarinerSystem());
            setup.Regime = RegimeType.ForMultiUsers;
            setup.Type = type;
            setup.CompileInstallationComponets();
            return setup;
        }

        [Fact]
        public void CheckingListsTheComponentsOfTheSetupTypeAndFindsTheInstalledOnes()
        {
            using (var folder = new TestFolder())
            {
                // This is the Release value FW4Installation requires, so the framework counts as
                // installed from here on.
                TestFolder.SetLocalMachineValue(WizardFlowTests.FW4Key, "Release", 461808);
                var client = InitializedSetup(folder, SetupType.Client);
                // A client needs only the framework; a server also needs the SQL instance.
                Assert.Equal(new[] { typeof(FW4Installation) }, client.RequiredComponentList.Select(c => c.GetType()));

                var server = InitializedSetup(folder, SetupType.Server);
                Assert.Equal(new[] { typeof(FW4Installation), typeof(SqlInstanceInstallation) }, server.RequiredComponentList.Select(c => c.GetType()));

                // The SQL instance is still missing, so the check fails and only that instance is
                // left to install. The installed framework keeps an Empty result, while the
                // missing instance is NotStarted.
                Assert.False(server.CheckRequiredComponentsForInstalled());
                Assert.True(server.IsRequiredAdditionalComponentsInstalling);
                var fw4 = server.RequiredComponentList[0];
                var sql = server.RequiredComponentList[1];
                Assert.Equal(ComponetState.AlreadyInstalled, fw4.State);
                Assert.Equal(InstallationResult.Empty, fw4.InstallResult);
                Assert.Equal(ComponetState.NotYetInstalled, sql.State);
                Assert.Equal(InstallationResult.NotStarted, sql.InstallResult);
                Assert.Equal(new[] { sql }, server.RequiredInstallComponentList);

                // Registering the instance under the configured name makes the same component
                // object report installed on the next check.
                TestFolder.SetLocalMachineValue(SqlKey, Settings.SqlInstanceName, "MSSQL11.SOLBENIA");
                Assert.True(server.CheckRequiredComponentsForInstalled());
                Assert.Equal(ComponetState.AlreadyInstalled, sql.State);

                server.CheckOptionalComponentsForInstalled();
                // The optional update service starts out marked for install.
                Assert.Equal(ComponetState.ForInstall, server.UpdateService.State);

                // With both keys removed, the client's framework counts as missing again.
                TestFolder.DeleteLocalMachineKey(WizardFlowTests.FW4Key);
                TestFolder.DeleteLocalMachineKey(SqlKey);
                Assert.False(client.CheckRequiredComponentsForInstalled());
            }
        }

        [Fact]
        public void SqlInstancesOfBothRegistryViewsAreMergedWithThe64BitValueWinning()
        {
            // SHARED is present in both views. The 64-bit value wins, and names present in only
            // one view are kept, giving three instances.
            TestFolder.SetLocalMachineValue(SqlKey, "FIRST", "MSSQL.FIRST");
            TestFolder.SetLocalMachineValue(SqlKey, "SHARED", "MSSQL.64");
            TestFolder.SetLocalMachineValue(SqlWow6432Key, "SHARED", "MSSQL.32");
            TestFolder.SetLocalMachineValue(SqlWow6432Key, "SECOND", "MSSQL.SECOND");

            var instances = SqlInstanceAnalyzer.GetInstalledSqlInstancesUseRegistry();

            Assert.Equal(3, instances.Count);
            Assert.Equal("MSSQL.FIRST", instances["FIRST"]);
            Assert.Equal("MSSQL.64", instances["SHARED"]);
            Assert.Equal("MSSQL.SECOND", instances["SECOND"]);
            TestFolder.DeleteLocalMachineKey(SqlKey);
            TestFolder.DeleteLocalMachineKey(SqlWow6432Key);
        }

        [Fact]
        public void InstallingSetsTheResultByThePackageExitCode()
        {
            using (var folder = new TestFolder())
            {
                var component = new FW4Installation();
                // With no package in the folder, Install throws and still records a failed result.
                Assert.Throws<System.Exception>(() => component.Install());
                Assert.Equal(InstallationResult.FailedInstalled, component.InstallResult);

                // The package exits with the given code; ReadArgs returns the arguments it was run
                // with.
                string package = folder.WritePackage("SetupFiles/FW4/ndp472.exe", 0);
                Assert.True(component.Install());
                Assert.Equal("/q /norestart", TestFolder.ReadArgs(package));
                Assert.Equal(InstallationResult.SuccessfullyInstalled, component.InstallResult);
                Assert.Equal(ComponetState.AlreadyInstalled, component.State);

                // A nonzero exit code fails the install and puts the state back to
                // NotYetInstalled.
                folder.WritePackage("SetupFiles/FW4/ndp472.exe", 5);
                Assert.False(component.Install());
                Assert.Equal(InstallationResult.FailedInstalled, component.InstallResult);
                Assert.Equal(ComponetState.NotYetInstalled, component.State);
            }
        }

        [Fact]
        public async Task CancellingEndsTheRunningPackage()
        {
            using (var folder = new TestFolder())
            {
                // The extra argument keeps the package running long enough to cancel; the .args
                // file appearing shows the package has started.
                string package = folder.WritePackage("SetupFiles/FW4/ndp472.exe", 0, 20);
                var component = new FW4Installation();
                var install = Task.Run(() => component.Install());
                TestFolder.WaitFor(() => File.Exists(package + ".args"));

                component.CancelInstallation();

                // Install must end within ten seconds of the cancel, returning false with
                // CanceledByUser.
                Assert.Same(install, await Task.WhenAny(install, Task.Delay(10000)));
                Assert.False(await install);
                Assert.Equal(InstallationResult.CanceledByUser, component.InstallResult);
            }
        }

        [Fact]
        public void TheManualIsFoundBesideThePackage()
        {
            using (var folder = new TestFolder())
            {
                var component = new FW4Installation();
                // The path stays null without a package, and also with a package but no
                // Manual.pdf.
                Assert.Null(component.GetManualFilePath());
                folder.WritePackage("SetupFiles/FW4/ndp472.exe", 0);
                Assert.Null(component.GetManualFilePath());
                File.WriteAllText(folder.Combine("SetupFiles/FW4/Manual.pdf"), "manual");
                Assert.Equal(folder.Combine("SetupFiles/FW4/Manual.pdf"), component.GetManualFilePath());
            }
        }

        [Fact]
        public void TheSqlServerPackageInstallsTheInstanceOfTheSetup()
        {
            using (var folder = new TestFolder())
            {
                string package = folder.WritePackage("SetupFiles/SqlServer/setup.exe", 0);
                var component = new SqlInstanceInstallation(SetupManager.GetCurrentOS());

                Assert.True(component.Install());
                // The trailing space shows the name is passed whole, not as the start of a longer
                // value.
                Assert.Contains("/INSTANCENAME=" + Settings.SqlInstanceName + " ", TestFolder.ReadArgs(package));
                Assert.Contains("/SECURITYMODE=SQL", TestFolder.ReadArgs(package));
            }
        }
    }
}
