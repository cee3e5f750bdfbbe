using System;
using System.Windows.Forms;

namespace Infragistics.Win.Design
{
	/// <summary>
	/// Helpers shared by the designers.
	/// </summary>
	internal static partial class DesignerUtilities
	{
		#region IsClearTypeEnabled
		/// <summary>
		/// Returns whether the system smooths fonts with ClearType.
		/// </summary>
		internal static bool IsClearTypeEnabled()
		{
			// 2 is FE_FONTSMOOTHINGCLEARTYPE.
			return SystemInformation.IsFontSmoothingEnabled && SystemInformation.FontSmoothingType == 2;
		}
		#endregion //IsClearTypeEnabled
	}
}
