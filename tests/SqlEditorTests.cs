/*
 * Tests the SQL editor behind the flat settings' QueryString: typed text, highlighting, caret
 * position, parse error marks and the text returned from the dialog. Type posts each character as
 * WM_CHAR (0x0102) to WndProc. Key sends WM_KEYDOWN (0x0100) and lets PreProcessMessage take it
 * first. Wait pumps messages until a condition holds or five seconds pass, because colouring and
 * error marks appear only after messages are pumped. The last test checks the helper that writes
 * an embedded resource to disk.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Infragistics.Designers.SqlEditor;
using Infragistics.Win.Design.Internal;
using Infragistics.Win.Design.SqlEditor;
using Infragistics.Win.Design.WinPivotGrid;
using Infragistics.Win.FormattedLinkLabel;
using Xunit;

namespace Infragistics.Win.Design.Tests
{
	using SqlEditor = Infragistics.Win.Design.SqlEditor.SqlEditor;

	public class SqlEditorTests
	{
		/// <summary>
		/// Runs the QueryString editor of FlatDataSourceDesignerSettings on value and hands the
		/// dialog's single SqlEditor to drive. The result is the edited text, or the value given
		/// when the dialog is cancelled.
		/// </summary>
		private static object Edit(object value, Action<SqlEditor> drive)
			=> ((UITypeEditor)TypeDescriptor.GetProperties(typeof(FlatDataSourceDesignerSettings))["QueryString"].GetEditor(typeof(UITypeEditor)))
				.EditValue(null, new EditorService(form => drive(form.Controls.OfType<SqlEditor>().Single())), value);

		// Typing as the message loop delivers it: characters as WM_CHAR, keys as WM_KEYDOWN after the dialog's preprocessing.
		private static void Type(Control control, string text)
		{
			foreach (char c in text)
				TestHost.Call(control, "WndProc", Message.Create(control.Handle, 0x0102, (IntPtr)c, IntPtr.Zero));
		}

		private static void Key(Control control, Keys key, int times = 1)
		{
			for (int i = 0; i < times; i++)
			{
				// An lParam of zero carries no repeat count or scan code.
				Message m = Message.Create(control.Handle, 0x0100, (IntPtr)key, IntPtr.Zero);
				if (!control.PreProcessMessage(ref m))
					TestHost.Call(control, "WndProc", m);
			}
		}

		private static void Wait(Func<bool> done)
		{
			// Sleeps 20 ms between pumps. The final assert turns a timeout into a test failure.
			for (DateTime end = DateTime.Now.AddSeconds(5); !done() && DateTime.Now < end; Thread.Sleep(20))
				Application.DoEvents();
			Assert.True(done());
		}

		/// <summary>
		/// Single throws unless exactly one run element has that text, so each token looked up must
		/// be unique in the editor.
		/// </summary>
		private static FormattedTextRunUIElement Token(SqlEditor sql, string text)
			=> sql.UIElement.ChildElements.OfType<FormattedTextRunUIElement>().Single(element => element.Run.Text == text);

		private static UIElement Mark(SqlEditor sql)
		{
			// Refreshes child elements first, so a mark added or removed since the last layout is
			// seen. Returns null when no parse error element exists.
			sql.UIElement.VerifyChildElements();
			return sql.UIElement.GetDescendant(typeof(ParseErrorUIElement));
		}

		[Fact]
		public void QueryStringEditorHighlightsTypedSqlMarksItsErrorsAndReturnsTheText()
		{
			object result = Edit("", sql =>
			{
				Type(sql, "select name, 'x' from users where id = 1");
				Wait(() => sql.Value.Runs.Any(run => run.Text == "1"));
				Assert.Equal("SELECT name, 'x' FROM users WHERE id = 1", sql.Text);
				foreach (string keyword in new[] { "SELECT", "FROM", "WHERE" })
					Assert.Equal(Color.Blue.ToArgb(), Token(sql, keyword).Run.Color.ToArgb());
				foreach (string identifier in new[] { "name", "users", "id" })
					Assert.Equal(Color.Teal.ToArgb(), Token(sql, identifier).Run.Color.ToArgb());
				Assert.Equal(Color.Maroon.ToArgb(), Token(sql, "'x'").Run.Color.ToArgb());
				// The caret is at 40, the end of the 40-character statement.
				Assert.Equal(40, sql.EditInfo.SelectionStart);
				Assert.Equal(Token(sql, "1").Rect.Right, sql.UIElement.GetDescendant(typeof(CaretUIElement)).Rect.X);

				// Forty backspaces clear the whole statement before the faulty query is typed.
				Type(sql, new string('\b', 40) + "selec name frm users");
				Wait(() => Mark(sql) != null && sql.Value.Runs.Any(run => run.Text == "users"));
				// frm starts at offset 11: five letters, a space, four letters and a space come
				// before it.
				Assert.Equal(11, ((ParseError)Mark(sql).PrimaryContext).Offset);
				Rectangle frm = Token(sql, "frm").Rect;
				Assert.Equal(frm, Mark(sql).Rect);
				using (Bitmap bitmap = new Bitmap(sql.Width, sql.Height))
				{
					sql.DrawToBitmap(bitmap, sql.ClientRectangle);
					// The red mark is drawn in the bottom pixel row of frm's rectangle.
					Assert.Contains(Enumerable.Range(frm.Left, frm.Width), x => bitmap.GetPixel(x, frm.Bottom - 1).ToArgb() == Color.Red.ToArgb());
				}

				// Home and five Rights put the caret after selec, where t makes select. Eight more
				// Rights land between r and m of frm, where o makes from.
				Key(sql, Keys.Home);
				Key(sql, Keys.Right, 5);
				Type(sql, "t");
				Key(sql, Keys.Right, 8);
				Type(sql, "o");
				// Waits until the editor has dropped its creation filter; after that no error mark
				// may remain.
				Wait(() => sql.CreationFilter == null);
				Assert.Null(Mark(sql));
				Key(sql, Keys.Enter);
			});
			Assert.Equal("SELECT name FROM users", result);

			Assert.Equal("old", Edit("old", sql =>
			{
				Type(sql, "x");
				Key(sql, Keys.Escape);
			}));
		}

		[Fact]
		public void FormattingKeepsOperatorsAndWhiteSpaceAndAnErrorAtTheEndMarksTheLastToken()
		{
			using (SqlEditor sql = new SqlEditor { Size = new Size(400, 100) })
			using (new SqlParser(sql))
			{
				int presses = 0;
				sql.KeyPress += (s, e) => presses++;
				sql.Text = "select a from t where a<>\tb and";
				Key(sql, Keys.End);
				Type(sql, " ");
				Assert.Equal("SELECT a FROM t WHERE a<> b AND ", sql.Text);
				// Offset 31 is just past AND. There is no token there, so the mark covers the last
				// token, AND with its space.
				Assert.Equal(31, ((ParseError)Mark(sql).PrimaryContext).Offset);
				Assert.Equal(Token(sql, "AND ").Rect, Mark(sql).Rect);
				Assert.Equal(1, presses);

				// Markup characters in a literal stay as typed; a comment and the line break after it stay too.
				sql.Text = "select '&lt;' -- c\r\nfrom t";
				Key(sql, Keys.End);
				Type(sql, " ");
				Assert.Equal("SELECT '&lt;' -- c\r\nFROM t ", sql.Text);
				// The kept line break puts FROM on a lower line than SELECT.
				Assert.True(Token(sql, "FROM").Rect.Y > Token(sql, "SELECT").Rect.Y);
			}
		}

		[Fact]
		public void CopyFileWritesTheResourceToThePathInANewFolderAndFailsForAMissingResource()
		{
			const string resource = "Infragistics.Win.Design.SQLEditor.Microsoft.SqlServer.TransactSql.ScriptDom.dll";
			// A new GUID folder keeps runs apart; the sub folder does not exist until CopyFile
			// writes the file.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), path = Path.Combine(folder, "sub", "a.dll");
			try
			{
				Assert.True(AssemblyWrapperUtils.CopyFile(resource, path));
				using (Stream stream = typeof(AssemblyWrapperUtils).Assembly.GetManifestResourceStream(resource))
					Assert.Equal(stream.Length, new FileInfo(path).Length);
				Assert.False(AssemblyWrapperUtils.CopyFile("Missing.dll", Path.Combine(folder, "b.dll")));
				Assert.False(File.Exists(Path.Combine(folder, "b.dll")));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
