// Stand-in for the maker's SQL editing framework (Infragistics.Designers.SqlEditor), written from its callers
// in src/: the editor and parser contracts, the token and error types that TSqlParserWrapper fills from
// ScriptDom, and SqlParser, the parse loop that watches an editor and hands it tokens and errors.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Infragistics.Designers.SqlEditor
{
	public delegate void SqlEditorTextChangedHandler(object sender, SqlEditorTextChangedEventArgs e);
	public delegate void SqlEditorKeyDownHandler(object sender, SqlEditorKeyDownEventArgs e);
	public delegate void SqlEditorKeyPressHandler(object sender, SqlEditorKeyPressEventArgs e);

	public class SqlEditorTextChangedEventArgs : EventArgs
	{
		public SqlEditorTextChangedEventArgs(string text) { }
	}

	public class SqlEditorKeyDownEventArgs : EventArgs
	{
		public SqlEditorKeyDownEventArgs(int keyValue, int modifiers) { }
		public bool Handled { get; set; }
	}

	public class SqlEditorKeyPressEventArgs : EventArgs
	{
		public SqlEditorKeyPressEventArgs(char keyChar) { this.KeyChar = keyChar; }
		public char KeyChar { get; }
	}

	public interface IAutoCompleteProvider
	{
		bool IsDroppedDown { get; }
	}

	public interface ISqlEditor
	{
		event SqlEditorTextChangedHandler TextChanged;
		event SqlEditorKeyDownHandler KeyDown;
		event SqlEditorKeyPressHandler KeyPress;
		void ClearText();
		void OnParseComplete(ParseResult result, bool invokeRequired);
		bool InvokeRequired { get; }
		TimeSpan AutoParseLatency { get; }
		int CaretPosition { get; }
		string Text { get; }
		bool IsParseTrigger(string token);
		ITSqlParser Parser { get; }
	}

	public interface ISqlErrorConsumer
	{
		void OnParseSuccessful(bool invokeRequired);
		void OnParseError(IEnumerable<ParseError> errors, bool invokeRequired);
	}

	public interface ITSqlParser
	{
		TSqlScript Parse(TextReader reader, out IList<TSqlParseError> errors);
	}

	// The token types of ScriptDom, with its names and numbers (TSqlParserWrapper casts its values to these).
	public enum TSqlTokenType
	{
		None, EndOfFile, Add = 4, All, Alter, And, Any, As, Asc, Authorization, Backup, Begin, Between,
		Break, Browse, Bulk, By, Cascade, Case, Check, Checkpoint, Close, Clustered, Coalesce, Collate, Column, Commit,
		Compute, Constraint, Contains, ContainsTable, Continue, Convert, Create, Cross, Current, CurrentDate, CurrentTime,
		CurrentTimestamp, CurrentUser, Cursor, Database, Dbcc, Deallocate, Declare, Default, Delete, Deny, Desc, Distinct,
		Distributed, Double, Drop, Else, End, Errlvl, Escape, Except, Exec, Execute, Exists, Exit, Fetch, File, FillFactor,
		For, Foreign, FreeText, FreeTextTable, From, Full, Function, GoTo, Grant, Group, Having, HoldLock, Identity,
		IdentityInsert, IdentityColumn, If, In, Index, Inner, Insert, Intersect, Into, Is, Join, Key, Kill, Left, Like,
		LineNo, National, NoCheck, NonClustered, Not, Null, NullIf, Of, Off, Offsets, On, Open, OpenDataSource, OpenQuery,
		OpenRowSet, OpenXml, Option, Or, Order, Outer, Over, Percent, Plan, Primary, Print, Proc, Procedure, Public,
		Raiserror, Read, ReadText, Reconfigure, References, Replication, Restore, Restrict, Return, Revoke, Right,
		Rollback, RowCount, RowGuidColumn, Rule, Save, Schema, Select, SessionUser, Set, SetUser, Shutdown, Some,
		Statistics, SystemUser, Table, TextSize, Then, To, Top, Tran, Transaction, Trigger, Truncate, TSEqual, Union,
		Unique, Update, UpdateText, Use, User, Values, Varying, View, WaitFor, When, Where, While, With, WriteText, Disk,
		Precision, External, Revert, Pivot, Unpivot, TableSample, Dump, Load, Merge, StopList, SemanticKeyPhraseTable,
		SemanticSimilarityTable, SemanticSimilarityDetailsTable, TryConvert, Bang, PercentSign, Ampersand, LeftParenthesis,
		RightParenthesis, LeftCurly, RightCurly, Star, MultiplyEquals, Plus, Comma, Minus, Dot, Divide, Colon, DoubleColon,
		Semicolon, LessThan, EqualsSign, RightOuterJoin, GreaterThan, Circumflex, VerticalLine, Tilde, AddEquals,
		SubtractEquals, DivideEquals, ModEquals, BitwiseAndEquals, BitwiseOrEquals, BitwiseXorEquals, LeftShift,
		RightShift, Concat, ConcatEquals, Go, Label, Integer, Numeric, Real, HexLiteral, Money, SqlCommandIdentifier,
		PseudoColumn, DollarPartition, AsciiStringOrQuotedIdentifier, AsciiStringLiteral, UnicodeStringLiteral, Identifier,
		QuotedIdentifier, Variable, OdbcInitiator, ProcNameSemicolon, SingleLineComment, MultilineComment, WhiteSpace
	}

	public class TSqlParserToken
	{
		public TSqlParserToken(TSqlTokenType tokenType, int offset, string text) { this.TokenType = tokenType; this.Text = text; }
		public TSqlTokenType TokenType { get; }
		public string Text { get; }
	}

	public class TSqlScript
	{
		public TSqlScript(IList<TSqlParserToken> scriptTokenStream, int fragmentLength, int lastTokenIndex) { this.ScriptTokenStream = scriptTokenStream; }
		public IList<TSqlParserToken> ScriptTokenStream { get; }
	}

	public class TSqlParseError
	{
		public TSqlParseError(int offset, int line, int column, string message) { this.Offset = offset; }
		public int Offset { get; }
	}

	public class ParseError
	{
		public ParseError(TSqlParseError error) { this.Offset = error.Offset; }
		public int Offset { get; }
	}

	public class ParseToken
	{
		public ParseToken(string tokenType, string text) { this.TokenType = tokenType; this.Text = text; }
		public string TokenType { get; }
		public string Text { get; }
	}

	public class ParseResult
	{
		public ParseResult(IList<ParseToken> tokenStream) { this.TokenStream = tokenStream; }
		public IList<ParseToken> TokenStream { get; }
	}

	// Watches an editor: parses its text on a parse-trigger key, and after AutoParseLatency without a change.
	public class SqlParser : IDisposable
	{
		private readonly ISqlEditor editor;
		private readonly Timer timer;
		private bool disposed;

		public SqlParser(ISqlEditor editor)
		{
			this.editor = editor;
			this.timer = new Timer(state => this.Parse(), null, Timeout.Infinite, Timeout.Infinite);
			editor.TextChanged += this.OnTextChanged;
			editor.KeyPress += this.OnKeyPress;
		}

		public static bool IsKeyword(string typeName) => IsBetween(typeName, TSqlTokenType.Add, TSqlTokenType.TryConvert);

		public static bool IsPunctuation(string typeName) => IsBetween(typeName, TSqlTokenType.Bang, TSqlTokenType.ConcatEquals);

		private static bool IsBetween(string typeName, TSqlTokenType first, TSqlTokenType last)
			=> Enum.TryParse(typeName, out TSqlTokenType type) && type >= first && type <= last;

		private void OnTextChanged(object sender, SqlEditorTextChangedEventArgs e) => this.timer.Change(this.editor.AutoParseLatency, Timeout.InfiniteTimeSpan);

		// The key's character is not in the text yet: what is parsed is the text it ends.
		private void OnKeyPress(object sender, SqlEditorKeyPressEventArgs e)
		{
			TSqlParserToken token = this.Parse(e.KeyChar.ToString(), out _)?.ScriptTokenStream[0];
			if (token != null && this.editor.IsParseTrigger(token.TokenType.ToString()))
				this.Parse();
		}

		// ScriptDom gives no tokens for text it cannot split (an open quote); such text is left as it is.
		private TSqlScript Parse(string text, out IList<TSqlParseError> errors)
		{
			errors = null;
			lock (this.timer)
			{
				try
				{
					return this.editor.Parser.Parse(new StringReader(text), out errors);
				}
				catch (NullReferenceException)
				{
					return null;
				}
			}
		}

		private void Parse()
		{
			lock (this.timer)
			{
				string text = this.editor.Text;
				IList<TSqlParseError> errors = null;
				TSqlScript script = this.disposed ? null : this.Parse(text, out errors);
				bool invokeRequired = this.editor.InvokeRequired;
				if (script == null || text != this.editor.Text)
					return;
				this.editor.OnParseComplete(new ParseResult(script.ScriptTokenStream.Select(token => new ParseToken(token.TokenType.ToString(), token.Text)).ToList()), invokeRequired);
				ISqlErrorConsumer consumer = this.editor as ISqlErrorConsumer;
				if (errors == null || errors.Count == 0)
					consumer?.OnParseSuccessful(invokeRequired);
				else
					consumer?.OnParseError(errors.Select(error => new ParseError(error)).ToList(), invokeRequired);
			}
		}

		public void Dispose()
		{
			lock (this.timer)
			{
				this.disposed = true;
				this.timer.Dispose();
				this.editor.TextChanged -= this.OnTextChanged;
				this.editor.KeyPress -= this.OnKeyPress;
			}
		}
	}
}
