/*
 * Tests that a setup session survives a round trip through command-line arguments. Also tests
 * loading the system description written into the setup folder, with and without a module.
 */
using BaseLib;
using BaseLib.Project_features;
using MarinerSetup.Models;
using Xunit;

namespace MarinerSetup.Tests
{
    public class SessionAndLoaderTests
    {
        [Fact]
        public void ResumeArgumentsAreReadBackIntoTheSameSession()
        {
            LanguageHelper.SetLanguage(LanguageTypes.RU);
            var setup = new Setup { Type = SetupType.Client };

            // Yields language, regime and type in that order. The new Setup contributes its
            // multi-user regime and client type.
            var args = SetupSessionManager.CreateArgs(setup);
            var session = SetupSessionManager.ProcessArgs(args.ToArray());

            Assert.Equal(new[] { "ru", "multi", "client" }, args);
            Assert.Equal(LanguageTypes.RU, session.LaguageValue);
            Assert.Equal(RegimeType.ForMultiUsers, session.Regime);
            Assert.Equal(SetupType.Client, session.Type);
            // An empty argument list means there is no session to resume.
            Assert.Null(SetupSessionManager.ProcessArgs(new string[0]));
            LanguageHelper.SetLanguage(LanguageTypes.EN);
        }

        [Fact]
        public void SystemDescriptionIsSavedAndLoadedFromTheSetupFolder()
        {
            using (var folder = new TestFolder())
            {
                // Nothing has been written yet, so no system description is found.
                Assert.Null(MarinerLoader.GetMarinerSystemInfo());

                folder.WriteSystemInfo(SetupModeType.ClientOnly, CommonProgrammInfo.TypeModule.Ship);
                var withModule = MarinerLoader.GetMarinerSystemInfo();
                // With a module, the name and install folder include the module's wording; without
                // one, they stay plain.
                Assert.Equal("MARINOS Independent Ship", withModule.Name);
                Assert.Equal("MARINOS For Independent Ship 3.7.0.1", withModule.RequiredInstallFolder);
                Assert.Equal(SetupModeType.ClientOnly, withModule.SetupMode);

                folder.WriteSystemInfo(SetupModeType.Full);
                var withoutModule = MarinerLoader.GetMarinerSystemInfo();
                Assert.Equal("MARINOS", withoutModule.Name);
                Assert.Equal("MARINOS 3.7.0.1", withoutModule.RequiredInstallFolder);
            }
        }
    }
}
