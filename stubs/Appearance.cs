// Stand-in for the appearance objects of the maker's runtime library (Infragistics.Win.AppearanceBase and
// Appearance): the colours and image an appearance sets, merged into AppearanceData where still requested.
using System.ComponentModel;
using System.Drawing;

namespace Infragistics.Win
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class AppearanceBase
	{
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public Image Image { get; set; }

		public void MergeData(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			if ((requestedProps & AppearancePropFlags.BackColor) != 0 && !this.BackColor.IsEmpty)
			{
				appearance.BackColor = this.BackColor;
				requestedProps &= ~AppearancePropFlags.BackColor;
			}
			if ((requestedProps & AppearancePropFlags.ForeColor) != 0 && !this.ForeColor.IsEmpty)
			{
				appearance.ForeColor = this.ForeColor;
				requestedProps &= ~AppearancePropFlags.ForeColor;
			}
			if ((requestedProps & AppearancePropFlags.Image) != 0 && this.Image != null)
			{
				appearance.Image = this.Image;
				requestedProps &= ~AppearancePropFlags.Image;
			}
		}

		public override string ToString() => string.Empty;
	}

	public partial class Appearance : AppearanceBase
	{
	}
}
