// Stand-in for the live tile view of the maker's runtime library (Infragistics.Win.UltraWinLiveTileView and
// below) and for Infragistics.Win.ButtonUIElementBase and DefaultableBoolean, written from the callers in
// src/. Tiles are laid out in rows per group at the sizes of the current metrics and drawn with their
// text and image; a click selects a tile, a drag moves it before another; changes of groups, tiles,
// frames and contents reach the control's PropertyChanged as a PropChangeInfo chain.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinLiveTileView.Internal;
using Infragistics.Win.UltraWinLiveTileView.UIElements;

namespace Infragistics.Win
{
	public enum DefaultableBoolean { Default, True, False }

	// The part of an element-hosting control that the live tile view and the list view share: filters,
	// and the control element kept at the client size.
	public abstract class FilteredUltraControlBase : UltraControlBase, IUltraControl
	{
		[Browsable(false)]
		public IUIElementCreationFilter CreationFilter { get; set; }

		[Browsable(false)]
		public IUIElementDrawFilter DrawFilter { get; set; }

		protected override void OnSizeChanged(EventArgs e)
		{
			this.UIElement.Rect = this.ClientRectangle;
			base.OnSizeChanged(e);
		}

		AppStyling.ComponentRole IUltraControl.ComponentRole => null;
		IUIElementCursorFilter IUltraControl.CursorFilter => null;
		Cursor IUltraControl.DefaultCursor => Cursors.Default;
		void IUltraControl.FireMouseEnterElement(UIElementEventArgs e) { }
		void IUltraControl.FireMouseLeaveElement(UIElementEventArgs e) { }
		bool IUltraControl.IsFlatMode => false;
		ISelectionManager IUltraControl.SelectionManager => null;
		bool IUltraControl.SupportThemes => false;
	}
	public enum UIElementButtonStyle { Default, Borderless }

	public abstract class ButtonUIElementBase : UIElement
	{
		protected ButtonUIElementBase(UIElement parent) : base(parent) { }

		public bool IsHotTracked { get; private set; }
		public virtual UIElementButtonStyle ButtonStyle => UIElementButtonStyle.Default;
		protected virtual bool IsButtonStyleMouseActive => false;

		protected internal override void OnMouseEnter() => this.SetHotTracked(this.IsButtonStyleMouseActive);
		protected internal override void OnMouseLeave() => this.SetHotTracked(false);

		private void SetHotTracked(bool value)
		{
			this.IsHotTracked = value;
			this.Control?.Invalidate(this.Rect);
		}
	}
}

namespace Infragistics.Win.UltraWinLiveTileView
{
	public enum TileSize { Default, Small, Medium, Wide, Large }
	public enum ResolutionScale { Scale80Percent, Scale100Percent, Scale140Percent, Scale180Percent }
	public enum ImageScaling { Default, UseScaleFactor, SnapToPixels }

	public enum TileImageSize
	{
		AnyImageSize, B500x984vs2x2picsAnd2x2backgr, MediumImageSize, MediumImageSize16x8Of24x24, MediumImageSizeCustom,
		MediumWideImageSize24x14_31x31, SliderOnlySmallImageSize16X16, SliderOnlySmallImageSize24x24,
		SliderOnlySmallImageWithBackgroundSize16X16, SmallImageSize24X24, SmallImageWithBackgroundSize24X24,
	}

	// A sub-object that passes the changes of the sub-objects it holds on to its listeners.
	public abstract class TileViewSubObject : SubObjectBase
	{
		internal void Attach(SubObjectBase child, bool attach)
		{
			if (attach)
				child.SubObjectPropChanged += this.OnChildChanged;
			else
				child.SubObjectPropChanged -= this.OnChildChanged;
		}

		private void OnChildChanged(PropChangeInfo info) => this.NotifyPropChange(info.PropId, info);

		internal void Changed(object propId) => this.NotifyPropChange(propId);
	}

	public class SubObjectsCollection<T> : Collection<T> where T : SubObjectBase
	{
		private readonly TileViewSubObject owner;
		private readonly string propId;
		private readonly Action<T, bool> setOwner;

		internal SubObjectsCollection(TileViewSubObject owner, string propId, Action<T, bool> setOwner)
		{
			this.owner = owner;
			this.propId = propId;
			this.setOwner = setOwner;
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			this.Hook(item, true);
			this.owner.Changed(this.propId);
		}

		protected override void RemoveItem(int index)
		{
			T item = this[index];
			base.RemoveItem(index);
			this.Hook(item, false);
			this.owner.Changed(this.propId);
		}

		protected override void ClearItems()
		{
			T[] items = this.ToArray();
			base.ClearItems();
			foreach (T item in items)
				this.Hook(item, false);
			this.owner.Changed(this.propId);
		}

		private void Hook(T item, bool attach)
		{
			if (this.setOwner == null)
				(item as LiveTileContentElementBase).Collection = attach ? this : null;
			else
				this.setOwner(item, attach);
			this.owner.Attach(item, attach);
		}
	}

