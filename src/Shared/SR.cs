using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Infragistics.Shared
{
	/// <summary>
	/// Gives the localizable strings of the design assembly, read from the embedded string resource file (SR.strings).
	/// </summary>
	internal static class SR
	{
		#region Members

		private static Dictionary<string, string> strings;

		#endregion // Members

		#region GetString

		/// <summary>
		/// Returns the string stored under the specified name, or null when there is none.
		/// </summary>
		/// <param name="name">The name of the string resource.</param>
		internal static string GetString(string name)
		{
			string value;
			return Strings.TryGetValue(name, out value) ? value : null;
		}

		/// <summary>
		/// Returns the string stored under the specified name, formatted with the specified arguments.
		/// </summary>
		/// <param name="name">The name of the string resource.</param>
		/// <param name="args">The arguments to format the string with.</param>
		internal static string GetString(string name, params object[] args)
		{
			string format = GetString(name);

			if (format == null || args == null || args.Length == 0)
				return format;

			return string.Format(CultureInfo.CurrentCulture, format, args);
		}

		#endregion // GetString

		#region Strings

		private static Dictionary<string, string> Strings
		{
			get
			{
				if (strings == null)
				{
					Dictionary<string, string> table = new Dictionary<string, string>(StringComparer.Ordinal);

					using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Infragistics.Shared.SR.strings"))
					using (StreamReader reader = new StreamReader(stream))
					{
						string line;
						while ((line = reader.ReadLine()) != null)
						{
							int index = line.IndexOf('=');
							if (index > 0 && !line.StartsWith("#"))
								table[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim().Replace("\\n", "\n");
						}
					}

					strings = table;
				}

				return strings;
			}
		}

		#endregion // Strings
	}
}
