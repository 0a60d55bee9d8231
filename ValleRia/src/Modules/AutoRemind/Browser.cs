using System;
using System.Diagnostics;

namespace ValleRia.Modules.AutoRemind
{
	/// <summary>
	/// Opens an address in the default browser. Mono on Linux finds no handler for Process.Start of a URL, so there it runs xdg-open.
	/// </summary>
	internal static class Browser
	{
		internal static void Open(string url)
		{
			if (Environment.OSVersion.Platform != PlatformID.Unix) {
				Process.Start(url);
				return;
			}

			Process.Start(new ProcessStartInfo("xdg-open", "'" + url.Replace("'", @"'\''") + "'") {UseShellExecute = false});
		}
	}
}
