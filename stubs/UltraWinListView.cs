// Stand-in for the list view of the maker's runtime library (Infragistics.Win.UltraWinListView): an icon view
// of items (image above text) under their group headers, laid out as elements (UltraListViewItemUIElement
// holding an UltraListViewIconicImageAreaUIElement) on which the creation and draw filters run; a double
// click on an item raises ItemDoubleClick.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
	public enum SelectionType { Default, Single }

	public delegate void ItemDoubleClickEventHandler(object sender, ItemDoubleClickEventArgs e);

	public class ItemDoubleClickEventArgs : System.EventArgs
	{
		public ItemDoubleClickEventArgs(UltraListViewItem item) { this.Item = item; }
		public UltraListViewItem Item { get; }
	}

	public class UltraListView : FilteredUltraControlBase, ISupportInitialize
	{
		private UltraListViewUIElement controlElement;

		public UltraListView()
		{
			this.Items = new UltraListViewItemsCollection(this);
			this.Groups = new UltraListViewGroupsCollection();
			this.ViewSettingsIcons = new UltraListViewIconsSettings(this);
			this.BackColor = SystemColors.Window;
		}

		protected override ControlUIElementBase ControlUIElement => this.controlElement ?? (this.controlElement = new UltraListViewUIElement(this));

		public UltraListViewItemsCollection Items { get; }
		public UltraListViewGroupsCollection Groups { get; }
		public UltraListViewItemSettings ItemSettings { get; } = new UltraListViewItemSettings();
		public UltraListViewIconsSettings ViewSettingsIcons { get; }

		public event ItemDoubleClickEventHandler ItemDoubleClick;

		internal void Dirty()
		{
			this.UIElement.DirtyChildElements();
			this.Invalidate();
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (this.UIElement.ElementFromPoint(e.Location)?.GetContext(typeof(UltraListViewItem)) is UltraListViewItem item)
				this.ItemDoubleClick?.Invoke(this, new ItemDoubleClickEventArgs(item));
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}

	public class UltraListViewItemSettings
	{
		public SelectionType SelectionType { get; set; }
		public DefaultableBoolean AllowEdit { get; set; }
	}

	public class UltraListViewIconsSettings
	{
		private readonly UltraListView owner;
		private Size imageSize = new Size(32, 32), itemSize = new Size(80, 64), spacing = new Size(8, 8);

		internal UltraListViewIconsSettings(UltraListView owner) { this.owner = owner; }

		public Size ImageSize { get => this.imageSize; set { this.imageSize = value; this.owner.Dirty(); } }
		public Size ItemSize { get => this.itemSize; set { this.itemSize = value; this.owner.Dirty(); } }
		public Size Spacing { get => this.spacing; set { this.spacing = value; this.owner.Dirty(); } }
	}

	public class UltraListViewItem
	{
		private UltraListViewGroup group;

		internal UltraListView Owner { get; set; }
		public string Key { get; set; }
		public object Value { get; set; }
		public object Tag { get; set; }
		public Appearance Appearance { get; } = new Appearance();
		public int Index => this.Owner?.Items.IndexOf(this) ?? -1;
		public string Text => this.Value?.ToString() ?? this.Key;

		public UltraListViewGroup Group
		{
			get => this.group;
			set
			{
				this.group = value;
				this.Owner?.Dirty();
			}
		}
	}

	public class UltraListViewItemsCollection : Collection<UltraListViewItem>
	{
		private readonly UltraListView owner;

		internal UltraListViewItemsCollection(UltraListView owner) { this.owner = owner; }

		protected override void InsertItem(int index, UltraListViewItem item)
		{
			base.InsertItem(index, item);
			item.Owner = this.owner;
			this.owner.Dirty();
		}

		protected override void RemoveItem(int index)
		{
			this[index].Owner = null;
			base.RemoveItem(index);
			this.owner.Dirty();
		}
	}

	public class UltraListViewGroup
	{
		public string Key { get; set; }
		public string Text { get; set; }
	}

	public class UltraListViewGroupsCollection : Collection<UltraListViewGroup>
	{
		public UltraListViewGroup this[string key] => this.FirstOrDefault(group => group.Key == key);

		public void AddRange(UltraListViewGroup[] groups)
		{
			foreach (UltraListViewGroup group in groups)
				this.Add(group);
		}
	}

	// Items without a group come first; each group with items follows under its header. Items flow in rows.
	public class UltraListViewUIElement : ControlUIElementBase
	{
		private const int HeaderHeight = 20;

		public UltraListViewUIElement(UltraListView control) : base(control, control) { }

		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
			=> appearance.BackColor = this.Control.BackColor;

		protected override void PositionChildElements()
		{
			this.childElementsCollection = new UIElementsCollection();
			UltraListView listView = (UltraListView)this.Control;
			Size itemSize = listView.ViewSettingsIcons.ItemSize, spacing = listView.ViewSettingsIcons.Spacing;
			int y = spacing.Height;
			foreach (UltraListViewGroup group in new UltraListViewGroup[] { null }.Concat(listView.Groups))
			{
				UltraListViewItem[] items = listView.Items.Where(item => item.Group == group || (group == null && !listView.Groups.Contains(item.Group))).ToArray();
				if (items.Length == 0)
					continue;
				if (group != null)
				{
					this.ChildElements.Add(new GroupHeaderUIElement(this, group) { Rect = new Rectangle(this.Rect.X, this.Rect.Y + y, this.Rect.Width, HeaderHeight) });
					y += HeaderHeight + spacing.Height;
				}
				int x = spacing.Width;
				foreach (UltraListViewItem item in items)
				{
					if (x > spacing.Width && x + itemSize.Width > this.Rect.Width)
					{
						x = spacing.Width;
						y += itemSize.Height + spacing.Height;
					}
					this.ChildElements.Add(new UltraListViewItemUIElement(this, item) { Rect = new Rectangle(this.Rect.X + x, this.Rect.Y + y, itemSize.Width, itemSize.Height) });
					x += itemSize.Width + spacing.Width;
				}
				y += itemSize.Height + spacing.Height;
			}
		}

		private class GroupHeaderUIElement : UIElement
		{
			public GroupHeaderUIElement(UIElement parent, UltraListViewGroup group) : base(parent) { this.PrimaryContext = group; }

			protected override void DrawForeground(ref UIElementDrawParams drawParams)
			{
				Rectangle rect = this.Rect;
				TextRenderer.DrawText(drawParams.Graphics, ((UltraListViewGroup)this.PrimaryContext).Text, this.Control.Font, new Point(rect.X + 4, rect.Y + 2), SystemColors.HotTrack);
				drawParams.Graphics.DrawLine(SystemPens.ControlDark, rect.X + 4, rect.Bottom - 1, rect.Right - 4, rect.Bottom - 1);
			}
		}
	}

	// An item: its image area at the top centre, its text below.
	public class UltraListViewItemUIElement : UIElement
	{
		public UltraListViewItemUIElement(UIElement parent, UltraListViewItem item) : base(parent) { this.PrimaryContext = item; }

		public UltraListViewItem Item => (UltraListViewItem)this.PrimaryContext;

		protected override void PositionChildElements()
		{
			this.childElementsCollection = new UIElementsCollection();
			Size imageSize = ((UltraListView)this.Control).ViewSettingsIcons.ImageSize;
			Rectangle rect = new Rectangle(this.Rect.X + (this.Rect.Width - imageSize.Width) / 2, this.Rect.Y, imageSize.Width, imageSize.Height);
			this.ChildElements.Add(new UltraListViewIconicImageAreaUIElement(this) { Rect = rect });
		}

		protected override void DrawForeground(ref UIElementDrawParams drawParams)
		{
			Size imageSize = ((UltraListView)this.Control).ViewSettingsIcons.ImageSize;
			Rectangle textRect = new Rectangle(this.Rect.X, this.Rect.Y + imageSize.Height, this.Rect.Width, this.Rect.Height - imageSize.Height);
			TextRenderer.DrawText(drawParams.Graphics, this.Item.Text, this.Control.Font, textRect, this.Control.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
		}
	}

	// Holds an element that draws the item's image shrunk to fit.
	public class UltraListViewIconicImageAreaUIElement : UIElement
	{
		public UltraListViewIconicImageAreaUIElement(UIElement parent) : base(parent) { }

		protected override void PositionChildElements()
		{
			this.childElementsCollection = new UIElementsCollection();
			this.ChildElements.Add(new ImageUIElement(this) { Rect = this.RectInsideBorders });
		}

		private class ImageUIElement : UIElement
		{
			public ImageUIElement(UIElement parent) : base(parent) { }

			protected override void DrawImage(ref UIElementDrawParams drawParams)
			{
				Image image = (this.GetContext(typeof(UltraListViewItem)) as UltraListViewItem)?.Appearance.Image;
				if (image == null)
					return;
				float factor = System.Math.Min(1f, System.Math.Min((float)this.Rect.Width / image.Width, (float)this.Rect.Height / image.Height));
				Rectangle rect = new Rectangle(0, 0, (int)(image.Width * factor), (int)(image.Height * factor));
				DrawUtility.AdjustHAlign(HAlign.Center, ref rect, this.Rect);
				DrawUtility.AdjustVAlign(VAlign.Middle, ref rect, this.Rect);
				drawParams.Graphics.DrawImage(image, rect);
			}
		}
	}
}
