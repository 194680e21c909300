using System;
using System.IO;

namespace Monitor.Shared.Configuration
{
    /// <summary>
    /// Turns a configured data folder into the absolute ConnectionStrings.Folder the database
    /// factories depend on.
    ///
    /// A relative or empty value resolves against the process working directory - under IIS that
    /// lands in System32 or wherever w3wp.exe sits, which is why the folder is always given there
    /// as an absolute path instead. A value the user did write, but that still is not absolute -
    /// say "%ProgramData%" with the variable unset - is refused rather than handed to File.Exists,
    /// which applies the same working-directory rule and reports the problem as Unable to open.
    /// </summary>
    public static class DataFolder
    {
        /// <summary>
        /// Expanded like any configured value; Resolve only suggests it in messages.
        /// </summary>
        public const string SuggestedDefault = @"%ProgramData%\Misadex.Monitor";

        /// <summary>
        /// key only names the setting in error messages.
        /// </summary>
        public static string Resolve(string? configured, string key)
        {
            if (string.IsNullOrWhiteSpace(configured))
            {
                throw new InvalidOperationException(
                    $"{key} is empty. It names the folder a database file is written to, and empty means the process " +
                    $"working directory - under IIS, not a folder anyone would look in. Set it to an absolute path, " +
                    $"such as {SuggestedDefault}.");
            }

            // Trimmed before expansion, so surrounding spaces cannot make a path relative.
            var expanded = Environment.ExpandEnvironmentVariables(configured.Trim());

            // Checked here, rather than left to File.Exists or DirectoryInfo: both apply the
            // working-directory rule at the call site, where the cause is no longer visible.
            if (!Path.IsPathFullyQualified(expanded))
            {
                throw new InvalidOperationException(
                    $"{key} is '{expanded}', which is not an absolute path, so it resolves against the process working " +
                    $"directory - under IIS, not a folder anyone would look in. Set it to an absolute path, such as {SuggestedDefault}." +
                    UnexpandedHint(expanded));
            }

            // Normalizes "..", so "C:\data\..\mon" becomes "C:\mon".
            return Path.GetFullPath(expanded);
        }

        private static string UnexpandedHint(string expanded)
        {
            // A '%' left after expansion is taken as a variable that is not set.
            return expanded.Contains('%') ? " (An environment variable in it did not expand - it is not set for this process.)" : string.Empty;
        }
    }
}
