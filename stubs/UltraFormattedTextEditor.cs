// Stand-in for the formatted text editor of the maker's runtime library (Infragistics.Win.FormattedLinkLabel:
// UltraFormattedTextEditor, ParsedFormattedTextValue, CaretUIElement) and the appearance's font data
// (Infragistics.Win), written from SqlEditor. The editor lays its coloured runs out as elements, draws a
// caret, takes typed characters and the caret keys.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public partial class Appearance
	{
		public FontData FontData { get; } = new FontData();
	}

	public partial class FontData
	{
		public string Name { get; set; }
		public float SizeInPoints { get; set; }
	}
}

namespace Infragistics.Win.LookAndFeel
{
	// SqlEditor names this namespace in a using directive and uses nothing of it.
	internal static class NamespaceHolder
	{
	}
}

namespace Infragistics.Win.FormattedLinkLabel
{
	public class FormattedTextRun
	{
		public FormattedTextRun(string text, Color color) { this.Text = text; this.Color = color; }
		public string Text { get; set; }
		public Color Color { get; }
	}

	// The markup: spans, each with an optional colour style; &lt; &gt; &amp; and &edsp; (a space) in their text.
	public class ParsedFormattedTextValue
	{
		/// <summary>
		/// Only span tags with an optional colour style are read in this stub. Any other tag, such
		/// as &lt;b&gt; or &lt;br/&gt;, falls to the text group and shows as literal characters.
		/// The library's parser, by contrast, understands the full formatted-text markup.
		/// </summary>
		private static readonly Regex Markup = new Regex("<span(?: style=\"color:(?<color>#[0-9A-Fa-f]{6})\")?>|</span>|(?<text>[^<]+|<)");

		public ParsedFormattedTextValue(string value)
		{
			Color color = Color.Empty;
			foreach (Match match in Markup.Matches(value))
			{
				if (match.Groups["text"].Success)
					this.Runs.Add(new FormattedTextRun(match.Value.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&edsp;", " ").Replace("&amp;", "&"), color));
				else
					color = match.Groups["color"].Success ? ColorTranslator.FromHtml(match.Groups["color"].Value) : Color.Empty;
			}
		}

		public List<FormattedTextRun> Runs { get; } = new List<FormattedTextRun>();

		public override string ToString() => string.Concat(this.Runs.Select(run => run.Text));
	}

	/// <summary>
	/// This stub's EditInfo keeps only a caret position, with no selection length. The library's
	/// EditInfo also tracks a selection and offers operations such as cut, copy and paste.
	/// </summary>
	public class EditInfo
	{
		private readonly UltraFormattedTextEditor editor;
		private int selectionStart;

		internal EditInfo(UltraFormattedTextEditor editor) { this.editor = editor; }

		public int SelectionStart
		{
			get => this.selectionStart;
			set
			{
				this.selectionStart = Math.Max(0, Math.Min(value, this.editor.Text.Length));
				this.editor.UIElement.DirtyChildElements(true);
			}
		}
	}

	public class UltraFormattedTextEditor : UltraControlBase, IUltraControl
	{
		private const int WM_CHAR = 0x0102;
		private readonly FormattedTextEditorUIElement element;
		private ParsedFormattedTextValue value = new ParsedFormattedTextValue(string.Empty);
		private string text = string.Empty;
		private Font textFont;

		public UltraFormattedTextEditor()
		{
			this.element = new FormattedTextEditorUIElement(this);
			this.EditInfo = new EditInfo(this);
			this.Cursor = Cursors.IBeam;
		}

		protected override ControlUIElementBase ControlUIElement => this.element;

		public Appearance Appearance { get; } = new Appearance();
		public EditInfo EditInfo { get; }
		public IUIElementCreationFilter CreationFilter { get; set; }
		public IUIElementDrawFilter DrawFilter { get; set; }

		internal Font TextFont => this.textFont ?? (this.textFont = new Font(this.Appearance.FontData.Name ?? this.Font.Name, this.Appearance.FontData.SizeInPoints > 0 ? this.Appearance.FontData.SizeInPoints : this.Font.SizeInPoints));

		public ParsedFormattedTextValue Value
		{
			get => this.value;
			set
			{
				this.value = value;
				this.OnValueChanged();
			}
		}

		public override string Text
		{
			get => this.text;
			set
			{
				this.value = new ParsedFormattedTextValue(string.Empty);
				this.value.Runs.Add(new FormattedTextRun(value ?? string.Empty, Color.Empty));
				this.OnValueChanged();
			}
		}

		private void OnValueChanged()
		{
			this.text = this.value.ToString();
			this.EditInfo.SelectionStart = this.EditInfo.SelectionStart;
			this.OnTextChanged(EventArgs.Empty);
		}

		// Replaces length characters at index with the inserted text, in the run that holds the index
		// (an insertion at the end of a run extends it), and puts the caret after the insertion.
		private void Edit(int index, int length, string insert)
		{
			List<FormattedTextRun> runs = this.value.Runs;
			if (runs.Count == 0)
				runs.Add(new FormattedTextRun(string.Empty, Color.Empty));
			int start = 0;
			foreach (FormattedTextRun run in runs)
			{
				int end = start + run.Text.Length;
				if (index < end || (index == end && length == 0))
				{
					run.Text = run.Text.Remove(index - start, length).Insert(index - start, insert);
					break;
				}
				start = end;
			}
			runs.RemoveAll(run => run.Text.Length == 0);
			this.text = this.value.ToString();
			this.EditInfo.SelectionStart = index + insert.Length;
			this.OnTextChanged(EventArgs.Empty);
		}

		protected override bool IsInputKey(Keys keyData)
			=> keyData == Keys.Left || keyData == Keys.Right || keyData == Keys.Home || keyData == Keys.End || base.IsInputKey(keyData);

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			int caret = this.EditInfo.SelectionStart;
			switch (e.KeyCode)
			{
				case Keys.Left: this.EditInfo.SelectionStart = caret - 1; break;
				case Keys.Right: this.EditInfo.SelectionStart = caret + 1; break;
				case Keys.Home: this.EditInfo.SelectionStart = 0; break;
				case Keys.End: this.EditInfo.SelectionStart = this.text.Length; break;
				case Keys.Delete:
					if (caret < this.text.Length)
						this.Edit(caret, 1, string.Empty);
					break;
			}
		}

		// A typed character goes into the text once its key press has been raised and left unhandled.
		protected override bool ProcessKeyEventArgs(ref Message m)
		{
			bool handled = base.ProcessKeyEventArgs(ref m);
			if (handled || m.Msg != WM_CHAR)
				return handled;
			char c = (char)m.WParam.ToInt64();
			int caret = this.EditInfo.SelectionStart;
			if (c == '\b' && caret > 0)
				this.Edit(caret - 1, 1, string.Empty);
			else if (!char.IsControl(c))
				this.Edit(caret, 0, c.ToString());
			return true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.Focus();
			base.OnMouseDown(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			this.Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			this.Invalidate();
		}

		AppStyling.ComponentRole IUltraControl.ComponentRole => null;
		IUIElementCursorFilter IUltraControl.CursorFilter => null;
		Cursor IUltraControl.DefaultCursor => Cursors.IBeam;
		void IUltraControl.FireMouseEnterElement(UIElementEventArgs e) { }
		void IUltraControl.FireMouseLeaveElement(UIElementEventArgs e) { }
		bool IUltraControl.IsFlatMode => false;
		ISelectionManager IUltraControl.SelectionManager => null;
		bool IUltraControl.SupportThemes => false;
	}

	// Lays the runs out left to right, wrapping between runs and after a line break, and puts the caret after the character before it.
	public class FormattedTextEditorUIElement : ControlUIElementBase
	{
		internal static readonly StringFormat Format = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap };

		internal FormattedTextEditorUIElement(UltraFormattedTextEditor editor) : base(editor, editor) { this.BorderStyle = UIElementBorderStyle.Solid; }

		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps) => appearance.BackColor = SystemColors.Window;

