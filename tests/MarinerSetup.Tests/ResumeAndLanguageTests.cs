/*
 * Tests the autorun shortcut that carries session arguments for resuming setup. Also tests that
 * background wizard steps run in the UI language chosen through LanguageHelper, whatever culture
 * the starting thread has.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BaseLib.Project_features;
using MarinerSetup.Models;
using MarinerSetup.Properties;
using MarinerSetup.ViewModels;
using Xunit;

namespace MarinerSetup.Tests
{
    public class ResumeAndLanguageTests
    {
        [Fact]
        public void TheAutorunShortcutCarriesTheSessionArgumentsAndIsDeleted()
        {
            using (new TestFolder())
            {
                // The arguments are language, regime and type, as SetupSessionManager.CreateArgs
                // produces them. The shortcut records them together with the main setup file as
                // its target.
                new AutoRunHelper().CreateShortcutInAutoRun(new List<string> { "ru", "multi", "client" });
                Assert.Contains("Arguments=ru multi client", File.ReadAllText(Settings.AutorunLnkPath));
                Assert.Contains("TargetPath=" + Settings.MainSetupFile, File.ReadAllText(Settings.AutorunLnkPath));

                new AutoRunHelper().DeleteShortcutFromAutoRun();
                // Deleting must remove the file itself, not just empty it.
                Assert.False(File.Exists(Settings.AutorunLnkPath));
            }
        }

        /// <summary>
        /// Minimal finish step that records the UI culture and a localized resource string as seen
        /// inside its background work.
        /// </summary>
        private class CultureStep : StepBackgroundWorkerViewModel
        {
            public string Culture;
            public string Text;

            public CultureStep() : base(StepType.Finish, new Setup())
            {
            }

            protected override bool executeStepDoing()
            {
                Culture = Thread.CurrentThread.CurrentUICulture.Name;
                Text = Resources.txtNext;
                return true;
            }

            /// <summary>
            /// No running work to stop.
            /// </summary>
            protected override void abort()
            {
            }
        }

        [Fact]
        public void ABackgroundStepRunsInTheChosenLanguage()
        {
            try
            {
                // Runs in both languages so a result that happens to match the default culture
                // cannot pass alone.
                foreach (var language in new[] { LanguageTypes.RU, LanguageTypes.EN })
                {
                    LanguageHelper.SetLanguage(language);
                    var step = new CultureStep();
                    // Started from a thread in another culture, which the worker would take on.
                    new Thread(() =>
                    {
                        Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;
                        step.ExecuteStart();
                    }).Start();
                    // Next becomes enabled once the background work returns true, so Culture and
                    // Text are set by then.
                    TestFolder.WaitFor(() => step.IsEnableNext);
                    Assert.Equal(language == LanguageTypes.RU ? "ru-RU" : "en-US", step.Culture);
                    Assert.Equal(language == LanguageTypes.RU ? "Вперед" : "Next", step.Text);
                }
            }
            finally
            {
                // Restores English so later tests start in English even after a failure.
                LanguageHelper.SetLanguage(LanguageTypes.EN);
            }
        }
    }
}
