// Stand-in for the Unity engine: SystemInfo, what the device says about itself (fixed strings for this machine).
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }

		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }

		// The same for every run on this machine: a hash of its name.
		public static string deviceUniqueIdentifier {
			get {
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}
}