	[Designer("Infragistics.Win.Design.LiveTileView.UltraLiveTileViewDesigner, Infragistics.Win.Design")]
	public class UltraLiveTileView : FilteredUltraControlBase
	{
		private TileAreaUIElement controlElement;
		private ResolutionScale resolutionScale = ResolutionScale.Scale100Percent;
		private Color imageTransparentColor = Color.Empty;

		public UltraLiveTileView()
		{
			this.Groups = new TileGroupsCollection(this);
			this.Metrics = new TileViewMetrics(this);
			this.DragManager = new DragManager(this);
			this.BackColor = Color.FromArgb(29, 29, 29);
		}

		protected override ControlUIElementBase ControlUIElement => this.controlElement ?? (this.controlElement = new TileAreaUIElement(this));

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TileGroupsCollection Groups { get; }

		public TileViewMetrics Metrics { get; }

		[Browsable(false)]
		public DragManager DragManager { get; }

		[Browsable(false)]
		public AppearanceManager AppearanceManager { get; } = new AppearanceManager();

		public ResolutionScale ResolutionScale
		{
			get => this.resolutionScale;
			set
			{
				this.resolutionScale = value;
				this.NotifyPropChange("ResolutionScale");
			}
		}

		public Color ImageTransparentColor
		{
			get => this.imageTransparentColor;
			set
			{
				this.imageTransparentColor = value;
				this.NotifyPropChange("ImageTransparentColor");
			}
		}

		internal void OnGroupChanged(PropChangeInfo info) => this.NotifyPropChange("Groups", info);

		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			this.UIElement.DirtyChildElements();
			this.Invalidate();
			base.OnPropertyChanged(e);
		}

		// Writes the scale, transparent colour and groups with their tiles; loading replaces them.
		public void SaveAsBinary(Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write((int)this.resolutionScale);
			writer.Write(this.imageTransparentColor.IsEmpty ? 0 : this.imageTransparentColor.ToArgb());
			writer.Write(this.Groups.Count);
			foreach (TileGroup group in this.Groups)
			{
				writer.Write(group.Text ?? string.Empty);
				writer.Write(group.Tiles.Count);
				foreach (TileBase tile in group.Tiles)
					tile.Save(writer);
			}
			writer.Flush();
		}

		public void LoadFromBinary(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			this.ResolutionScale = (ResolutionScale)reader.ReadInt32();
			int color = reader.ReadInt32();
			this.ImageTransparentColor = color == 0 ? Color.Empty : Color.FromArgb(color);
			this.Groups.Clear();
			for (int groups = reader.ReadInt32(); groups > 0; groups--)
			{
				TileGroup group = this.Groups.Add();
				group.Text = reader.ReadString();
				group.Text = group.Text.Length == 0 ? null : group.Text;
				for (int tiles = reader.ReadInt32(); tiles > 0; tiles--)
					group.Tiles.Add(TileBase.Load(reader));
			}
		}

