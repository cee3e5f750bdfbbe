// Stand-in for the editor controls of the maker's runtime library (Infragistics.Win.UltraWinEditors)
// and the peek button provider (Infragistics.Win.Peek): only what the collection editors in src/ use.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
	public class EditorButton
	{
		public string Key { get; set; }
		public string Text { get; set; }
		public override string ToString() => this.GetType().Name + (string.IsNullOrEmpty(this.Key) ? "" : ": " + this.Key);
	}

	public class DropDownEditorButton : EditorButton { }
	public class AutoRepeatEditorButton : EditorButton { }
	public class SpinEditorButton : EditorButton { }
	public class StateEditorButton : EditorButton { public bool Checked { get; set; } }

	public class EditorButtonsCollection : Collection<EditorButton> { }

	public class UltraTextEditor : TextBox
	{
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("Infragistics.Win.UltraWinEditors.EditorButtonsCollectionEditor, Infragistics.Win.Design", typeof(UITypeEditor))]
		public EditorButtonsCollection ButtonsLeft { get; } = new EditorButtonsCollection();

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("Infragistics.Win.UltraWinEditors.EditorButtonsCollectionEditor, Infragistics.Win.Design", typeof(UITypeEditor))]
		public EditorButtonsCollection ButtonsRight { get; } = new EditorButtonsCollection();
	}
}

namespace Infragistics.Win.Peek
{
	using Infragistics.Win.UltraWinEditors;

	public class PeekCaptionEditorButton : EditorButton { }

	public class UltraPeekButtonProvider : Component
	{
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("Infragistics.Win.Peek.PeekCaptionButtonsCollectionEditor, Infragistics.Win.Design", typeof(UITypeEditor))]
		public EditorButtonsCollection PeekCaptionButtons { get; } = new EditorButtonsCollection();
	}
}
