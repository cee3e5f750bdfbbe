// Stand-in for the status bar of the maker's runtime library (Infragistics.Win.UltraWinStatusBar):
// UltraStatusBar, its panels collection and panel, only what the status bar designer in src/ uses.
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinStatusBar
{
	public enum ViewStyle { Standard, Office2007 }

	public enum StatusBarPropertyIds { Panels, ProcessingKey }

	[Designer("Infragistics.Win.UltraWinStatusBar.Design.UltraStatusBarDesigner, Infragistics.Win.Design")]
	public class UltraStatusBar : Control
	{
		public ViewStyle ViewStyle { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("Infragistics.Win.UltraWinStatusBar.Design.PanelsCollectionEditor, Infragistics.Win.Design", typeof(UITypeEditor))]
		public UltraStatusPanelsCollection Panels { get; } = new UltraStatusPanelsCollection();
	}

	public class UltraStatusPanel : SubObjectBase
	{
		private string key;

		public string Key
		{
			get => this.key;
			set
			{
				if (this.key == value)
					return;
				this.key = value;
				this.NotifyPropChange(StatusBarPropertyIds.ProcessingKey);
			}
		}
	}

	// Passes each panel's changes on as its own, with the panel's change as the trigger.
	public class UltraStatusPanelsCollection : SubObjectBase, IList
	{
		private readonly ArrayList panels = new ArrayList();

		public object[] All => this.panels.ToArray();
		public UltraStatusPanel this[int index] => (UltraStatusPanel)this.panels[index];
		object IList.this[int index] { get => this.panels[index]; set => throw new System.NotSupportedException(); }
		public int Count => this.panels.Count;
		bool IList.IsFixedSize => false;
		bool IList.IsReadOnly => false;
		bool ICollection.IsSynchronized => false;
		object ICollection.SyncRoot => this;

		public int Add(object value)
		{
			this.Insert(this.Count, value);
			return this.Count - 1;
		}

		public void Insert(int index, object value)
		{
			((UltraStatusPanel)value).SubObjectPropChanged += this.OnPanelPropChanged;
			this.panels.Insert(index, value);
		}

		public void RemoveAt(int index)
		{
			this[index].SubObjectPropChanged -= this.OnPanelPropChanged;
			this.panels.RemoveAt(index);
		}

		public void Remove(object value)
		{
			int index = this.IndexOf(value);
			if (index >= 0)
				this.RemoveAt(index);
		}

		public void Clear()
		{
			while (this.Count > 0)
				this.RemoveAt(0);
		}

		public bool Contains(object value) => this.panels.Contains(value);
		public int IndexOf(object value) => this.panels.IndexOf(value);
		public void CopyTo(System.Array array, int index) => this.panels.CopyTo(array, index);
		public IEnumerator GetEnumerator() => this.panels.GetEnumerator();

		private void OnPanelPropChanged(PropChangeInfo propChange) => this.NotifyPropChange(StatusBarPropertyIds.Panels, propChange);
	}
}