		// Selects the tile alone.
		internal void SelectTile(TileBase selected)
		{
			foreach (TileGroup group in this.Groups)
				foreach (TileBase tile in group.Tiles)
					tile.State = tile == selected ? TileState.IsSelected : TileState.None;
		}
	}

	// The groups hand their changes to the control.
	public class TileGroupsCollection : Collection<TileGroup>
	{
		private readonly UltraLiveTileView control;

		internal TileGroupsCollection(UltraLiveTileView control) { this.control = control; }

		public TileGroup Add()
		{
			TileGroup group = new TileGroup();
			this.Add(group);
			return group;
		}

		protected override void InsertItem(int index, TileGroup item)
		{
			base.InsertItem(index, item);
			item.Control = this.control;
			item.SubObjectPropChanged += this.control.OnGroupChanged;
			this.control.OnGroupChanged(null);
		}

		protected override void RemoveItem(int index)
		{
			this[index].SubObjectPropChanged -= this.control.OnGroupChanged;
			this[index].Control = null;
			base.RemoveItem(index);
			this.control.OnGroupChanged(null);
		}

		protected override void ClearItems()
		{
			while (this.Count > 0)
				this.RemoveItem(this.Count - 1);
		}
	}

	public class TileGroup : TileViewSubObject
	{
		public TileGroup() { this.Tiles = new SubObjectsCollection<TileBase>(this, "Tiles", (tile, add) => tile.Group = add ? this : null); }

		[Browsable(false)]
		public UltraLiveTileView Control { get; internal set; }

		public string Text { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SubObjectsCollection<TileBase> Tiles { get; }

		public override string ToString() => this.Text ?? "TileGroup";
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TileViewMetrics
	{
		private readonly UltraLiveTileView control;
		private readonly ResolutionIndependentMetrics[] metrics = new ResolutionIndependentMetrics[4];

		internal TileViewMetrics(UltraLiveTileView control) { this.control = control; }

		public ResolutionIndependentMetrics this[ResolutionScale scale]
			=> this.metrics[(int)scale] ?? (this.metrics[(int)scale] = new ResolutionIndependentMetrics(TileViewUtilities.GetScaleFactor(scale)));

		public ResolutionIndependentMetrics Current => this[this.control.ResolutionScale];

		public override string ToString() => string.Empty;
	}

	// Tile sizes and spacing at one resolution scale; 100% gives 70, 150, 310 x 150 and 310 pixels.
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ResolutionIndependentMetrics
	{
		internal ResolutionIndependentMetrics(float factor)
		{
			int Scaled(int value) => (int)Math.Round(value * factor);
			this.TileSizeSmall = new Size(Scaled(70), Scaled(70));
			this.TileSizeMedium = new Size(Scaled(150), Scaled(150));
			this.TileSizeWide = new Size(Scaled(310), Scaled(150));
			this.TileSizeLarge = new Size(Scaled(310), Scaled(310));
			this.TileSpacing = Scaled(10);
		}

		public Size TileSizeSmall { get; set; }
		public Size TileSizeMedium { get; set; }
		public Size TileSizeWide { get; set; }
		public Size TileSizeLarge { get; set; }
		public int TileSpacing { get; set; }

		internal Size GetTileSize(TileSize size)
			=> size == TileSize.Small ? this.TileSizeSmall : size == TileSize.Wide ? this.TileSizeWide : size == TileSize.Large ? this.TileSizeLarge : this.TileSizeMedium;

		public override string ToString() => string.Empty;
	}

	public static class TileViewUtilities
	{
		public static float GetLuminance(Color color) => (0.299f * color.R + 0.587f * color.G + 0.114f * color.B) / 255f;

		internal static float GetScaleFactor(ResolutionScale scale)
			=> scale == ResolutionScale.Scale80Percent ? 0.8f : scale == ResolutionScale.Scale140Percent ? 1.4f : scale == ResolutionScale.Scale180Percent ? 1.8f : 1f;
	}

	public enum UIStates { Default }

	public enum State { Default }

	// The appearance of the one state; it is serialized when it sets anything.
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class AppearanceSetBase
	{
		private readonly AppearanceBase appearance = new Appearance();

		public AppearanceBase this[State state] => this.appearance;

		public bool ShouldSerialize(State state) => !this.appearance.BackColor.IsEmpty || !this.appearance.ForeColor.IsEmpty || this.appearance.Image != null;

		public override string ToString() => string.Empty;
	}

	public class AppearanceManager
	{
		public static class Colors
		{
			public static Color TileBackColor { get; } = Color.FromArgb(0, 114, 198);
			public static Color TileForeColor { get; } = Color.White;
			public static Color TileBorderColorSelected { get; } = Color.FromArgb(255, 200, 0);
			public static Color TileBorderColorHotTracking { get; } = Color.FromArgb(120, 120, 120);
		}

		// Merges the content's appearance, then fills the requested colours that are still unset with the tile defaults.
		public void ResolveTileAppearance(ref AppearanceData appearance, ref AppearancePropFlags flags, TileBase tile, LiveTileContentBase content, UIStates state)
		{
			if (content != null && content.Appearance.ShouldSerialize(State.Default))
				content.Appearance[State.Default].MergeData(ref appearance, ref flags);
			if ((flags & AppearancePropFlags.BackColor) != 0 && appearance.BackColor.IsEmpty)
				appearance.BackColor = Colors.TileBackColor;
			if ((flags & AppearancePropFlags.ForeColor) != 0 && appearance.ForeColor.IsEmpty)
				appearance.ForeColor = Colors.TileForeColor;
			flags &= ~(AppearancePropFlags.BackColor | AppearancePropFlags.ForeColor);
		}
	}

	#region Tiles

	public abstract class TileBase : TileViewSubObject, IStateProvider
	{
		private TileSize currentSize;
		private TileState state;

		[Browsable(false)]
		public TileGroup Group { get; internal set; }

		[Browsable(false)]
		public UltraLiveTileView Control => this.Group?.Control;

		public TileSize CurrentSize
		{
			get => this.currentSize;
			set
			{
				this.currentSize = value;
				this.Changed("CurrentSize");
			}
		}

		[Browsable(false)]
		public TileSize CurrentSizeResolved => this.currentSize == TileSize.Default ? TileSize.Medium : this.currentSize;

		[Browsable(false)]
		public TileState State
		{
			get => this.state;
			internal set
			{
				if (value == this.state)
					return;
				this.state = value;
				this.Changed("State");
			}
		}

		public TileImage SmallImage { get; } = new TileImage();

		void IStateProvider.ResolveAppearance(TileState state, ref AppearanceData appearance, ref AppearancePropFlags flags)
			=> (this.Control?.AppearanceManager ?? new AppearanceManager()).ResolveTileAppearance(ref appearance, ref flags, this, (this as LiveTile)?.CurrentContent, UIStates.Default);

		public TileBase Clone()
		{
			MemoryStream stream = new MemoryStream();
			this.Save(new BinaryWriter(stream));
			stream.Position = 0;
			return Load(new BinaryReader(stream));
		}

		internal void Save(BinaryWriter writer)
		{
			writer.Write(this.GetType().AssemblyQualifiedName);
			writer.Write((int)this.currentSize);
			WriteImage(writer, this.SmallImage.AllResolutions.Image);
			this.SaveCore(writer);
		}

		internal static TileBase Load(BinaryReader reader)
		{
			TileBase tile = (TileBase)Activator.CreateInstance(Type.GetType(reader.ReadString()));
			tile.currentSize = (TileSize)reader.ReadInt32();
			tile.SmallImage.AllResolutions.Image = ReadImage(reader);
			tile.LoadCore(reader);
			return tile;
		}

		internal virtual void SaveCore(BinaryWriter writer) { }
		internal virtual void LoadCore(BinaryReader reader) { }

		internal static void WriteImage(BinaryWriter writer, Image image)
		{
			MemoryStream stream = new MemoryStream();
			image?.Save(stream, ImageFormat.Png);
			writer.Write((int)stream.Length);
			writer.Write(stream.ToArray());
		}

		internal static Image ReadImage(BinaryReader reader)
		{
			byte[] bytes = reader.ReadBytes(reader.ReadInt32());
			return bytes.Length == 0 ? null : new Bitmap(new MemoryStream(bytes));
		}

		// The image and text the tile shows at its current size, when it shows no content.
		internal virtual TileImage GetImage() => this.SmallImage;
		internal virtual string GetText() => null;

		public override string ToString() => this.GetType().Name + " (" + this.CurrentSizeResolved + ")";
	}

	public class StaticTile : TileBase
	{
		public StaticTileDefaultView DefaultView { get; } = new StaticTileDefaultView();

		internal override TileImage GetImage() => this.CurrentSizeResolved == TileSize.Small && this.SmallImage.AllResolutions.Image != null ? this.SmallImage : this.DefaultView.Image;
		internal override string GetText() => this.CurrentSizeResolved == TileSize.Small ? null : this.DefaultView.Text;

		internal override void SaveCore(BinaryWriter writer)
		{
			writer.Write(this.DefaultView.Text ?? string.Empty);
			WriteImage(writer, this.DefaultView.Image.AllResolutions.Image);
			writer.Write((int)this.DefaultView.Image.Scaling);
		}

		internal override void LoadCore(BinaryReader reader)
		{
			this.DefaultView.Text = reader.ReadString();
			this.DefaultView.Image.AllResolutions.Image = ReadImage(reader);
			this.DefaultView.Image.Scaling = (ImageScaling)reader.ReadInt32();
		}
		public override string ToString() => base.ToString() + (string.IsNullOrEmpty(this.DefaultView.Text) ? "" : ": " + this.DefaultView.Text);
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class StaticTileDefaultView
	{
		public string Text { get; set; }
		public TileImage Image { get; } = new TileImage();
		public override string ToString() => this.Text ?? string.Empty;
	}

	public class LiveTile : TileBase
	{
		public LiveTile() { this.DefaultView = new LiveTileDefaultView(this); }

		public LiveTileDefaultView DefaultView { get; }

		internal override TileImage GetImage() => this.CurrentContent == null ? this.SmallImage : null;

		// Each frame: its content's type (empty for none) and the content's elements.
		internal override void SaveCore(BinaryWriter writer)
		{
			foreach (LiveTileFrameBase[] frames in this.Frames)
			{
				writer.Write(frames.Length);
				foreach (LiveTileFrameBase frame in frames)
				{
					LiveTileContentBase content = frame.ContentBase;
					writer.Write(content?.GetType().AssemblyQualifiedName ?? string.Empty);
					LiveTileContentElementsCollection elements = content?.CustomElements;
					writer.Write(elements?.Count ?? 0);
					foreach (LiveTileContentElementBase element in elements ?? Enumerable.Empty<LiveTileContentElementBase>())
						element.Save(writer);
				}
			}
		}

		internal override void LoadCore(BinaryReader reader)
		{
			Func<LiveTileFrameBase>[] adds = { this.DefaultView.MediumFrames.Add, this.DefaultView.WideFrames.Add, this.DefaultView.LargeFrames.Add };
			foreach (Func<LiveTileFrameBase> add in adds)
			{
				for (int frames = reader.ReadInt32(); frames > 0; frames--)
				{
					LiveTileFrameBase frame = add();
					string type = reader.ReadString();
					LiveTileContentBase content = type.Length == 0 ? null : (LiveTileContentBase)Activator.CreateInstance(Type.GetType(type));
					for (int elements = reader.ReadInt32(); elements > 0; elements--)
						content.CustomElements.Add(LiveTileContentElementBase.Load(reader));
					frame.ContentBase = content;
				}
			}
		}

		private LiveTileFrameBase[][] Frames => new[] { this.DefaultView.MediumFrames.ToArray<LiveTileFrameBase>(), this.DefaultView.WideFrames.ToArray<LiveTileFrameBase>(), this.DefaultView.LargeFrames.ToArray<LiveTileFrameBase>() };

		// The content of the first frame for the current size.
		internal LiveTileContentBase CurrentContent
		{
			get
			{
				switch (this.CurrentSizeResolved)
				{
					case TileSize.Medium: return this.DefaultView.MediumFrames.FirstOrDefault()?.Content;
					case TileSize.Wide: return this.DefaultView.WideFrames.FirstOrDefault()?.Content;
					case TileSize.Large: return this.DefaultView.LargeFrames.FirstOrDefault()?.Content;
				}
				return null;
			}
		}
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class LiveTileDefaultView
	{
		internal LiveTileDefaultView(LiveTile tile)
		{
			this.MediumFrames = new LiveTileFramesCollection<LiveTileFrameMedium>(tile, "MediumFrames");
			this.WideFrames = new LiveTileFramesCollection<LiveTileFrameWide>(tile, "WideFrames");
			this.LargeFrames = new LiveTileFramesCollection<LiveTileFrameLarge>(tile, "LargeFrames");
		}

		public LiveTileFramesCollection<LiveTileFrameMedium> MediumFrames { get; }
		public LiveTileFramesCollection<LiveTileFrameWide> WideFrames { get; }
		public LiveTileFramesCollection<LiveTileFrameLarge> LargeFrames { get; }
		public override string ToString() => string.Empty;
	}

	public class LiveTileFramesCollection<T> : SubObjectsCollection<T> where T : LiveTileFrameBase, new()
	{
		internal LiveTileFramesCollection(LiveTile tile, string propId) : base(tile, propId, (frame, add) => frame.Tile = add ? tile : null) { }

		public T Add()
		{
			T frame = new T();
			this.Add(frame);
			return frame;
		}
	}

	public abstract class LiveTileFrameBase : TileViewSubObject
	{
		private LiveTileContentBase content;

		[Browsable(false)]
		public LiveTile Tile { get; internal set; }

		internal LiveTileContentBase ContentBase
		{
			get => this.content;
			set
			{
				if (this.content != null)
					this.Attach(this.content, false);
				this.content = value;
				value?.Initialize(this);
				this.Changed("Content");
			}
		}
	}

	public class LiveTileFrameMedium : LiveTileFrameBase
	{
		public LiveTileMediumContentBase Content { get => (LiveTileMediumContentBase)this.ContentBase; set => this.ContentBase = value; }
	}

	public class LiveTileFrameWide : LiveTileFrameBase
	{
		public LiveTileWideContentBase Content { get => (LiveTileWideContentBase)this.ContentBase; set => this.ContentBase = value; }
	}

	public class LiveTileFrameLarge : LiveTileFrameBase
	{
		public LiveTileLargeContentBase Content { get => (LiveTileLargeContentBase)this.ContentBase; set => this.ContentBase = value; }
	}

	public interface ITileContent { }

	public interface ICustomTileContent
	{
		ContentDesignerMetrics DesignMetrics { get; }
		LiveTileContentBase ClonedFrom { get; }
		object Clone();
		void InitializeFrom(LiveTileContentBase source);
	}

	public class ContentDesignerMetrics
	{
		public ResolutionScale ResolutionScale { get; set; }
		public Size TileSizeSmall { get; set; }
		public int TileSpacing { get; set; }
	}

	// A content's image fields are its public properties of type LiveTileTemplateImage. The members of
	// ICustomTileContent work on the elements of custom content (CustomElements).
	public abstract class LiveTileContentBase : TileViewSubObject, ITileContent
	{
		[Browsable(false)]
		public object Owner { get; private set; }

		[Browsable(false)]
		public TileBase Tile => (this.Owner as LiveTileFrameBase)?.Tile;

		public AppearanceSetBase Appearance { get; } = new AppearanceSetBase();

		[Browsable(false)]
		public ContentDesignerMetrics DesignMetrics { get; } = new ContentDesignerMetrics();

		[Browsable(false)]
		public LiveTileContentBase ClonedFrom { get; private set; }

		internal virtual LiveTileContentElementsCollection CustomElements => null;

		// Passes the content's changes to its owner (a frame).
		public void Initialize(object owner)
		{
			this.Owner = owner;
			(owner as TileViewSubObject)?.Attach(this, true);
		}

		public object Clone()
		{
			LiveTileContentBase copy = (LiveTileContentBase)Activator.CreateInstance(this.GetType());
			copy.InitializeFrom(this);
			copy.ClonedFrom = this;
			return copy;
		}

		public void InitializeFrom(LiveTileContentBase source)
		{
			this.CustomElements.Clear();
			foreach (LiveTileContentElementBase element in source.CustomElements)
				this.CustomElements.Add(element.Clone());
		}

		private PropertyInfo[] ImageFields => this.GetType().GetProperties().Where(p => p.PropertyType == typeof(LiveTileTemplateImage)).ToArray();

		public int ImageFieldCount => this.ImageFields.Length;

		public LiveTileTemplateImage GetImageField(int index) => (LiveTileTemplateImage)this.ImageFields[index].GetValue(this);
	}

	public abstract class LiveTileMediumContentBase : LiveTileContentBase { }
	public abstract class LiveTileWideContentBase : LiveTileContentBase { }
	public abstract class LiveTileLargeContentBase : LiveTileContentBase { }

	public class LiveTileMediumCustomContent : LiveTileMediumContentBase, ICustomTileContent
	{
		public LiveTileMediumCustomContent() { this.Elements = new LiveTileContentElementsCollection(this); }
		public LiveTileContentElementsCollection Elements { get; }
		internal override LiveTileContentElementsCollection CustomElements => this.Elements;
	}

	public class LiveTileWideCustomContent : LiveTileWideContentBase, ICustomTileContent
	{
		public LiveTileWideCustomContent() { this.Elements = new LiveTileContentElementsCollection(this); }
		public LiveTileContentElementsCollection Elements { get; }
		internal override LiveTileContentElementsCollection CustomElements => this.Elements;
	}

	public class LiveTileLargeCustomContent : LiveTileLargeContentBase, ICustomTileContent
	{
		public LiveTileLargeCustomContent() { this.Elements = new LiveTileContentElementsCollection(this); }
		public LiveTileContentElementsCollection Elements { get; }
		internal override LiveTileContentElementsCollection CustomElements => this.Elements;
	}

	public class LiveTileContentElementsCollection : SubObjectsCollection<LiveTileContentElementBase>
	{
		internal LiveTileContentElementsCollection(LiveTileContentBase content) : base(content, "Elements", null) { }
	}

	public abstract class LiveTileContentElementBase : TileViewSubObject
	{
		private Point location;
		private Size size;

		protected LiveTileContentElementBase(Size size) { this.size = size; }

		[Browsable(false)]
		public object Collection { get; internal set; }

		public Point Location { get => this.location; set { this.location = value; this.Changed("Location"); } }
		public Size Size { get => this.size; set { this.size = value; this.Changed("Size"); } }

		internal abstract LiveTileContentElementBase Clone();

		internal void Save(BinaryWriter writer)
		{
			writer.Write(this is LiveTileContentTextElement);
			writer.Write(this.location.X);
			writer.Write(this.location.Y);
			writer.Write(this.size.Width);
			writer.Write(this.size.Height);
			if (this is LiveTileContentTextElement text)
				writer.Write(text.Text ?? string.Empty);
			else
				TileBase.WriteImage(writer, ((LiveTileContentImageElement)this).Image);
		}

		internal static LiveTileContentElementBase Load(BinaryReader reader)
		{
			LiveTileContentElementBase element = reader.ReadBoolean() ? new LiveTileContentTextElement() : (LiveTileContentElementBase)new LiveTileContentImageElement();
			element.location = new Point(reader.ReadInt32(), reader.ReadInt32());
			element.size = new Size(reader.ReadInt32(), reader.ReadInt32());
			if (element is LiveTileContentTextElement text)
				text.Text = reader.ReadString();
			else
				((LiveTileContentImageElement)element).Image = TileBase.ReadImage(reader);
			return element;
		}

		protected void InitializeFrom(LiveTileContentElementBase source)
		{
			this.location = source.location;
			this.size = source.size;
		}
	}

	public class LiveTileContentTextElement : LiveTileContentElementBase
	{
		private string text;

		public LiveTileContentTextElement() : base(new Size(100, 20)) { }

		public string Text { get => this.text; set { this.text = value; this.Changed("Text"); } }

		public void InitializeFrom(LiveTileContentTextElement source)
		{
			base.InitializeFrom(source);
			this.text = source.text;
		}

		internal override LiveTileContentElementBase Clone()
		{
			LiveTileContentTextElement copy = new LiveTileContentTextElement();
			copy.InitializeFrom(this);
			return copy;
		}
	}

	public class LiveTileContentImageElement : LiveTileContentElementBase
	{
		private Image image;

		public LiveTileContentImageElement() : base(new Size(40, 40)) { }

		public Image Image { get => this.image; set { this.image = value; this.Changed("Image"); } }

		public void InitializeFrom(LiveTileContentImageElement source)
		{
			base.InitializeFrom(source);
			this.image = source.image;
		}

		internal override LiveTileContentElementBase Clone()
		{
			LiveTileContentImageElement copy = new LiveTileContentImageElement();
			copy.InitializeFrom(this);
			return copy;
		}
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TileImage
	{
		public ScaledImage AllResolutions { get; } = new ScaledImage();
		public ScaledImage Scale80Percent { get; } = new ScaledImage();
		public ScaledImage Scale100Percent { get; } = new ScaledImage();
		public ScaledImage Scale140Percent { get; } = new ScaledImage();
		public ScaledImage Scale180Percent { get; } = new ScaledImage();
		public ImageScaling Scaling { get; set; }
		public int Alpha { get; set; } = 255;

		internal Image Resolve(ResolutionScale scale)
		{
			ScaledImage scaled = scale == ResolutionScale.Scale80Percent ? this.Scale80Percent : scale == ResolutionScale.Scale140Percent ? this.Scale140Percent
				: scale == ResolutionScale.Scale180Percent ? this.Scale180Percent : this.Scale100Percent;
			return scaled.Image ?? this.AllResolutions.Image;
		}

		public override string ToString() => this.AllResolutions.Image == null ? string.Empty : "(Image)";
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ScaledImage
	{
		public Image Image { get; set; }
		public override string ToString() => this.Image == null ? string.Empty : "(Image)";
	}

	public class LiveTileTemplateImage : TileImage
	{
		public LiveTileTemplateImage(TileImageSize templateImageSize) { this.TemplateImageSize = templateImageSize; }
		public TileImageSize TemplateImageSize { get; }
	}

	#endregion
}

namespace Infragistics.Win.UltraWinLiveTileView.Internal
{
	// Follows a tile pressed with the left button; past the drag size it drags, and on release moves the
	// tile before the one under the pointer.
	public class DragManager
	{
		private readonly UltraLiveTileView control;
		private TileBase tile;
		private Point start;
		private bool dragging;

		internal DragManager(UltraLiveTileView control) { this.control = control; }

		public bool IsDragging() => this.dragging;

		internal void OnMouseDown(TileBase tile, Point point)
		{
			this.tile = tile;
			this.start = point;
		}

		internal void OnMouseMove(Point point)
		{
			Size drag = SystemInformation.DragSize;
			if (this.tile == null || this.dragging || (Math.Abs(point.X - this.start.X) <= drag.Width && Math.Abs(point.Y - this.start.Y) <= drag.Height))
				return;
			this.dragging = true;
			this.control.UIElement.DirtyChildElements();
		}

		internal void OnMouseUp(Point point)
		{
			TileBase target = this.dragging ? this.control.UIElement.ElementFromPoint(point)?.GetContext(typeof(TileBase)) as TileBase : null;
			TileBase tile = this.tile;
			this.tile = null;
			this.dragging = false;
			if (target != null && target != tile)
			{
				tile.Group.Tiles.Remove(tile);
				target.Group.Tiles.Insert(target.Group.Tiles.IndexOf(target), tile);
			}
			this.control.UIElement.DirtyChildElements();
		}
	}
}

namespace Infragistics.Win.UltraWinLiveTileView.UIElements
{
	[Flags]
	public enum TileState { None = 0, IsSelected = 1 }

	public interface IStateProvider
	{
		TileState State { get; }
		void ResolveAppearance(TileState state, ref AppearanceData appearance, ref AppearancePropFlags flags);
	}

	// The control's element: lays the tiles of each group out in rows that wrap at its width.
	public class TileAreaUIElement : ControlUIElementBase
	{
		public TileAreaUIElement(UltraLiveTileView control) : base(control, control) { }

		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
			=> appearance.BackColor = this.Control.BackColor;

		protected override void PositionChildElements()
		{
			this.childElementsCollection = new UIElementsCollection();
			UltraLiveTileView control = (UltraLiveTileView)this.Control;
			ResolutionIndependentMetrics metrics = control.Metrics.Current;
			int spacing = metrics.TileSpacing, thickness = StateDepictionUIElement.GetThickness(control);
			int x = spacing, y = spacing, rowHeight = 0;
			foreach (TileGroup group in control.Groups)
			{
				foreach (TileBase tile in group.Tiles)
				{
					Size size = metrics.GetTileSize(tile.CurrentSizeResolved);
					if (x > spacing && x + size.Width + spacing > this.Rect.Width)
					{
						x = spacing;
						y += rowHeight + spacing;
						rowHeight = 0;
					}
					Rectangle rect = new Rectangle(this.Rect.X + x, this.Rect.Y + y, size.Width, size.Height);
					this.ChildElements.Add(new StateDepictionUIElement(this, tile) { Rect = Rectangle.Inflate(rect, thickness, thickness) });
					this.ChildElements.Add(new TileUIElement(this, tile) { Rect = rect });
					x += size.Width + spacing;
					rowHeight = Math.Max(rowHeight, size.Height);
				}
				if (rowHeight > 0)
				{
					x = spacing;
					y += rowHeight + spacing * 3;
					rowHeight = 0;
				}
			}
		}
	}

	// The frame round a tile that shows its state: filled in the selection colour when it is selected.
	public class StateDepictionUIElement : UIElement
	{
		public StateDepictionUIElement(UIElement parent, TileBase tile) : base(parent) { this.PrimaryContext = tile; }

		public static int GetThickness(UltraLiveTileView control)
			=> (int)Math.Ceiling(3 * TileViewUtilities.GetScaleFactor(control?.ResolutionScale ?? ResolutionScale.Scale100Percent));

		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			if ((((TileBase)this.PrimaryContext).State & TileState.IsSelected) != 0)
				appearance.BackColor = AppearanceManager.Colors.TileBorderColorSelected;
		}
	}

	public class TileUIElement : UIElement
	{
		public TileUIElement(UIElement parent, TileBase tile) : base(parent) { this.PrimaryContext = tile; }

		public TileBase Tile => (TileBase)this.PrimaryContext;

		// Custom content shows its elements at their locations in the tile.
		protected override void PositionChildElements()
		{
			this.childElementsCollection = new UIElementsCollection();
			LiveTileContentElementsCollection elements = (this.Tile as LiveTile)?.CurrentContent?.CustomElements;
			foreach (LiveTileContentElementBase element in elements ?? Enumerable.Empty<LiveTileContentElementBase>())
			{
				Rectangle rect = new Rectangle(this.Rect.Location + (Size)element.Location, element.Size);
				this.ChildElements.Add(element is LiveTileContentTextElement text ? new TileTextUIElement(this, text) { Rect = rect } : (UIElement)new TileImageUIElement(this, (LiveTileContentImageElement)element) { Rect = rect });
			}
		}

		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
			=> ((IStateProvider)this.Tile).ResolveAppearance(this.Tile.State, ref appearance, ref requestedProps);

		// Draws the tile's image (scaled by the resolution scale where it asks so, shrunk to fit) and its
		// text at the bottom left.
		protected override void DrawForeground(ref UIElementDrawParams drawParams)
		{
			UltraLiveTileView control = this.Tile.Control;
			ResolutionScale scale = control?.ResolutionScale ?? ResolutionScale.Scale100Percent;
			TileImage tileImage = this.Tile.GetImage();
			Image image = tileImage?.Resolve(scale);
			Rectangle rect = this.Rect;
			if (image != null)
			{
				float factor = tileImage.Scaling == ImageScaling.UseScaleFactor ? TileViewUtilities.GetScaleFactor(scale) : 1f;
				factor = Math.Min(factor, Math.Min((float)rect.Width / image.Width, (float)rect.Height / image.Height));
				Rectangle imageRect = new Rectangle(0, 0, (int)(image.Width * factor), (int)(image.Height * factor));
				DrawUtility.AdjustHAlign(HAlign.Center, ref imageRect, rect);
				DrawUtility.AdjustVAlign(VAlign.Middle, ref imageRect, rect);
				using (ImageAttributes attributes = new ImageAttributes())
				{
					Color transparent = control?.ImageTransparentColor ?? Color.Empty;
					if (!transparent.IsEmpty)
						attributes.SetColorKey(transparent, transparent);
					drawParams.Graphics.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
				}
			}
			string text = this.Tile.GetText();
			if (!string.IsNullOrEmpty(text))
			{
				Font font = control?.Font ?? System.Windows.Forms.Control.DefaultFont;
				Rectangle textRect = new Rectangle(rect.X + 6, rect.Bottom - font.Height - 6, rect.Width - 12, font.Height);
				TextRenderer.DrawText(drawParams.Graphics, text, font, textRect, drawParams.AppearanceData.ForeColor, TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
			}
		}

		protected internal override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
		{
			UltraLiveTileView control = this.Tile.Control;
			if (e.Button != MouseButtons.Left || control == null)
				return false;
			control.SelectTile(this.Tile);
			control.DragManager.OnMouseDown(this.Tile, e.Location);
			captureMouseForElement = this;
			return true;
		}

		protected internal override bool OnMouseMove(MouseEventArgs e)
		{
			this.Tile.Control?.DragManager.OnMouseMove(e.Location);
			return true;
		}

		protected internal override bool OnMouseUp(MouseEventArgs e)
		{
			this.Tile.Control?.DragManager.OnMouseUp(e.Location);
			return true;
		}
	}

	public class TileTextUIElement : UIElement
	{
		public TileTextUIElement(UIElement parent, LiveTileContentTextElement element) : base(parent) { this.PrimaryContext = element; }

		protected override void DrawForeground(ref UIElementDrawParams drawParams)
			=> TextRenderer.DrawText(drawParams.Graphics, ((LiveTileContentTextElement)this.PrimaryContext).Text, this.Control.Font, this.Rect, AppearanceManager.Colors.TileForeColor, TextFormatFlags.Left | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
	}

	public class TileImageUIElement : UIElement
	{
		public TileImageUIElement(UIElement parent, LiveTileContentImageElement element) : base(parent) { this.PrimaryContext = element; }

		protected override void DrawImage(ref UIElementDrawParams drawParams)
		{
			Image image = ((LiveTileContentImageElement)this.PrimaryContext).Image;
			if (image != null)
				drawParams.Graphics.DrawImage(image, this.Rect);
		}
	}
}
