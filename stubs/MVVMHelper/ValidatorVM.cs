// Stand-in for the MVVMHelper library's MVVMHelper.Validators.ValidatorVM (not served by any package
// registry here): the checks a view model reports through IDataErrorInfo.
using System.IO;

namespace MVVMHelper.Validators
{
    /// <summary>
    /// Value checks: each gives null when the value is valid, else the message to show.
    /// </summary>
    public static class ValidatorVM
    {
        public static string String_CheckOnEmpty(string value, int minLength, int maxLength)
        {
            if (string.IsNullOrWhiteSpace(value))
                return "The value must not be empty.";
            if (value.Length < minLength || value.Length > maxLength)
                return string.Format("The length must be from {0} to {1} characters.", minLength, maxLength);
            return null;
        }

        public static string CheckOnIsDirectoryExist(string path, bool mustExist)
        {
            if (Directory.Exists(path) != mustExist)
                return mustExist ? string.Format("The folder {0} does not exist.", path) : string.Format("The folder {0} already exists.", path);
            return null;
        }

        public static string Int_CheckOnInRange(int value, int min, int max)
        {
            if (value < min || value > max)
                return string.Format("The value must be from {0} to {1}.", min, max);
            return null;
        }
    }
}
