using System;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.Win.Design.Carousel
{
	/// <summary>
	/// An editor of whole numbers between a minimum and a maximum, with spin buttons; an emptied text
	/// takes the default value.
	/// </summary>
	internal class IntTextEditor : NumericUpDown
	{
		#region Members

		private bool isSettingValue;

		#endregion //Members

		#region Properties

		/// <summary>
		/// Gets or sets the value an emptied text takes.
		/// </summary>
		public int DefaultValue { get; set; }

		/// <summary>
		/// Gets or sets the smallest value.
		/// </summary>
		public int MinValue
		{
			get { return (int)this.Minimum; }
			set { this.SetQuietly(() => this.Minimum = value); }
		}

		/// <summary>
		/// Gets or sets the largest value.
		/// </summary>
		public int MaxValue
		{
			get { return (int)this.Maximum; }
			set { this.SetQuietly(() => this.Maximum = value); }
		}

		/// <summary>
		/// Gets or sets the value; setting it does not raise <see cref="IntValueChanged"/>.
		/// </summary>
		public int IntValue
		{
			get { return (int)this.Value; }
			set { this.SetQuietly(() => this.Value = Math.Max(this.Minimum, Math.Min(this.Maximum, value))); }
		}

		/// <summary>
		/// Gets or sets the draw filter of the editor's elements.
		/// </summary>
		public IUIElementDrawFilter DrawFilter { get; set; }

		#endregion //Properties

		#region Events

		/// <summary>
		/// Occurs when the user changes the value.
		/// </summary>
		public event EventHandler IntValueChanged;

		#endregion //Events

		#region Methods

		private void SetQuietly(Action set)
		{
			this.isSettingValue = true;
			try
			{
				set();
			}
			finally
			{
				this.isSettingValue = false;
			}
		}

		/// <summary>
		/// Raises <see cref="IntValueChanged"/> when the user changed the value.
		/// </summary>
		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);

			if (!this.isSettingValue && this.IntValueChanged != null)
				this.IntValueChanged(this, e);
		}

		/// <summary>
		/// Puts the default value in an emptied text before the text is read.
		/// </summary>
		protected override void ValidateEditText()
		{
			if (this.Text.Trim().Length == 0)
				this.Text = this.DefaultValue.ToString(CultureInfo.CurrentCulture);

			base.ValidateEditText();
		}

		#endregion //Methods
	}
}
