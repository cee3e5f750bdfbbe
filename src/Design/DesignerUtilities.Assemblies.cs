using System;
using System.Linq;
using System.Reflection;

namespace Infragistics.Win.Design
{
	internal static partial class DesignerUtilities
	{
		#region SafeGetAssemblyTypes
		/// <summary>
		/// Returns the types of the assembly that can be loaded, skipping those that cannot.
		/// </summary>
		internal static Type[] SafeGetAssemblyTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				return ex.Types.Where(type => type != null).ToArray();
			}
		}
		#endregion //SafeGetAssemblyTypes
	}
}
