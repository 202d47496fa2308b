using System;
using System.IO;
using System.Linq;

namespace VirtualMailer
{
    /// <summary>
    /// The user's preferences kept between runs: the recipient of account test messages. They are
    /// stored as two lines (address, then name) in preferences.txt in the per-user data folder.
    /// </summary>
    internal class clsPreferences
    {
        private static readonly string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenvaNoSoftware", "VirtualMailer", "preferences.txt");

        internal string TestEmailAddress { get; set; }
        internal string TestEmailName { get; set; }

        /// <summary>
        /// Loads the saved preferences; without a file both values stay null.
        /// </summary>
        internal clsPreferences()
        {
            if (!File.Exists(FilePath)) return;
            string[] lines = File.ReadAllLines(FilePath);
            TestEmailAddress = lines.ElementAtOrDefault(0);
            TestEmailName = lines.ElementAtOrDefault(1);
        }

        internal void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, new[] { TestEmailAddress ?? "", TestEmailName ?? "" });
        }
    }
}
