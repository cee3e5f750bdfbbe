using System;

namespace Infragistics.Win.Design.StopEditor
{
	#region Delegates

	/// <summary>
	/// Handles the ThumbActivated event of a <see cref="StopEditorControl"/>.
	/// </summary>
	public delegate void ThumbActivatedHandler(object sender, ThumbActivatedEventArgs e);

	/// <summary>
	/// Handles the StopsChanged event of a <see cref="StopEditorControl"/>.
	/// </summary>
	public delegate void StopsChangedHandler(object sender, StopsChangedEventArgs e);

	#endregion //Delegates

	#region StopsChangedType
	/// <summary>
	/// The kind of change made to the stops.
	/// </summary>
	public enum StopsChangedType
	{
		/// <summary>A stop was added.</summary>
		Add,
		/// <summary>A stop was removed.</summary>
		Remove,
		/// <summary>All stops were removed.</summary>
		Clear,
		/// <summary>A stop moved to another position.</summary>
		ValueChange
	}
	#endregion //StopsChangedType

	#region Event Args

	/// <summary>
	/// Event data of the ThumbActivated event.
	/// </summary>
	public class ThumbActivatedEventArgs : EventArgs
	{
		internal ThumbActivatedEventArgs(int index, float value)
		{
			this.Index = index;
			this.Value = value;
		}

		/// <summary>
		/// The index of the activated thumb, or -1.
		/// </summary>
		public int Index { get; private set; }

		/// <summary>
		/// The position of the activated thumb's stop.
		/// </summary>
		public float Value { get; private set; }
	}

	/// <summary>
	/// Event data of the StopsChanged event.
	/// </summary>
	public class StopsChangedEventArgs : EventArgs
	{
		internal StopsChangedEventArgs(StopsChangedType change, float oldValue, float newValue)
		{
			this.Change = change;
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}

		/// <summary>
		/// The kind of change.
		/// </summary>
		public StopsChangedType Change { get; private set; }

		/// <summary>
		/// The position before the change, or NaN.
		/// </summary>
		public float OldValue { get; private set; }

		/// <summary>
		/// The position after the change, or NaN.
		/// </summary>
		public float NewValue { get; private set; }
	}

	#endregion //Event Args
}
