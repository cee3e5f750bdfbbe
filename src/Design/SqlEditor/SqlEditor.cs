/*
 * Provides the SQL text editor control: a formatted text editor that passes its key and text
 * events on to ISqlEditor subscribers, redraws parsed tokens as styled span markup and marks parse
 * errors through creation and draw filters. Parse results and errors can arrive off the UI thread;
 * when the caller says so, they are marshalled back with BeginInvoke before the display changes.
 * Re-rendering sets Value while suspendTextChanged is raised, so the editor's own reformatting is
 * not reported as a text change. The parser is a TSqlParserWrapper created once per editor on
 * first request.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.LookAndFeel;

using Infragistics.Designers.SqlEditor;
using Infragistics.Win.Design.Internal;

#endregion Using directives

namespace Infragistics.Win.Design.SqlEditor
{
[ToolboxItem(false)]
internal class SqlEditor : UltraFormattedTextEditor, ISqlEditor, ISqlErrorConsumer
{
	#region Constructor

    public SqlEditor()
        : base()
	{
		// set up a default font
		//
		this.Appearance.FontData.Name					= "Lucida Console";
		this.Appearance.FontData.SizeInPoints			= 10;
	}
	#endregion Constructor

	#region Members
	/// <summary>
	/// Raised only around the Value assignment in CreateFormattedTextRun; while it is true,
	/// OnTextChanged skips SqlEditorTextChanged.
	/// </summary>
	private bool								suspendTextChanged			= false;
    private TSqlParserWrapper                   parser                      = null;

	#endregion Members

	#region Events
	internal event SqlEditorTextChangedHandler SqlEditorTextChanged;
	internal event SqlEditorKeyDownHandler     SqlEditorKeyDown;
	internal event SqlEditorKeyPressHandler    SqlEditorKeyPress;

	#endregion Events

	#region Overrides

	/// <summary>
	/// While the autocomplete list is open, navigation and editing keys are claimed as input keys,
	/// so they reach the key handlers here instead of the form's dialog-key handling. With the list
	/// closed, Return and Escape are given up so the form can process them.
	/// </summary>
	protected override bool IsInputKey(Keys keyData)
	{
		if (this.AutoCompleteProvider != null &&
			this.AutoCompleteProvider.IsDroppedDown &&
			(Keys.Up == keyData ||
			Keys.Down == keyData ||
			Keys.Back == keyData ||
			Keys.Escape == keyData ||
			Keys.Tab == keyData ||
			Keys.Delete == keyData ||
			Keys.PageDown == keyData ||
			Keys.PageUp == keyData ||
			Keys.Home == keyData ||
			Keys.End == keyData ||
			Keys.Enter == keyData ||
			Keys.Return == keyData))
		{
			return true;
		}
		else
		{
			if (Keys.Return == keyData ||
				Keys.Escape == keyData)
			{
				//we need to disable here to not consume these key
				return false;
			}
		}
		return base.IsInputKey(keyData);
	}

	protected override void OnKeyDown(KeyEventArgs e)
	{
		if (this.SqlEditorKeyDown != null) 
		{
			SqlEditorKeyDownEventArgs eventArgs = new SqlEditorKeyDownEventArgs(e.KeyValue, (int)e.Modifiers);
			this.SqlEditorKeyDown(this, eventArgs);						

			// The subscriber's Handled value replaces e.Handled, and when it is true the base
			// OnKeyDown is skipped.
			e.Handled = eventArgs.Handled;			
        }
		if (!e.Handled)
		    base.OnKeyDown(e);
	}

	protected override void OnKeyPress(KeyPressEventArgs e) 
	{
		if (this.SqlEditorKeyPress != null)
		{
			SqlEditorKeyPressEventArgs eventArgs = new SqlEditorKeyPressEventArgs(e.KeyChar);
			// Subscribers are only notified; unlike OnKeyDown, the base handler always runs
			// afterwards.
			this.SqlEditorKeyPress(this, eventArgs);						
		}
		base.OnKeyPress(e);
	}

	protected override void OnTextChanged(EventArgs e)
	{
		// Base handling runs first; subscribers then get the current Text unless a re-render is in
		// progress.
		base.OnTextChanged(e);

		if (!this.suspendTextChanged && this.SqlEditorTextChanged != null)
		{
			this.SqlEditorTextChanged(this, new SqlEditorTextChangedEventArgs(this.Text));
		}
	}

	public Point CaretLocation
	{
		get
		{
			// Returns the caret element's top-left corner in screen coordinates, or Point.Empty
			// when there is no UI element or no caret element.
			CaretUIElement	caretUIElement = this.UIElement != null ? this.UIElement.GetDescendant( typeof( CaretUIElement ) ) as CaretUIElement : null;
			return caretUIElement == null 
				? Point.Empty 
				: this.PointToScreen(caretUIElement.Rect.Location);
		}
	}

	#endregion Overrides

    #region AutoCompleteProvider

    internal IAutoCompleteProvider AutoCompleteProvider { get; set; }

    #endregion AutoCompleteProvider

    #region Methods

    /// <summary>
    /// Delegate types used with BeginInvoke to run ShowErrors and CreateFormattedTextRun on the
    /// control's thread.
    /// </summary>
    private delegate void ParseErrorMarshaller(IEnumerable<ParseError> errors);
    private delegate void ParseTokenMarshaller(IList<ParseToken> nodes);

    #endregion Methods

    #region ISqlEditor implementation

    void ISqlEditor.ClearText()
    {
        this.Text = string.Empty;
    }

    event SqlEditorTextChangedHandler ISqlEditor.TextChanged
    {
        add { this.SqlEditorTextChanged += value; }
        remove { this.SqlEditorTextChanged -= value; }
    }

	event SqlEditorKeyDownHandler ISqlEditor.KeyDown
	{
		add { this.SqlEditorKeyDown += value; }
		remove { this.SqlEditorKeyDown -= value; }
	}

    event SqlEditorKeyPressHandler ISqlEditor.KeyPress
	{
		add { this.SqlEditorKeyPress += value; }
		remove { this.SqlEditorKeyPress -= value; }
	}

    void ISqlEditor.OnParseComplete(ParseResult result, bool invokeRequired)
    {
        // BeginInvoke queues the formatting on the UI thread and returns at once, so the text may
        // not be reformatted yet when this method returns.
        if (invokeRequired)
        {
            ParseTokenMarshaller callback = new ParseTokenMarshaller(this.CreateFormattedTextRun);
            this.BeginInvoke(callback, result.TokenStream);
            return;
        }

        this.CreateFormattedTextRun(result.TokenStream);
    }

    private void CreateFormattedTextRun(IList<ParseToken> tokens)
    {
        StringBuilder        xml             = new StringBuilder();
        string                type            = null;
        string                text            = null;
        string                htmlToken        = null;

        foreach (ParseToken token in tokens)
        {
            // Tokens after the first EndOfFile token are not rendered.
            type = token.TokenType;
            
            //just abandon what's left - this is an optimization.
            if (type == "EndOfFile")
                break;

            text = token.Text;

            //note the XML parser that ships with the link label is wicked stupid
            //
            text = text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");

            // Tokens with leading or trailing white space get a plain span with their spaces and
            // tabs replaced. This check comes first, so such a token is never coloured even if its
            // type matches a branch below.
            if (ConvertWhiteSpace(text, out htmlToken))
            {
                xml.AppendFormat("<span>{0}</span>", htmlToken);
            }
            else if (type == "AsciiStringLiteral")
            {
                xml.AppendFormat("<span style=\"color:#800000\">{0}</span>", text);
            }
            else if (type == "Identifier" || type == "QuotedIdentifier")
            {
                xml.AppendFormat("<span style=\"color:#008080\">{0}</span>", text);
            }
            else if (SqlParser.IsKeyword(type))
            {
                // the keywords tokens are all different... just make them upper all the time
                // this's better than a giant switch statement to format the text
                text = text.ToUpper();
                xml.AppendFormat("<span style=\"color:#0000FF\">{0}</span>", text);
            }
            else
            {
                xml.AppendFormat("<span>{0}</span>", text);
            }
        }

        // The selection start is saved before Value is replaced and restored in finally, so the
        // caret offset is put back even if the assignment throws.
        int caretPos = this.EditInfo.SelectionStart;
        try
        {
            // Blocks SqlEditorTextChanged for the programmatic Value change; it is reset in
            // finally, so later user edits are reported again.
            this.suspendTextChanged = true;

            this.Value = new ParsedFormattedTextValue(xml.ToString());
        }
        finally
        {
            this.suspendTextChanged = false;
            this.EditInfo.SelectionStart = caretPos;
        }
    }

    /// <summary>
    /// Returns false when Trim leaves the length unchanged, that is, when there is no leading or
    /// trailing white space. For " AND" the trimmed length is 3 against 4, so every space or tab
    /// becomes &amp;edsp; and the result is "&amp;edsp;AND". A token with only inner spaces, such
    /// as 'a b', keeps its length and returns false.
    /// </summary>
    private static bool ConvertWhiteSpace(string value, out string ws)
    {
        ws = string.Empty;

        string trimmed = value.Trim();
        if (trimmed.Length == value.Length)
            return false;

        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < value.Length; i++)
        {
            builder.Append(value[i] == ' ' || value[i] == '\t' ? "&edsp;" : value[i].ToString());
        }

        ws = builder.ToString();
        return true;
    }

    bool ISqlEditor.InvokeRequired { get { return this.InvokeRequired; } }
    /// <summary>
    /// Fixed one-second value reported to ISqlEditor consumers.
    /// </summary>
    TimeSpan ISqlEditor.AutoParseLatency { get { return TimeSpan.FromSeconds(1); } }
    int ISqlEditor.CaretPosition { get { return this.EditInfo.SelectionStart; } }
    string ISqlEditor.Text { get { return this.Text; } }

    bool ISqlEditor.IsParseTrigger(string token)
    {
        // A token triggers a parse when its type name is whitespace in any letter case, or when
        // SqlParser counts it as punctuation.
        return string.Equals(token, "whitespace", StringComparison.InvariantCultureIgnoreCase) ||
               SqlParser.IsPunctuation(token);
    }
    #endregion ISqlEditor implementation

    #region ISqlErrorConsumer implementation

    ITSqlParser ISqlEditor.Parser
    {
        get 
        {
            // Created on first request and kept for the editor's lifetime, so its loaded assembly
            // and cached parser are reused.
            if (this.parser == null)
                this.parser = new TSqlParserWrapper();

            return this.parser;
        }
    }

    public void OnParseSuccessful(bool invokeRequired)
    {
        // Success is reported by passing null errors, which makes ShowErrors remove both filters.
        IEnumerable<ParseError> errors = null;
        if (invokeRequired)
        {
            ParseErrorMarshaller callback = new ParseErrorMarshaller(this.ShowErrors);
            this.BeginInvoke(callback, errors);
            return;
        }

        this.ShowErrors(errors);
    }

    public void OnParseError(IEnumerable<ParseError> errors, bool invokeRequired)
    {
        if (invokeRequired)
        {
            ParseErrorMarshaller callback = new ParseErrorMarshaller(this.ShowErrors);
            this.BeginInvoke(callback, errors);
            return;
        }

        this.ShowErrors(errors);
    }

    private void ShowErrors(IEnumerable<ParseError> errors)
    {
        // A null list clears both filters; otherwise each filter is built over the same error
        // list.
        this.CreationFilter = errors == null ? (IUIElementCreationFilter)null : new ParseErrorCreationFilter(this, errors);
        this.DrawFilter = errors == null ? (IUIElementDrawFilter)null : new ParseErrorDrawFilter(this, errors);

        // Child elements are dirtied recursively and the control is refreshed, so the new or
        // cleared filters take effect on the next draw.
        this.UIElement.DirtyChildElements(true);

        this.Refresh();
    }

    #endregion ISqlErrorConsumer implementation
}
}
