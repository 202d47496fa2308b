using System;
using System.IO;
using System.Security.Cryptography;
using VirtualMailer.Helpers;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Xunit.TestFramework("VirtualMailer.Tests.MasterKeyTestFramework", "VirtualMailer.Tests")]

namespace VirtualMailer.Tests
{
    // The program provisions the master key at start, before anything reads an account or a list (Encryption loads
    // it once); so does the test run, before any test.
    public class MasterKeyTestFramework : XunitTestFramework
    {
        public MasterKeyTestFramework(IMessageSink messageSink) : base(messageSink)
        {
            if (!KeyStore.KeyExists())
            {
                Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenvaNoSoftware", "VirtualMailer"));
                using (Aes aes = Aes.Create())
                    KeyStore.SaveKeys(aes.Key, aes.IV);
            }
        }
    }
}
