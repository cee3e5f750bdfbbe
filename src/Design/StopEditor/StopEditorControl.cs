#region Using Directives

using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using ToolTip = Infragistics.Win.ToolTip;

using Infragistics.Win;

#endregion // Using Directives

namespace Infragistics.Win.Design.StopEditor
{
	/// <summary>
	/// An UltraControlBase derived class hosting a StopEditorControlUIElement that is used to display 0 or more draggable thumbs.
	/// </summary>
	[ToolboxItem(false)]
	internal class StopEditorControl : UltraControlBase, IUltraControl
	{
		#region Private Members

		/// <summary>
		/// Gutter derives from this size. The default 13x26 gives 6 pixels left and right and 13 at
		/// the bottom.
		/// </summary>
		private static readonly Size DefaultThumbSize = new Size(13, 26);
		private static readonly Color DefaultBorderColor = SystemColors.ControlDarkDark;
		private static readonly Color DefaultThumbBorderColor = SystemColors.ControlDarkDark;
		private static readonly Color DefaultThumbBackColor = Color.White;

		/// <summary>
		/// The Precision setter limits precision to 2 through 10.
		/// </summary>
		private const int DefaultPrecision = 2;

		internal StopEditorControlUIElement controlElement;
		private Size thumbSize = StopEditorControl.DefaultThumbSize;
		private Color borderColor = StopEditorControl.DefaultBorderColor;
		private Color thumbBorderColor = StopEditorControl.DefaultThumbBorderColor;
		private Color thumbBackColor = StopEditorControl.DefaultThumbBackColor;

		private StopsCollection stops;
		private Metrics metrics;

		/// <summary>
		/// -1 means no active thumb. The getter forces it back to -1 once Stops is empty.
		/// </summary>
		private int activeThumb = -1;
		/// <summary>
		/// At precision 2, a tick of 0.05 snaps positions to 0.00, 0.05, 0.10 and so on.
		/// </summary>
		private float tick = 0.05F;
		private int precision = DefaultPrecision;
		private ToolTip toolTip;
		private Rectangle lastToolTipRect;
		#endregion // Private Members 

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public StopEditorControl()
		{


		}


		#endregion //Constructor

		#region Internal
		internal Metrics Metrics
		{
			get
			{
				if (this.metrics == null)
					this.metrics = new Metrics(this);

				return this.metrics;
			}
		}
		#endregion //Internal

		#region Public

		#region Methods

        #region Designer Support
		/// <summary>
		/// Initialize the stop collection.
		/// </summary>
		/// <param name="values"></param>
		public void Initialize(double[] values)
		{
			// Each value is rounded with the current Tick and Precision, so set those before
			// calling this.
			this.Stops.Clear();

			foreach (double v in values)
			{
				float pos = this.Round(v);
				this.Stops.Add(pos);
			}
		}
        #endregion Designer Support

        #endregion //Methods

        #region Properties

		#region ActiveThumb
		/// <summary>
		/// Gets/sets the index of the active thumb.  Set to -1 to indicate no thumb is active.
		/// </summary>
		public int ActiveThumb
		{
			// Resetting here keeps a stale index from outliving the last stop.
			get {
				int count = this.Stops.Count;
				if (count == 0)
					this.activeThumb = -1;

				return this.activeThumb; 
			}
			set
			{
				int count = this.Stops.Count;

				// The valid range is -1 to Count - 1.
				if (value < -1 || value >= this.Stops.Count)
					throw new ArgumentOutOfRangeException();

				// -1 is accepted only when there are no stops. Once stops exist, one of them must
				// be active.
				if (value == -1 && count > 0)
					throw new ArgumentOutOfRangeException();

				this.activeThumb = value;

				// NaN is passed when no thumb is active.
				float newValue = this.activeThumb > -1 ? this.Stops[this.activeThumb] : float.NaN;
				this.OnThumbActivated(this.activeThumb, newValue);

				this.NotifyPropChange(PropIds.ActiveThumb); 
			}
		}
		#endregion //ActiveThumb

		#region Stops
		/// <summary>
		/// A collection of stops.
		/// </summary>
		public StopsCollection Stops
		{
			get
			{
				if (this.stops == null)
					this.stops = new StopsCollection( this );

				return this.stops;
			}
		} 
		#endregion //Stops

		#region Appearance

