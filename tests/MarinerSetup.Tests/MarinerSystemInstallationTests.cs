/*
 * Tests MarinerSystemInstallation preparation and its msi arguments, using packages and registry
 * keys that the tests write.
 */
using BaseLib;
using MarinerSetup.Models;
using MarinerSetup.Models.Installations;
using Xunit;

namespace MarinerSetup.Tests
{
    public class MarinerSystemInstallationTests
    {
        [Fact]
        public void PreparingRefusesWhileARequiredProductIsMissing()
        {
            using (var folder = new TestFolder())
            {
                // The Editors module makes the system list another required product, so
                // preparation fails until that product's Uninstall key exists.
                folder.WriteSystemInfo(SetupModeType.Full, CommonProgrammInfo.TypeModule.Editors);
                folder.WritePackage("SetupFiles/MarinerSystem/product.msi", 0);
                var mariner = new MarinerSystemInstallation(MarinerLoader.GetMarinerSystemInfo(), SetupManager.GetCurrentOS());
                // Points the target into the test folder, so the directory created by preparation
                // lands there.
                mariner.InstallingPath = folder.Combine("Mariner");

                Assert.False(mariner.PrepareBeforeInstall());

                string editorsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{772632D0-522E-4F3C-9634-60B4DF91CFF4}";
                TestFolder.SetLocalMachineValue(editorsKey, "DisplayName", "Editors");
                try
                {
                    Assert.True(mariner.PrepareBeforeInstall());
                    Assert.True(System.IO.Directory.Exists(mariner.InstallingPath));
                }
                finally
                {
                    // The key is deleted in finally so it cannot affect other tests when an
                    // assertion fails.
                    TestFolder.DeleteLocalMachineKey(editorsKey);
                }
            }
        }

        [Fact]
        public void PerUserAndAllUsersInstallsPassDifferentAllUsersValues()
        {
            using (var folder = new TestFolder())
            {
                folder.WriteSystemInfo(SetupModeType.Full);
                string msi = folder.WritePackage("SetupFiles/MarinerSystem/product.msi", 0);
                var mariner = new MarinerSystemInstallation(MarinerLoader.GetMarinerSystemInfo(), SetupManager.GetCurrentOS());

                // The first install uses the default ForAllUsers. After switching to
                // ForCurrentUser, the second install passes the per-user ALLUSERS value instead.
                Assert.True(mariner.Install());
                string allUsers = TestFolder.ReadArgs(msi);
                mariner.SingleMultiUser = SingleMultiUserInstallation.ForCurrentUser;
                Assert.True(mariner.Install());
                string currentUser = TestFolder.ReadArgs(msi);

                Assert.Contains("ALLUSERS=1", allUsers);
                Assert.DoesNotContain("ALLUSERS=1", currentUser);
                Assert.Contains("ALLUSERS=", currentUser);
            }
        }
    }
}
