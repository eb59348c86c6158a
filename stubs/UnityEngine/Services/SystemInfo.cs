// Stand-in for Unity's SystemInfo: the device's id, operating system and model, from this machine.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        private static string uniqueId;

        // Stable across runs on one machine: a hash of the machine and user names, as hex.
        public static string deviceUniqueIdentifier =>
            uniqueId ??= Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();

        public static string operatingSystem => RuntimeInformation.OSDescription;

        public static string deviceModel => "PC (" + RuntimeInformation.OSArchitecture + ")";
    }
}