		#region BorderColor
		/// <summary>
		/// Returns or sets the border color of the control.
		/// </summary>
		public Color BorderColor
		{
			get { return this.borderColor; }
			set 
			{ 
				if ( value != this.borderColor )
				{
					this.borderColor = value; 
					this.NotifyPropChange( PropIds.BorderColor );
				}
			}
		}
		#endregion //BorderColor

		#region ThumbBorderColor
		/// <summary>
		/// Returns or sets the border color of a thumb.
		/// </summary>
		public Color ThumbBorderColor
		{
			get { return this.thumbBorderColor; }
			set
			{
				if ( value != this.thumbBorderColor )
				{
					this.thumbBorderColor = value;
					this.NotifyPropChange( PropIds.ThumbBorderColor );
				}
			}
		}
		#endregion //ThumbBorderColor

		#region ThumbBackColor
		/// <summary>
		/// Returns or sets the back color of a thumb.
		/// </summary>
		public Color ThumbBackColor
		{
			get { return this.thumbBackColor; }
			set
			{
				if ( value != this.thumbBackColor )
				{
					this.thumbBackColor = value;
					this.NotifyPropChange( PropIds.ThumbBackColor );
				}
			}
		}
		#endregion //ThumbBackColor

		#endregion //Appearance

		#region ControlUIElement

		/// <summary>
		/// Gets the primary UIElement that is used by this control.
		/// </summary>
		protected override ControlUIElementBase ControlUIElement
		{
			get
			{
				if (this.controlElement == null)
					controlElement = new StopEditorControlUIElement(this);

				return controlElement;
			}
		}
		#endregion //ControlUIElement

		#region Gutter

		/// <summary>
		/// Gets a Padding that defines the amount of space before the first thumb is placed at the left, 
		/// and after the last thumb is placed on the right. 
		/// </summary>
		public Padding Gutter
		{
			get
			{
				Size thumbSize = this.ThumbSize;
				// Integer division, so a width of 13 gives 6.
				int paddingSize = thumbSize.Width / 2;
				int halfThumbSize = thumbSize.Height / 2;
				return new Padding(paddingSize, 0, paddingSize, halfThumbSize);
			}
		} 
		#endregion //Gutter

		#region ThumbSize
		/// <summary>
		/// Gets/sets the size of a thumb.
		/// </summary>
		public Size ThumbSize
		{
			get { return this.thumbSize; }
			set
			{
				if (value != this.thumbSize)
				{
					this.thumbSize = value; 
					this.NotifyPropChange(PropIds.ThumbSize);
				}
			}
		}
		#endregion //ThumbSize

		#region StopAreaDrawCallback

		/// <summary>
		/// Gets/sets a callback that will be invoked to paint the background of the stop area.
		/// </summary>
		public Func<UIElementDrawParams, bool> StopAreaDrawCallback { get; set; } 
		#endregion //StopAreaDrawCallback

		#region Tick

		/// <summary>
		/// Gets/sets the interval to which stop positions are rounded.
		/// </summary>
		public float Tick
		{
			get
			{
				return this.tick;
			}
			set
			{
				// The value is rounded to Precision before validation, e.g. 0.054 at precision 2
				// becomes 0.05. A tick of 0 is allowed and makes Round snap to the precision step
				// only. A later change to Precision does not re-round the stored tick.
				value = (float)Math.Round(value, this.Precision);
				if (value < 0 || value > 1.0)
					throw new ArgumentOutOfRangeException("value");

				this.tick = value;

				this.NotifyPropChange(PropIds.Tick);

			}
		}

		#endregion //Tick

		#region Precision
		/// <summary>
		/// Gets/sets the number of decimals to which all values will roundoff to. 
		/// </summary>
		public int Precision
		{
			get
			{
				return this.precision;
			}
			set
			{
				if (value != this.precision)
				{
					// The range is only checked when the value differs from the current one.
					if (value < 2 || value > 10)
						throw new ArgumentOutOfRangeException("value");

					this.precision = value;
					this.NotifyPropChange(PropIds.Precision);
				}
			}
		} 
		#endregion //Precision

		#endregion //Properties

		#endregion //Public

		#region Internal
		internal ToolTip ToolTip
		{
			get
			{
				if (this.toolTip == null)
					this.toolTip = new ToolTip(this);

				return this.toolTip;
			}
		} 
		#endregion // Internal

		#region Protected/Internal

