// Stand-in for the property-change notification of the maker's runtime library
// (Infragistics.Shared.PropChangeInfo, SubObjectBase and Infragistics.Win.PropertyChangedEventArgs).
using System;

namespace Infragistics.Shared
{
	public class PropChangeInfo
	{
		public PropChangeInfo(object source, object propId, PropChangeInfo trigger)
		{
			this.Source = source;
			this.PropId = propId;
			this.Trigger = trigger;
		}

		public object Source { get; }
		public object PropId { get; }
		public PropChangeInfo Trigger { get; }

		// The link of the chain (this one or one that triggered it) with the given property id.
		public PropChangeInfo FindPropId(object propId)
		{
			for (PropChangeInfo info = this; info != null; info = info.Trigger)
				if (Equals(info.PropId, propId))
					return info;
			return null;
		}
	}

	public delegate void SubObjectPropChangeEventHandler(PropChangeInfo propChange);

	// An object that reports its changes, and those of its sub-objects, to whoever listens.
	public abstract class SubObjectBase
	{
		public event SubObjectPropChangeEventHandler SubObjectPropChanged;

		protected void NotifyPropChange(object propId, PropChangeInfo trigger = null)
			=> this.SubObjectPropChanged?.Invoke(new PropChangeInfo(this, propId, trigger));
	}
}

namespace Infragistics.Win
{
	using Infragistics.Shared;

	public class PropertyChangedEventArgs : EventArgs
	{
		public PropertyChangedEventArgs(PropChangeInfo changeInfo) { this.ChangeInfo = changeInfo; }
		public PropChangeInfo ChangeInfo { get; }
	}

	public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);
}