		protected override void PositionChildElements()
		{
			UltraFormattedTextEditor editor = (UltraFormattedTextEditor)this.Control;
			Font font = editor.TextFont;
			Rectangle inside = Rectangle.Inflate(this.RectInsideBorders, -2, -2);
			Point at = inside.Location;
			int start = 0, caret = editor.EditInfo.SelectionStart;
			Rectangle caretRect = new Rectangle(at, new Size(1, font.Height));
			this.childElementsCollection = new UIElementsCollection();
			Graphics graphics = DrawUtility.GetCachedGraphics(editor);
			try
			{
				foreach (FormattedTextRun run in editor.Value.Runs)
				{
					int width = Measure(graphics, run.Text, font);
					if (at.X + width > inside.Right && at.X > inside.X)
						at = new Point(inside.X, at.Y + font.Height);
					this.ChildElements.Add(new FormattedTextRunUIElement(this, run, start) { Rect = new Rectangle(at, new Size(width, font.Height)) });
					if (caret >= start && caret <= start + run.Text.Length)
						caretRect.Location = new Point(at.X + Measure(graphics, run.Text.Substring(0, caret - start), font), at.Y);
					at.X += width;
					if (run.Text.EndsWith("\n"))
						at = new Point(inside.X, at.Y + font.Height);
					start += run.Text.Length;
				}
			}
			finally
			{
				DrawUtility.ReleaseCachedGraphics(graphics);
			}
			this.ChildElements.Add(new CaretUIElement(this) { Rect = caretRect });
		}

		private static int Measure(Graphics graphics, string text, Font font) => (int)Math.Ceiling(graphics.MeasureString(text, font, PointF.Empty, Format).Width);
	}

	public class FormattedTextRunUIElement : UIElement
	{
		internal FormattedTextRunUIElement(UIElement parent, FormattedTextRun run, int start) : base(parent) { this.PrimaryContext = run; this.Start = start; }

		public FormattedTextRun Run => (FormattedTextRun)this.PrimaryContext;
		public int Start { get; }

		protected override void DrawForeground(ref UIElementDrawParams drawParams)
		{
			using (Brush brush = new SolidBrush(this.Run.Color.IsEmpty ? this.Control.ForeColor : this.Run.Color))
				drawParams.Graphics.DrawString(this.Run.Text, ((UltraFormattedTextEditor)this.Control).TextFont, brush, this.Rect.Location, FormattedTextEditorUIElement.Format);
		}
	}

	public class CaretUIElement : UIElement
	{
		public CaretUIElement(UIElement parent) : base(parent) { }

		protected override void DrawForeground(ref UIElementDrawParams drawParams)
		{
			if (this.Control.Focused)
				drawParams.Graphics.FillRectangle(SystemBrushes.WindowText, this.Rect);
		}
	}
}