		#region ShowToolTipNearThumb
		/// <summary>
		/// Gets a value indicating whether the tooltip should be shown near the thumb.  When true, the tooltip
		/// is shown below or above the thumb after which it appears to the right then left, then below and finally
		/// above the control.  If false, the tooltip will behave use the location passed when calling <see cref="ShowToolTip"/>
		/// or if no location was passed will appear near the current cursor position.
		/// </summary>
		protected internal virtual bool ShowToolTipNearThumb { get { return true; } }
		#endregion //ShowToolTipNearThumb

        #region GetToolTipText
        internal virtual string GetToolTipText(int index)
        {
            StringBuilder sb = new StringBuilder();
            float stop = this.Stops[index];
            // Example: 0.25 gives "25%".
            sb.AppendFormat("{0}%", ((stop * 100).ToString()));
            return sb.ToString();
        } 
        #endregion //GetToolTipText

        #region HideToolTip
        internal void HideToolTip()
        {
            ToolTip tt = this.ToolTip;
            if (tt.IsVisible)
            {
                tt.Hide();
                // Clearing the last rectangle makes the next ShowToolTip show again, even at the
                // same place.
                this.lastToolTipRect = Rectangle.Empty;
            }
        } 
        #endregion //HideToolTip	
    
        #region ToolTipMargin
        /// <summary>
        /// Gets the margin used by the ToolTip.  This sets the Margin property of the ToolTip.  When 
        /// a value exceeding 3 is exposed the value will be applied to that overrides the default 3 
        /// returned by the base implementation.
        /// </summary>
        protected virtual Padding ToolTipMargin 
        {
            get { return new Padding(3); }
        } 
        #endregion //ToolTipMargin

        #region InitializeToolTip
        internal void InitializeToolTip(string toolTipText, 
                                                string toolTipTitle, 
                                                bool isFormatted,
                                                ref AppearanceData appearance,
                                                Font font,
                                                bool useAppStyling)
        {
            ToolTip tt = this.ToolTip;

            Padding margin = this.ToolTipMargin;
			int lm = margin.Left;
			int tm = margin.Top;
			int rm = margin.Right;
			int bm = margin.Bottom;
			// Raw text only: a single word with no spaces gets 1 extra pixel on the right, and
			// other text gets 5 when ClearType is on.
			if (!isFormatted)
			{
				string s = toolTipText.Trim();
				// The space test uses the trimmed text; the trailing-space test uses the untrimmed
				// text.
				if (s.IndexOf(" ") < 0 && !toolTipText.EndsWith(" "))
				{
					rm += 1;
				}
				else if (DesignerUtilities.IsClearTypeEnabled())
				{
					// Layout does not take into account ClearType prefixing and italics
					// suffixing.
					//
					rm += 5;
				}
			}
            tt.LeftMargin = lm;
            tt.TopMargin = tm;
            tt.RightMargin = rm;
            tt.BottomMargin = bm;
			tt.DisplayStyle = ToolTipDisplayStyle.Standard;
			tt.BorderStyle = ToolTipBorderStyle.Solid;
			tt.ToolTipTitle = toolTipTitle;
			tt.ToolTipText = toolTipText;
			tt.ToolTipTextStyle = (isFormatted) ? ToolTipTextStyle.Formatted : ToolTipTextStyle.Raw;
			tt.InitialDelay = 0;
			tt.AutoPopDelay = 0;
			tt.BackColor = appearance.BackColor;
			tt.ForeColor = appearance.ForeColor;
			tt.BorderColor = appearance.BorderColor;
			tt.Font = font;
			tt.UseAppStyling = useAppStyling;
			// Any failure to set the owner form is ignored, and the tooltip keeps its other
			// settings.
			try
			{
				tt.Owner = this.FindForm();
			}
			catch { }
		}
        #endregion // InitializeToolTip

		#endregion //Protected/Internal

		#region Overrides

		#region OnMouseDown

		/// <summary>
		/// Handles the MouseDown event
		/// </summary>
		/// <param name="e">A instance of the EventArgs class</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The menu is set up before the base handling so its item state matches the clicked
			// point when it is shown.
			if (e.Button == MouseButtons.Right)
				this.InitializeContextMenu(e.Location);

			base.OnMouseDown(e);
		}

		#endregion //OnMouseDown

		#endregion

		#region Private

