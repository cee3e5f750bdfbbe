#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers.SqlEditor;
using Infragistics.Win.FormattedLinkLabel;

#endregion Using directives

namespace Infragistics.Win.Design.SqlEditor
{
    /// <summary>
    /// Adds an element over the token at each parse error's place in the SqlEditor's text.
    /// </summary>
    internal class ParseErrorCreationFilter : IUIElementCreationFilter
    {
        #region Members

        private SqlEditor editor;
        private IEnumerable<ParseError> errors;

        #endregion Members

        #region Constructor

        public ParseErrorCreationFilter(SqlEditor editor, IEnumerable<ParseError> errors)
        {
            this.editor = editor;
            this.errors = errors;
        }

        #endregion Constructor

        #region IUIElementCreationFilter implementation

        public bool BeforeCreateChildElements(UIElement parent)
        {
            return false;
        }

        // the token that starts last at or before the error's offset holds it (an error at the end of the text marks the last token)
        public void AfterCreateChildElements(UIElement parent)
        {
            if (parent != this.editor.UIElement)
                return;

            List<FormattedTextRunUIElement> tokens = parent.ChildElements.OfType<FormattedTextRunUIElement>().ToList();

            foreach (ParseError error in this.errors)
            {
                FormattedTextRunUIElement token = tokens.LastOrDefault(element => element.Start <= error.Offset);

                if (token != null)
                    parent.ChildElements.Add(new ParseErrorUIElement(parent, error) { Rect = token.Rect });
            }
        }

        #endregion IUIElementCreationFilter implementation
    }

    /// <summary>
    /// Marks the place of a parse error; its context is the error.
    /// </summary>
    internal class ParseErrorUIElement : UIElement
    {
        public ParseErrorUIElement(UIElement parent, ParseError error)
            : base(parent)
        {
            this.PrimaryContext = error;
        }
    }
}
