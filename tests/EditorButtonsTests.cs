/*
 * Checks which button types are offered by two design-time collection editors: the one for an
 * editor's buttons and the one for a peek provider's caption buttons. It also checks that each
 * offered type can be created and stored. AddEachOfferedType calls the editor's NewItemTypes,
 * CreateInstance and SetItems in the order the collection editor dialog would.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using Infragistics.Win.Peek;
using Infragistics.Win.UltraWinEditors;
using Xunit;

namespace Infragistics.Win.Design.Tests
{
	public class EditorButtonsTests
	{
		/// <summary>
		/// Listed in the order the editors are expected to offer them; the assertions compare
		/// sequences, so order matters.
		/// </summary>
		private static readonly Type[] EditorButtonTypes = { typeof(EditorButton), typeof(DropDownEditorButton), typeof(AutoRepeatEditorButton), typeof(SpinEditorButton), typeof(StateEditorButton) };

		// Opens the property's editor as the property grid does, and adds one item of each offered type.
		private static Type[] AddEachOfferedType(object component, string propertyName, IList collection)
		{
			var editor = TypeDescriptor.GetProperties(component)[propertyName].GetEditor(typeof(UITypeEditor));
			var types = (Type[])TestHost.Call(editor, "NewItemTypes");
			var items = types.Select(t => TestHost.Call(editor, "CreateInstance", t)).ToArray();
			TestHost.Call(editor, "SetItems", collection, items);
			// The collection must hold one item per offered type, in the same order.
			Assert.Equal(types, collection.Cast<object>().Select(i => i.GetType()));
			return types;
		}

		[Fact]
		public void EditorButtonsCollectionEditorOffersAndAddsTheFiveButtonTypes()
		{
			using (var host = new TestHost())
			{
				var editor = host.Create<UltraTextEditor>();
				Assert.Equal(EditorButtonTypes, AddEachOfferedType(editor, "ButtonsRight", editor.ButtonsRight));
			}
		}

		[Fact]
		public void PeekCaptionButtonsCollectionEditorOffersThePeekButtonFirst()
		{
			using (var host = new TestHost())
			{
				var provider = host.Create<UltraPeekButtonProvider>();
				// The peek provider's editor offers PeekCaptionEditorButton ahead of the five
				// general button types.
				Assert.Equal(new[] { typeof(PeekCaptionEditorButton) }.Concat(EditorButtonTypes), AddEachOfferedType(provider, "PeekCaptionButtons", provider.PeekCaptionButtons));
			}
		}
	}
}
