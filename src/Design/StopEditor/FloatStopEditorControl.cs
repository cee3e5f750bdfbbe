using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using Infragistics.Win;
using ToolTip = Infragistics.Win.ToolTip;

namespace Infragistics.Win.Design.StopEditor
{
	/// <summary>
	/// A StopEditorControl implementations that associated a value with a stop position.
	/// </summary>
	internal class FloatStopEditorControl : StopEditorControl
	{
		#region Private Members

		/// <summary>
		/// Maps each stop position to its value. Keys are the exact float positions held in Stops,
		/// so a position change must re-key the entry, and two stops at one position cannot both
		/// have an entry.
		/// </summary>
		private Dictionary<float, float> valueTable = null;
		/// <summary>
		/// Guards InitializeValues against re-entry while it rebuilds the table.
		/// </summary>
		private bool isInitializeValues = false;

        #endregion //Private Members
        
        #region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public FloatStopEditorControl() : base()
		{
			// Builds the table at once so OnStopsChanged can re-key entries without a null check.
			this.InitializeValues();
		}
		#endregion //Constructor

		#region Overrides

		#region AddNewStopViaMouse
		/// <summary>
		/// Gives the new stop a value. With no other stops, the click height is used. A new first
		/// or last stop copies the value of its neighbour. Otherwise the value is interpolated
		/// linearly.
		/// </summary>
		internal override int AddNewStopViaMouse(float value, MouseEventArgs e)
		{
			int added = base.AddNewStopViaMouse(value, e);

			StopAreaUIElement areaElement = this.controlElement.GetDescendant(typeof(StopAreaUIElement)) as StopAreaUIElement;
			
			// The area creates the value by taking the scale of the stop area and plotting the where the click
			// took place.  Only exception is when we're adding to the middle of two values, in that case we 
			// interpolate the value at the position from the two surrounding stops.
			if (areaElement != null)
			{
				int count = this.Stops.Count;
				float result;
				if (count == 1)
				{
					Rectangle stopAreaRect = areaElement.Rect;
					result = StopAreaUIElement.ValueFromPoint(e.Location, stopAreaRect, this, Orientation.Vertical);
				}
				else if (added == 0)
				{
					// The stop at index 1 is the former first stop. If it has no entry, the result
					// is 0.
					this.TryGetStopValue(this.Stops[1], out result);
				}
				else if (added == this.Stops.LastIndex)
				{
					this.TryGetStopValue(this.Stops[this.Stops.LastIndex - 1], out result);
				}
				else
				{
					float previousStopLocation = this.Stops[added - 1];
					float newStopLocation = this.Stops[added];
					float nextStopLocation = this.Stops[added + 1];

					float previousValue;
					this.TryGetStopValue(previousStopLocation, out previousValue);
					
					float nextValue;
					this.TryGetStopValue(nextStopLocation, out nextValue);

					// Example: a previous stop at 0.2 with value 0.4, a next stop at 0.6 with
					// value 0.8 and a new stop at 0.3 give offset 0.25 and value 0.4 + 0.4 * 0.25
					// = 0.5.
					float locationSpan = nextStopLocation - previousStopLocation;
					float offsetPercentage = (newStopLocation - previousStopLocation) / locationSpan;

					float valueSpan = nextValue - previousValue;
					result = previousValue + (valueSpan * offsetPercentage);
				}
				

				// No tooltip here. SetStopValue still raises the Stops property change and
				// StopValueChanged.
				this.SetStopValue(added, result, false);
			}

			return added;
		}
		#endregion //AddNewStopViaMouse

        #region GetToolTipText

        internal override string GetToolTipText(int index) 
        {
            StringBuilder sb = new StringBuilder();
            float stop = this.Stops[index];
            // Positions run from 0 to 1 and are shown as percentages, e.g. 0.25 as "25%",
            // formatted with the current culture.
            sb.AppendFormat("Position: {0}%", ((stop * 100).ToString()));

            float value;
            bool success = this.TryGetStopValue(stop, out value);
            // The value line is left out when the stop has no entry.
            if (success)
            {
                sb.AppendLine();
                sb.AppendFormat("Value: {0}%", ((value * 100).ToString()));
            }

            return sb.ToString();
            
        }
        #endregion //GetToolTipText

		#region InitializeValues
		/// <summary>
		/// Rebuilds the table to match Stops. Positions already present keep their value, new
		/// positions start at 0, and entries for positions no longer in Stops are dropped.
		/// </summary>
		private void InitializeValues()
		{
			if (this.isInitializeValues)
				return;

			try
			{
				this.isInitializeValues = true;

				// The old table is kept only to copy values across.
				Dictionary<float, float> oldTable = this.valueTable;
				this.valueTable = new Dictionary<float, float>();

				int count = this.Stops.Count;
				for (int i = 0; i < count; i++)
				{
					float stop = this.Stops[i];
					float value;

					if (oldTable != null && oldTable.TryGetValue(stop, out value))
						this.valueTable.Add(stop, value);
					else
						this.valueTable.Add(stop, 0F);
				}
			}
			finally
			{
				this.isInitializeValues = false;
			}

		}
		#endregion //InitializeValues

