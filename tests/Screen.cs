using System;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Termodinamica1eraLey.Tests
{
	// Starts the app in the launcher as a user would, types the commands, and returns what the screen showed.
	static class Screen
	{
		public static Process Start(string exe, string arguments = "")
		{
			return Process.Start(new ProcessStartInfo("mono", exe + " " + arguments) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
		}

		public static string Run(params string[] commands)
		{
			Process launcher = Start("Android.exe", "Termodinamica1eraLey.dll");
			foreach (string command in commands)
			{
				launcher.StandardInput.WriteLine(command);
			}
			launcher.StandardInput.Close();
			string output = launcher.StandardOutput.ReadToEnd();
			launcher.WaitForExit();
			return output;
		}

		// The last screen printed.
		public static string Last(string output)
		{
			return output.Substring(output.LastIndexOf("== "));
		}

		// The last number shown after the label.
		public static double Number(string output, string label)
		{
			MatchCollection found = Regex.Matches(output, Regex.Escape(label) + @"(\S+)");
			return double.Parse(found[found.Count - 1].Groups[1].Value, CultureInfo.CurrentCulture);
		}
	}
}