		#region InitializeContextMenu
		private void InitializeContextMenu(Point location)
		{
			// The menu is built once and then reused. The item names "remove" and "remove_all" are
			// the keys used below and in OnContextMenuItemClick.
			if (null == this.ContextMenu)
			{
                IGControls.IGContextMenu contextMenu = new IGControls.IGContextMenu();

				#region Define the Menu

				#region Remove & Remove All

				Infragistics.Win.IGControls.IGMenuItem menuItem = null;
				EventHandler contextMenuItem_Click = new EventHandler(this.OnContextMenuItemClick);


				#region Remove

				menuItem = new Infragistics.Win.IGControls.IGMenuItem();
				menuItem.Name = "remove";
				menuItem.Text = "Remove";
				menuItem.Click += contextMenuItem_Click;
				contextMenu.MenuItems.Add(menuItem);

				#endregion //Remove

				#region Remove All

				menuItem = new Infragistics.Win.IGControls.IGMenuItem();
				menuItem.Name = "remove_all";
				menuItem.Text = "Remove All";
				menuItem.Click += contextMenuItem_Click;
				contextMenu.MenuItems.Add(menuItem);

                #endregion //Remove All

                #endregion //Remove & Remove All

                this.ContextMenu = contextMenu;

				#endregion //Define the Menu
			}

			#region Enable Menu Items
			// Reset on every right-click. Remove stays disabled unless the click is on a thumb.
			this.ContextMenu.MenuItems["remove"].Enabled = false;
			this.ContextMenu.MenuItems["remove_all"].Enabled = true;


			UIElement root = this.ControlUIElement;
			if (null == root)
				return;
			UIElement element = root.ElementFromPoint(location);
			StopThumbUIElement stopElement = element as StopThumbUIElement;
			if (stopElement != null)
			{
				// The thumb element is carried in Tag so the click handler can remove the stop at
				// its Index.
				this.ContextMenu.MenuItems["remove"].Tag = stopElement;
				this.ContextMenu.MenuItems["remove"].Enabled = true;
			}
			else
				this.ContextMenu.MenuItems["remove"].Tag = null;

			#endregion // Enable Menu Items
		} 
		#endregion //InitializeContextMenu

		#region OnContextMenuItemClick

		private void OnContextMenuItemClick(object sender, EventArgs e)
		{
			Infragistics.Win.IGControls.IGMenuItem item = sender as Infragistics.Win.IGControls.IGMenuItem;

			switch (item.Name)
			{
				case "remove":
					StopThumbUIElement thumb = item.Tag as StopThumbUIElement;
					if (thumb != null)
						this.Stops.RemoveAt(thumb.Index);

					break;
				case "remove_all":
					this.Stops.Clear();
					break;
			}
		} 
		#endregion //OnContextMenuItemClick	
    
		#endregion // Private

		#region Protected

		#region Round

        /// <summary>
        /// Rounds to the nearest tick
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
		internal float Round(double value) 
		{
			return this.Round((float)value);
		}

        /// <summary>
        /// Rounds to the nearest specified tick value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
		internal float Round(float value)
		{
			// Example: tick 0.05 and precision 2 give convert 100 and newTick 5. Then 0.337
			// becomes v = 34, 34 / 5 = 6.8 rounds to 7, r = 35, and the result is 0.35.
			float tick = this.Tick;
			// A step value of 0 rounds to the precision level of the editor.
			double convert = Math.Pow(10, this.Precision);
			// A tick finer than the precision step, e.g. 0.001 at precision 2, rounds to 0 and is
			// raised to 1 below.
			long newTick = tick == 0 ? 1 : (long)Math.Round(tick * convert);

			// Make sure the new tick doesn't end up as 0.
			newTick = Math.Max(newTick, 1);

			// Math.Round defaults to round-half-to-even, so a quotient of exactly 2.5 gives 2.
			long v = (long)Math.Round(value * convert);
			// The round should be based on the nearest multiple of the tick.
			long r = (long)Math.Round(v / (double)newTick) * newTick;
			return (float)(r / (convert));
		} 
		#endregion //Round

		#region OnPropertyChanged

		/// <summary>
		/// Invoked when a property has been changed.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// Any property change invalidates every child element and repaints at once.
			this.ControlUIElement.DirtyChildElements(true);
			this.Refresh();

