// Stand-in for the plain controls of the maker's runtime library that the carousel designer dialog uses:
// Infragistics.Win.Misc (UltraButton, UltraLabel, UltraGroupBox, UltraPanel), UltraWinEditors' UltraCheckEditor
// and UltraColorPicker, UltraWinTabControl (UltraTabControl over a WinForms TabControl), UltraWinDock's
// dock manager and window types, Infragistics.Win.IGPanelEx and UltraMessageBox.UltraMessageBoxManager.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public class IGPanelEx : Panel
	{
		public int DockPriorityLevel { get; set; }
	}
}

namespace Infragistics.Win.UltraMessageBox
{
	public static class UltraMessageBoxManager
	{
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
			=> MessageBox.Show(owner, text, caption, buttons, icon);
	}
}

namespace Infragistics.Win.Misc
{
	public class UltraButton : Button { }
	public class UltraLabel : Label { }
	public class UltraGroupBox : GroupBox { }
	public class UltraPanel : Panel { }
}

namespace Infragistics.Win.UltraWinEditors
{
	// The check box is its own appearance: an image set on it shows before the text.
	public class UltraCheckEditor : CheckBox
	{
		public UltraCheckEditor()
		{
			this.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.TextAlign = this.ImageAlign = ContentAlignment.MiddleLeft;
		}

		public new UltraCheckEditor Appearance => this;
	}

	// A button in the colour it holds; clicking it picks another colour.
	public class UltraColorPicker : Button
	{
		private Color color;

		public Color Color
		{
			get => this.color;
			set
			{
				if (value == this.color)
					return;
				this.color = value;
				this.BackColor = value;
				this.Text = ColorTranslator.ToHtml(value);
				this.ColorChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public event EventHandler ColorChanged;
		public IUIElementDrawFilter DrawFilter { get; set; }
		public IUIElementCreationFilter CreationFilter { get; set; }

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			using (ColorDialog dialog = new ColorDialog { Color = this.color })
				if (dialog.ShowDialog(this) == DialogResult.OK)
					this.Color = dialog.Color;
		}
	}
}

namespace Infragistics.Win.UltraWinTabControl
{
	public class UltraTabPageControl : Panel { }
	public class UltraTabSharedControlsPage : UltraTabPageControl { }

	// A tab: a page of the WinForms tab control that holds the tab's page control.
	public class UltraTab
	{
		internal readonly TabPage Page = new TabPage();

		public UltraTab(string key) { this.Key = key; }
		public string Key { get; }
		public string Text { get => this.Page.Text; set => this.Page.Text = value; }

		public UltraTabPageControl TabPage
		{
			set
			{
				value.Dock = DockStyle.Fill;
				this.Page.Controls.Add(value);
			}
		}
	}

	public class UltraTabsCollection : KeyedCollection<string, UltraTab>
	{
		private readonly TabControl owner;

		internal UltraTabsCollection(TabControl owner) { this.owner = owner; }

		protected override string GetKeyForItem(UltraTab tab) => tab.Key;

		protected override void InsertItem(int index, UltraTab tab)
		{
			base.InsertItem(index, tab);
			this.owner.TabPages.Insert(index, tab.Page);
		}
	}

	public class UltraTabControl : TabControl
	{
		public UltraTabControl() { this.Tabs = new UltraTabsCollection(this); }
		public UltraTabsCollection Tabs { get; }
		public IUIElementDrawFilter DrawFilter { get; set; }
	}
}

namespace Infragistics.Win.UltraWinDock
{
	public class UltraDockManager : Component
	{
		public UltraDockManager(IContainer container) { container.Add(this); }
		public IUIElementCreationFilter CreationFilter { get; set; }
	}

	public class DockableWindow : Control { }
	public class WindowDockingArea : Control { }
	public class AutoHideControl : Control { }
	public class UnpinnedTabArea : Control { }
}

namespace Infragistics.Win.UltraWinTree
{
	// CarouselDesignerForm names this namespace in a using directive and uses nothing of it.
	internal static class NamespaceHolder
	{
	}
}