		#region OnStopsChanged
		/// <summary>
		/// Associate stops with a value.
		/// </summary>
		/// <param name="e"></param>
		protected internal override void OnStopsChanged(StopsChangedEventArgs e)
		{
			// Add, Remove and Clear rebuild the whole table. ValueChange moves the value from the
			// old position to the new one so it follows the dragged stop.
			switch (e.Change)
			{
				case StopsChangedType.Add:
				case StopsChangedType.Remove:
				case StopsChangedType.Clear:
					this.InitializeValues();
					break;
				case StopsChangedType.ValueChange:
					float value;
					bool success = this.valueTable.TryGetValue(e.OldValue, out value);
					if (success)
					{
						this.valueTable.Remove(e.OldValue);
						// Add throws if another entry already uses the new position.
						this.valueTable.Add(e.NewValue, value);
					}

					break;
			}

			// The table is updated first so StopsChanged handlers read the current values.
			base.OnStopsChanged(e);
		} 
		#endregion //OnStopsChanged

		#endregion //Overrides

		#region Internal Methods

		#region SetStopValue
		/// <summary>
		/// Sets the value associated with the specified stop.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="newValue"></param>
		/// <param name="showToolTip"></param>
		internal void SetStopValue(int index, float newValue, bool showToolTip = false)
		{
			float stop = this.Stops[index];
			float oldValue;
			// oldValue is 0 when the stop had no entry.
			this.TryGetStopValue(stop, out oldValue);

			// The indexer adds the entry if it is missing, so this also creates values.
			this.valueTable[stop] = newValue;

			this.RaisePropertyChanged(PropIds.Stops);
			this.OnStopValueChanged(index, oldValue, newValue);

			if (showToolTip)
			{
				this.ShowToolTip(index);
			}
		} 
		#endregion //SetStopValue

		#region TryGetStopValue
		/// <summary>
		/// Tries to return the value associated with the stop thumb at the specified change.
		/// </summary>
		/// <param name="position">The position in the stop area from which to retrieve the value.</param>
		/// <param name="value">The value associated with the stop.</param>
		/// <returns>True if the value has been retrieved</returns>
		internal bool TryGetStopValue(float position, out float value)
		{
			// A missing position returns false with value 0.
			if (this.valueTable == null)
				this.valueTable = new Dictionary<float, float>();

			return this.valueTable.TryGetValue(position, out value);
		} 
		#endregion // TryGetStopValue

		#endregion //Internal Methods

		#region Internal

		#region ControlUIElement

		/// <summary>
		/// Gets the primary UIElement that is used by this control.
		/// </summary>
		protected override ControlUIElementBase ControlUIElement
		{
			get
			{
				// The override makes the control build a FloatStopEditorControlUIElement in place
				// of the base element, so value thumbs are laid out.
				if (this.controlElement == null)
					controlElement = new FloatStopEditorControlUIElement(this);

				return controlElement;
			}
		}
		#endregion //ControlUIElement

		#region ToolTipMargin
		/// <summary>
		/// Overrides the default implementation so that the tooltip has a larger margin.
		/// </summary>
		protected override Padding ToolTipMargin
		{
			get { return new Padding( 11 ); }
		} 
		#endregion //ToolTipMargin

		#region ShowToolTipNearThumb
		/// <summary>
		/// Overrides the default implementation to always return false so the ToolTip is not forced to
		/// appear below or above only to other areas adjacent to the control.
		/// </summary>
		protected internal override bool ShowToolTipNearThumb { get { return false; } }
		#endregion //ShowToolTipNearThumb

		#endregion //Internal

		#region Events

		#region StopValueChanged
		/// <summary>
		/// Occurs when the value associated with a stop has changed.
		/// </summary>
		public event EventHandler<StopValueChangedEventArgs> StopValueChanged;
		/// <summary>
		/// Causes the control to recognize a StopValueChanged event. 
		/// </summary>
		/// <param name="e">An StopValueChangedEventArgs containing the event data.</param>
		protected internal virtual void OnStopValueChanged(StopValueChangedEventArgs e)
		{
			if (this.StopValueChanged != null)
				this.StopValueChanged(this, e);
		}
		/// <summary>
		/// NaN marks a value that was not supplied.
		/// </summary>
		internal void OnStopValueChanged(int index, float oldValue = float.NaN, float newValue = float.NaN)
		{
			this.OnStopValueChanged(new StopValueChangedEventArgs(index, oldValue, newValue));
		} 
		#endregion //StopValueChanged

		#endregion //Events
	}

	#region Event Args

	public class StopValueChangedEventArgs : EventArgs
	{
		#region Constructor
		internal StopValueChangedEventArgs(int index, float oldValue = float.NaN, float newValue = float.NaN)
		{
			this.Index = index;
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}
		#endregion //Constructor

		#region Index
		/// <summary>
		/// The index of the stop whose associated value was modified.
		/// </summary>
		public int Index { get; private set; }
		#endregion //Index

		#region OldValue
		/// <summary>
		/// The old value of the stop.
		/// </summary>
		public float OldValue { get; private set; }
		#endregion //OldValue

		#region NewValue
		/// <summary>
		/// The new value of the stop.
		/// </summary>
		public float NewValue { get; private set; }
		#endregion //NewValue
	}

	#endregion //Event Args
}
