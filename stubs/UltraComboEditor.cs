// Stand-in for the combo editor of the maker's runtime library (Infragistics.Win.UltraWinEditors.UltraComboEditor)
// and its value list (Infragistics.Win.ValueListItem, ValueListItemsCollection, DropDownStyle): a ComboBox
// whose Value is the DataValue of the selected item.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public enum DropDownStyle { DropDown, DropDownList }

	public class ValueListItem
	{
		public object DataValue { get; set; }
		public string DisplayText { get; set; }
		public override string ToString() => this.DisplayText ?? this.DataValue?.ToString() ?? string.Empty;
	}

	// Mirrors its items into the combo box's list.
	public class ValueListItemsCollection : Collection<ValueListItem>
	{
		private readonly ComboBox.ObjectCollection list;

		internal ValueListItemsCollection(ComboBox.ObjectCollection list) { this.list = list; }

		protected override void InsertItem(int index, ValueListItem item)
		{
			base.InsertItem(index, item);
			this.list.Insert(index, item);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			this.list.Clear();
		}
	}
}

namespace Infragistics.Win.UltraWinEditors
{
	public class UltraComboEditor : ComboBox, ISupportInitialize
	{
		public UltraComboEditor() { this.Items = new ValueListItemsCollection(base.Items); }

		public new ValueListItemsCollection Items { get; }

		public new DropDownStyle DropDownStyle
		{
			get => base.DropDownStyle == ComboBoxStyle.DropDownList ? Win.DropDownStyle.DropDownList : Win.DropDownStyle.DropDown;
			set => base.DropDownStyle = value == Win.DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
		}

		[Browsable(false)]
		public object Value
		{
			get => (this.SelectedItem as ValueListItem)?.DataValue;
			set => this.SelectedItem = this.Items.FirstOrDefault(item => Equals(item.DataValue, value));
		}

		public event EventHandler ValueChanged;

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			this.ValueChanged?.Invoke(this, e);
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}
}
