/*
 * Holds launch options parsed from arguments. Each option is nullable, and null means it was not
 * given.
 */
using System;
using BaseLib.Project_features;
using MarinerSetup.Models;

namespace MarinerSetup.Models
{
    internal class SetupSession
    {
        #region Properties and fields

        public LanguageTypes? LaguageValue { get; set; }

        public RegimeType? Regime { get; set; }

        public SetupType? Type { get; set; }

        #endregion
    }
}