			base.OnPropertyChanged(e);
		}


		#endregion //OnPropertyChanged

		#region RaisePropertyChanged
		internal void RaisePropertyChanged(StopEditorControl.PropIds propId)
		{
			this.NotifyPropChange(propId);
		} 
		#endregion //RaisePropertyChanged

		#region ShowToolTip
		internal bool ShowToolTip(int index, Point? location = null)
        {
			// When the user pressesh the down arrow key and a thumb is transitioned out of view the thumb
			// and control is disposed so in these cases we shouldn't attempt to display the tooltip in the
			// context of the disposed thumb.
			if (this.DesignMode)
				return false;

			if (this.IsDisposed)
				return false;

            // Empty text hides any tooltip that is showing and reports false.
            string toolTipText = this.GetToolTipText(index);
            if (string.IsNullOrEmpty(toolTipText))
            {
                this.HideToolTip();
                return false;
            }

            // Use the font of the control
            Control c = this;
            Font font = c.Font;

            // Set AppearanceData var to tooltip's properties so we can call a custom 
            // InitializeToolTip function, which doesn't depend on ListControl. 
            AppearanceData appearance = new AppearanceData();
            appearance.ForeColor = SystemColors.WindowText;
            appearance.BackColor = SystemColors.Window;
            appearance.BorderColor = SystemColors.WindowFrame;
            
            this.InitializeToolTip(toolTipText, 
                                    null, 
                                    false,
                                    ref appearance,
                                    font, 
                                    false);

			// Released in the finally block, so every return path inside the try gives the
			// graphics back.
			Graphics g = DrawUtility.GetCachedGraphics(c);
			try
			{
				Size toolTipSize = this.toolTip.CalcRequiredSize();

                int preferredToolTipMargin = 6;

				// Attempt to position the ToolTip directly adjacent to the control. Try above first,
				// then to the right, then to the left, then below. If it fits nowhere it is not shown.
				//
                Rectangle parentRect = c.Bounds;
                
                // Bounds are in parent coordinates, so this needs the control to have a Parent.
                parentRect = c.Parent.RectangleToScreen( parentRect );

                // Centred above the control with a 6 pixel gap.
                Rectangle uptoolTipRect = new Rectangle(parentRect.Left + (parentRect.Width - toolTipSize.Width) / 2,
                                    parentRect.Top - (toolTipSize.Height + preferredToolTipMargin), toolTipSize.Width, toolTipSize.Height);
				
				// With an explicit location, the tooltip's bottom-left corner sits at that point.
				// It still goes through the fit checks below and moves to the right if it crosses
				// the top of the screen.
				if ( location != null )
				{
					Point locationPoint = this.PointToScreen(location.Value);
					locationPoint.Offset(0, toolTipSize.Height * -1);

					uptoolTipRect = new Rectangle(locationPoint, toolTipSize);
				}

				// A point off every screen counts as not fitting and moves on to the next
				// placement.
				Screen screen = Utilities.ScreenFromPoint(new Point(parentRect.Left, parentRect.Top));
				
				if (null == screen || uptoolTipRect.Top < screen.Bounds.Top )
                {
                    // Try to the right next
                    uptoolTipRect = new Rectangle(parentRect.Right + preferredToolTipMargin,
                                        parentRect.Top + (parentRect.Height - toolTipSize.Height) / 2, toolTipSize.Width, toolTipSize.Height);

					screen = Utilities.ScreenFromPoint(new Point(parentRect.Right, parentRect.Top));

					if (screen == null || uptoolTipRect.Right > screen.Bounds.Right)
                    {
                        // Try to the left next
                        uptoolTipRect = new Rectangle(parentRect.Left - (toolTipSize.Width + preferredToolTipMargin),
                                            parentRect.Top + (parentRect.Height - toolTipSize.Height) / 2, toolTipSize.Width, toolTipSize.Height);

						screen = Utilities.ScreenFromPoint(new Point(parentRect.Left, parentRect.Top));

						if (screen == null || uptoolTipRect.Left < screen.Bounds.Left)
                        {
                            // Try to last, below it
                            uptoolTipRect = new Rectangle(parentRect.Left + (c.Width - toolTipSize.Width) / 2,
                                                parentRect.Bottom + preferredToolTipMargin, toolTipSize.Width, toolTipSize.Height);

							screen = Utilities.ScreenFromPoint(new Point(parentRect.Left, parentRect.Bottom));

							if (screen == null || uptoolTipRect.Bottom > screen.Bounds.Bottom)
                            {
                                // It didn't fit anywhere.
								return false;
							}
                        }
                    }
                }

				// If the tooltip is already visible then the Show may not have any effect
				// so explicitly hide it first. Don't reshow if we're at the same position.
				//
				if (!toolTip.IsVisible || this.lastToolTipRect != uptoolTipRect)
				{
					this.toolTip.Hide();
					this.lastToolTipRect = uptoolTipRect;
					this.toolTip.Show(uptoolTipRect, false);
				}
			}
			finally
			{
				if (g != null)
					DrawUtility.ReleaseCachedGraphics(g);
			}

			return true;
        }
        #endregion // ShowToolTip 
 
		#endregion // Protected/Internal

		#region DirtyElement

		/// <summary>
		/// Does nothing until the control element has been created; it does not create one.
		/// </summary>
		internal void DirtyElement( )
		{
			if ( null != this.controlElement )
			{
				this.controlElement.DirtyChildElements( false );
				this.controlElement.VerifyChildElements( );
				this.Refresh( );
			}
		} 

		#endregion // DirtyElement

		#region AddNewStopViaMouse
		/// <summary>
		/// Returns the index the new stop ended up at. The derived control uses it to find the
		/// stop's neighbours.
		/// </summary>
		internal virtual int AddNewStopViaMouse(float value, MouseEventArgs e)
		{
			return this.Stops.Add(value);
		} 
		#endregion //AddNewStopViaMouse

		#region Events

		#region ThumbActivated

		/// <summary>
		/// Fires when a thumb has been activated.
		/// </summary>
		public event ThumbActivatedHandler ThumbActivated;
		/// <summary>
		/// Causes the control to recognize a ThumbActivated event. 
		/// </summary>
		/// <param name="e">An ThumbActivatedEventArgs containing the event data.</param>
		protected internal virtual void OnThumbActivated( ThumbActivatedEventArgs e )
		{
			if ( this.ThumbActivated != null )
				this.ThumbActivated( this, e );
		}
		internal void OnThumbActivated(int index, float value)
		{
			this.OnThumbActivated(new ThumbActivatedEventArgs(index, value));
		}


		#endregion // ThumbActivated

		#region Stops Changed

		/// <summary>
		/// Fires when the stops collection changes.
		/// </summary>
		public event StopsChangedHandler StopsChanged;
		/// <summary>
		/// Causes the control to recognize a StopsChanged event. 
		/// </summary>
		/// <param name="e">An StopsChangedEventArgs containing the event data.</param>
		/// <seealso cref="StopsChanged"/>
		/// <seealso cref="StopsChangedEventArgs.Change"/>
		protected internal virtual void OnStopsChanged( StopsChangedEventArgs e )
		{
			if (this.StopsChanged != null)
				this.StopsChanged(this, e);
		}
		/// <summary>
		/// NaN marks a value not supplied for the change.
		/// </summary>
		internal void OnStopsChanged(StopsChangedType change, float oldValue = float.NaN, float newValue = float.NaN)
		{
			this.OnStopsChanged(new StopsChangedEventArgs(change, oldValue, newValue));
		}

		#endregion // Stops Changed

		#endregion // Events

		#region IUltraControl Members

		AppStyling.ComponentRole IUltraControl.ComponentRole
		{
			get { return null; }
		}

		IUIElementCreationFilter IUltraControl.CreationFilter
		{
			get { return null; }
		}

		IUIElementCursorFilter IUltraControl.CursorFilter
		{
			get { return null; }
		}

		Cursor IUltraControl.DefaultCursor
		{
			get { return this.DefaultCursor; }
		}

		IUIElementDrawFilter IUltraControl.DrawFilter
		{
			get { return null; }
		}

		void IUltraControl.FireMouseEnterElement(UIElementEventArgs e)
		{

		}

		void IUltraControl.FireMouseLeaveElement(UIElementEventArgs e)
		{

		}

		bool IUltraControl.IsFlatMode
		{
			get { return this.UseFlatModeResolved; }
		}

		ISelectionManager IUltraControl.SelectionManager
		{
			get { return null; }
		}

		bool IUltraControl.SupportThemes
		{
			get { return this.UseOsThemesResolved; }
		}

		#endregion

		#region PropIds

		/// <summary>
		/// Specifies property identifiers for use with NotifyPropChange
		/// </summary>
		public enum PropIds
		{
			None = 0,
			ThumbSize,
			BorderColor,
			ThumbBorderColor,
			ThumbBackColor,
			ActiveThumb,
			Stops,
			Tick,
			Precision
		}
		#endregion //PropIds
	}
}
