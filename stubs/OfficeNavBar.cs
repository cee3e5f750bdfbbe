// Stand-in for the Office navigation bar of the maker's runtime library (Infragistics.Win.UltraWinOfficeNavBar),
// for the controls its item's control property refuses (UltraWinDock, UltraWinTabControl, Misc) and for
// Infragistics.Win.Utilities.GetParent: only what the navigation bar designer in src/ uses.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinOfficeNavBar
{
	public enum NavBarStyle { Office2007, Office2010 }

	[Designer("Infragistics.Win.Design.OfficeNavBar.UltraOfficeNavBarDesigner, Infragistics.Win.Design")]
	public class UltraOfficeNavBar : Control
	{
		public UltraOfficeNavBar() { this.Items = new NavBarItemsCollection(this); }

		public NavBarStyle Style { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(CollectionEditor), typeof(UITypeEditor))]
		public NavBarItemsCollection Items { get; }
	}

	public class NavBarItemsCollection : Collection<NavBarItem>
	{
		private readonly UltraOfficeNavBar navBar;

		public NavBarItemsCollection(UltraOfficeNavBar navBar) { this.navBar = navBar; }

		protected override void InsertItem(int index, NavBarItem item)
		{
			item.Control = this.navBar;
			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			this[index].Control = null;
			base.RemoveItem(index);
		}
	}

	public class NavBarItem
	{
		[Browsable(false)]
		public Control Control { get; internal set; }

		[TypeConverter("Infragistics.Win.Design.OfficeNavBar.ControlPropertyTypeConverter, Infragistics.Win.Design")]
		public Control AssociatedControl { get; set; }
	}
}

namespace Infragistics.Win
{
	public static partial class Utilities
	{
		public static Control GetParent(Control control) => control.Parent;
	}
}

namespace Infragistics.Win.UltraWinDock
{
	public interface IDockingArea { }
}

namespace Infragistics.Win.Misc
{
	public class UltraTile : Panel { }
	public class TileContainerPanel : Panel { }
	public class UltraPanelClientArea : Panel { }
}
