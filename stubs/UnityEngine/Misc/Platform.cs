// Stand-ins for Unity's SystemInfo (a device id stable on this machine), WWW (a web request kept offline:
// it records its url and is done at once, with empty text) and Gizmos (editor drawing, a no-op here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string deviceId;

		// A hash of the machine's id (or its name where there is none), the same on every run here.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId == null)
				{
					string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
					deviceId = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
				}
				return deviceId;
			}
		}
	}

	public class WWW : CustomYieldInstruction
	{
		// Every url requested, in order, so the host and tests can see what would have been sent.
		public static readonly List<string> Requested = new List<string>();

		public readonly string url;
		public WWW(string url) { this.url = url; Requested.Add(url); }

		public bool isDone { get { return true; } }
		public string text { get { return ""; } }
		public string error { get { return ""; } }
		public override bool keepWaiting { get { return !isDone; } }
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
