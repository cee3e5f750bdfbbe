// Stand-in for the toolbars manager of the maker's runtime library (Infragistics.Win.UltraWinToolbars):
// UltraToolbarsManager with its tools, ribbon tab and groups, popup gallery tools and their items, and the
// dock area. The top dock area shows the ribbon as a plain WinForms strip: each group's caption, a button
// per button tool and a drop-down of item image and title per gallery. The manager raises ToolClick, and
// GalleryToolActiveItemChange (the item under the pointer, null when none) and GalleryToolItemClick.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Builds a plain, wrapping ToolStrip from the first ribbon tab's groups, and wires button
	/// clicks, gallery item hover and click, and drop-down close to the manager's three events; the
	/// rest of the types only hold settings. The dock area's ToolbarsManager must be set before its
	/// control is created, since Fill runs only from OnCreateControl.
	/// </summary>
	public enum TextPlacement { Default, BelowImage }
	public enum ItemStyle { Default }

	public class SharedProps
	{
		public string Caption { get; set; }
		public object Tag { get; set; }
	}

	public abstract class ToolBase
	{
		protected ToolBase(string key) { this.Key = key; }
		public string Key { get; }
		public SharedProps SharedProps { get; } = new SharedProps();
	}

	public class ButtonTool : ToolBase
	{
		public ButtonTool(string key) : base(key) { }
	}

	public class GalleryToolItemAppearance
	{
		public Image Image { get; set; }
		public HAlign TextHAlign { get; set; }
	}

	public class GalleryToolItemSettings
	{
		public TextPlacement TextPlacement { get; set; }
		public GalleryToolItemAppearance Appearance { get; } = new GalleryToolItemAppearance();
	}

	public class GalleryToolItem
	{
		public GalleryToolItem(string key) { this.Key = key; }
		public string Key { get; }
		public string Title { get; set; }
		public object Tag { get; set; }
		public GalleryToolItemSettings Settings { get; } = new GalleryToolItemSettings();
	}

	public class GalleryToolItemCollection : Collection<GalleryToolItem>
	{
		public GalleryToolItem Add(string key)
		{
			GalleryToolItem item = new GalleryToolItem(key);
			this.Add(item);
			return item;
		}
	}

	public class PopupGalleryTool : ToolBase
	{
		public PopupGalleryTool(string key) : base(key) { }
		public GalleryToolItemCollection Items { get; } = new GalleryToolItemCollection();
		public GalleryToolItem SelectedItem { get; set; }
		public GalleryToolItemSettings ItemSettings { get; } = new GalleryToolItemSettings();
		public int MinPreviewColumns { get; set; }
		public int MinDropDownColumns { get; set; }
		public ItemStyle ItemStyle { get; set; }
	}

	public class ToolsCollection : KeyedCollection<string, ToolBase>
	{
		protected override string GetKeyForItem(ToolBase tool) => tool.Key;

		public void AddRange(ToolBase[] tools)
		{
			foreach (ToolBase tool in tools)
				this.Add(tool);
		}
	}

	public class RibbonGroup
	{
		public RibbonGroup(string key) { this.Key = key; }
		public string Key { get; }
		public string Caption { get; set; }
		public ToolsCollection Tools { get; } = new ToolsCollection();
	}

	public class RibbonGroupCollection : KeyedCollection<string, RibbonGroup>
	{
		protected override string GetKeyForItem(RibbonGroup group) => group.Key;
	}

	public class RibbonTab
	{
		public RibbonTab(string key) { this.Key = key; }
		public string Key { get; }
		public RibbonGroupCollection Groups { get; } = new RibbonGroupCollection();
	}

	public class Ribbon
	{
		public Collection<RibbonTab> Tabs { get; } = new Collection<RibbonTab>();
	}

	public class ToolClickEventArgs : EventArgs
	{
		public ToolClickEventArgs(ToolBase tool) { this.Tool = tool; }
		public ToolBase Tool { get; }
	}

	public class GalleryToolItemEventArgs : EventArgs
	{
		public GalleryToolItemEventArgs(PopupGalleryTool galleryTool, GalleryToolItem item)
		{
			this.GalleryTool = galleryTool;
			this.Item = item;
		}

		public PopupGalleryTool GalleryTool { get; }
		public GalleryToolItem Item { get; }
	}

	public class UltraToolbarsManager : Component
	{
		public UltraToolbarsManager(IContainer container) { container.Add(this); }

		public ToolsCollection Tools { get; } = new ToolsCollection();
		public Ribbon Ribbon { get; } = new Ribbon();
		/// <summary>
		/// This stub only stores the draw filter and never uses it while painting, unlike
		/// Infragistics, where it lets custom code take part in drawing UI elements.
		/// </summary>
		public IUIElementDrawFilter DrawFilter { get; set; }

		public event EventHandler<ToolClickEventArgs> ToolClick;
		public event EventHandler<GalleryToolItemEventArgs> GalleryToolActiveItemChange;
		public event EventHandler<GalleryToolItemEventArgs> GalleryToolItemClick;

		// Puts the first ribbon tab's groups on the strip.
		internal void Fill(ToolStrip strip)
		{
			// Only the first tab appears here, with no tab headers, unlike the real ribbon, which
			// lets the user switch among all its tabs.
			foreach (RibbonGroup group in this.Ribbon.Tabs.Take(1).SelectMany(tab => tab.Groups))
			{
				if (strip.Items.Count > 0)
					strip.Items.Add(new ToolStripSeparator());
				strip.Items.Add(new ToolStripLabel(group.Caption) { ForeColor = SystemColors.GrayText });
				foreach (ToolBase tool in group.Tools)
				{
					ToolStripItem item = tool is PopupGalleryTool gallery ? this.CreateGallery(gallery) : new ToolStripButton(tool.SharedProps.Caption);
					if (item is ToolStripButton)
						item.Click += (sender, e) => this.ToolClick?.Invoke(this, new ToolClickEventArgs(tool));
					item.Name = tool.Key;
					strip.Items.Add(item);
				}
			}
		}

		// A drop-down that lists the gallery's items each time it opens.
		private ToolStripDropDownButton CreateGallery(PopupGalleryTool gallery)
		{
			ToolStripDropDownButton button = new ToolStripDropDownButton(gallery.SharedProps.Caption);
			button.DropDownOpening += (sender, e) =>
			{
				button.DropDownItems.Clear();
				foreach (GalleryToolItem galleryItem in gallery.Items)
				{
					ToolStripMenuItem item = new ToolStripMenuItem(galleryItem.Title, galleryItem.Settings.Appearance.Image)
					{
						Name = galleryItem.Key,
						Checked = galleryItem == gallery.SelectedItem,
						ImageScaling = ToolStripItemImageScaling.None,
						TextImageRelation = gallery.ItemSettings.TextPlacement == TextPlacement.BelowImage ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText,
					};
					item.MouseEnter += (s, a) => this.GalleryToolActiveItemChange?.Invoke(this, new GalleryToolItemEventArgs(gallery, galleryItem));
					item.MouseLeave += (s, a) => this.GalleryToolActiveItemChange?.Invoke(this, new GalleryToolItemEventArgs(gallery, null));
					item.Click += (s, a) => this.GalleryToolItemClick?.Invoke(this, new GalleryToolItemEventArgs(gallery, galleryItem));
					button.DropDownItems.Add(item);
				}
			};
			button.DropDownClosed += (sender, e) => this.GalleryToolActiveItemChange?.Invoke(this, new GalleryToolItemEventArgs(gallery, null));
			return button;
		}
	}

	// The strip (wrapping into rows) its manager fills with the ribbon when the area is first shown.
	public class UltraToolbarsDockArea : ToolStrip
	{
		public UltraToolbarsDockArea() { this.LayoutStyle = ToolStripLayoutStyle.Flow; }

		public UltraToolbarsManager ToolbarsManager { get; set; }

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			this.ToolbarsManager?.Fill(this);
		}
	}
}
