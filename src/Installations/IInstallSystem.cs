/*
 * Describes what the installer needs to know about one system: display name, launch file, target
 * folder, mode, its own product code and other product codes.
 */
using System.Collections.Generic;
using MarinerSetup.Models;

namespace MarinerSetup.Installations
{
    /// <summary>
    /// Система, которую устанавливает "Мастер".
    /// </summary>
    public interface IInstallSystem
    {
        string Name { get; }

        string ExeFileName { get; }

        string RequiredInstallFolder { get; }

        string VersionForShow { get; }

        SetupModeType SetupMode { get; }

        string ProductCode { get; }

        /// <summary>
        /// May be null; MarinerSystemInstallation checks for null before it walks the list.
        /// </summary>
        List<string> OtherProductCodes { get; }
    }
}
