/*
 * Paints a red zigzag underline over the marker elements that ParseErrorCreationFilter lays on the
 * tokens holding parse errors. GetPhasesToFilter asks only for the after-draw phase, and only for
 * markers of this filter's errors, so DrawElement draws on top of an element that is already
 * painted.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Infragistics.Designers.SqlEditor;

#endregion Using directives

namespace Infragistics.Win.Design.SqlEditor
{
    /// <summary>
    /// Draws a red wavy underline under the elements that mark the SqlEditor's parse errors.
    /// </summary>
    internal class ParseErrorDrawFilter : IUIElementDrawFilter
    {
        #region Members

        private SqlEditor editor;
        private IEnumerable<ParseError> errors;

        #endregion Members

        #region Constructor

        public ParseErrorDrawFilter(SqlEditor editor, IEnumerable<ParseError> errors)
        {
            this.editor = editor;
            this.errors = errors;
        }

        #endregion Constructor

        #region IUIElementDrawFilter implementation

        public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            // Markers whose error is not in this filter's sequence get no underline.
            return drawParams.Element is ParseErrorUIElement && this.errors.Contains(drawParams.Element.PrimaryContext as ParseError)
                ? DrawPhase.AfterDrawElement
                : DrawPhase.None;
        }

        public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        {
            Rectangle rect = drawParams.Element.Rect;
            // Points step two pixels to the right and alternate between Bottom-1 and Bottom-3;
            // with Left 10, x 10 gives Bottom-1, x 12 gives Bottom-3 and x 14 gives Bottom-1
            // again.
            List<Point> points = new List<Point>();

            // a zigzag two pixels high along the bottom of the token
            for (int x = rect.Left; x <= rect.Right; x += 2)
                points.Add(new Point(x, rect.Bottom - 1 - (x - rect.Left) / 2 % 2 * 2));

            // DrawLines needs at least two points, and a rectangle under two pixels wide yields
            // only one.
            if (points.Count > 1)
            {
                using (Pen pen = new Pen(Color.Red))
                    drawParams.Graphics.DrawLines(pen, points.ToArray());
            }

            return false;
        }

        #endregion IUIElementDrawFilter implementation
    }
}
