// Stand-in for the maker's BaseLib library (not served by any package registry): the running
// operating system. The WMI Win32_OperatingSystem values it is asked for are read from the
// environment.
using System;

namespace BaseLib.OS
{
    public enum OSVersion
    {
        Unknown,
        Win7,
        Win8,
        Win81,
        Win10
    }

    public class OperatingSystem
    {
        internal OperatingSystem(OSVersion os)
        {
            OS = os;
        }

        public OSVersion OS { get; private set; }

        public bool Is64BitOperatingSystem
        {
            get { return Environment.Is64BitOperatingSystem; }
        }

        /// <summary>
        /// Value of a Win32_OperatingSystem property: CSName (machine name) or RegisteredUser.
        /// </summary>
        public string GetPropertyValueString(string propertyName)
        {
            switch (propertyName)
            {
                case "CSName":
                    return Environment.MachineName;
                case "RegisteredUser":
                    return Environment.UserName;
                default:
                    return null;
            }
        }

        public override string ToString()
        {
            return Environment.OSVersion.VersionString;
        }
    }

    public static class CurrentOS
    {
        public static OperatingSystem GetCurrentOS()
        {
            System.OperatingSystem os = Environment.OSVersion;
            if (os.Platform != PlatformID.Win32NT)
                return new OperatingSystem(OSVersion.Unknown);
            Version version = os.Version;
            if (version.Major >= 10)
                return new OperatingSystem(OSVersion.Win10);
            if (version.Major == 6 && version.Minor == 1)
                return new OperatingSystem(OSVersion.Win7);
            if (version.Major == 6 && version.Minor == 2)
                return new OperatingSystem(OSVersion.Win8);
            if (version.Major == 6 && version.Minor == 3)
                return new OperatingSystem(OSVersion.Win81);
            return new OperatingSystem(OSVersion.Unknown);
        }
    }
}
