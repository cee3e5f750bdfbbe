using System;
using System.Collections.Generic;

namespace Infragistics.Win.Design.StopEditor
{
	/// <summary>
	/// The stop positions of a <see cref="StopEditorControl"/>: unique values between 0 and 1 kept in ascending order.
	/// </summary>
	public class StopsCollection
	{
		#region Private Members

		private readonly StopEditorControl owner;
		private readonly List<float> stops = new List<float>();

		#endregion //Private Members

		#region Constructor
		internal StopsCollection(StopEditorControl owner)
		{
			this.owner = owner;
		}
		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets the number of stops.
		/// </summary>
		public int Count
		{
			get { return this.stops.Count; }
		}

		/// <summary>
		/// Gets the index of the last stop, or -1 when there are no stops.
		/// </summary>
		public int LastIndex
		{
			get { return this.stops.Count - 1; }
		}

		/// <summary>
		/// Gets or sets the position of the stop at the specified index. The stop moves to the index that
		/// keeps the positions in ascending order; a position another stop has is refused.
		/// </summary>
		public float this[int index]
		{
			get { return this.stops[index]; }
			set
			{
				float oldValue = this.stops[index];
				if (value == oldValue)
					return;

				StopsCollection.VerifyPosition(value);
				if (this.stops.Contains(value))
					throw new ArgumentException("A stop already exists at this position.", "value");

				this.stops.RemoveAt(index);
				this.stops.Insert(~this.stops.BinarySearch(value), value);
				this.OnChanged(StopsChangedType.ValueChange, oldValue, value);
			}
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Adds a stop at the specified position.
		/// </summary>
		/// <param name="value">A position between 0 and 1.</param>
		/// <returns>The index of the stop; when a stop already has the position, its index and nothing is added.</returns>
		public int Add(float value)
		{
			StopsCollection.VerifyPosition(value);

			int index = this.stops.BinarySearch(value);
			if (index >= 0)
				return index;

			index = ~index;
			this.stops.Insert(index, value);
			this.OnChanged(StopsChangedType.Add, float.NaN, value);
			return index;
		}

		/// <summary>
		/// Returns the index of the stop at the specified position, or -1.
		/// </summary>
		public int IndexOf(float value)
		{
			return this.stops.IndexOf(value);
		}

		/// <summary>
		/// Removes the stop at the specified index.
		/// </summary>
		public void RemoveAt(int index)
		{
			float oldValue = this.stops[index];
			this.stops.RemoveAt(index);
			this.OnChanged(StopsChangedType.Remove, oldValue, float.NaN);
		}

		/// <summary>
		/// Removes all stops.
		/// </summary>
		public void Clear()
		{
			this.stops.Clear();
			this.OnChanged(StopsChangedType.Clear, float.NaN, float.NaN);
		}

		private void OnChanged(StopsChangedType change, float oldValue, float newValue)
		{
			this.owner.OnStopsChanged(change, oldValue, newValue);
			this.owner.DirtyElement();
		}

		private static void VerifyPosition(float value)
		{
			if (!(value >= 0F && value <= 1F))
				throw new ArgumentOutOfRangeException("value");
		}

		#endregion //Methods
	}
}
