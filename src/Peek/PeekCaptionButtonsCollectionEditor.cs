namespace Infragistics.Win.Peek
{
    using System;
    using System.Linq;

    /// <summary>
    /// Designer support for the PeekCaptionButtons property of the <see cref="UltraPeekButtonProvider"/>.
    /// </summary>
    [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
    [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public class PeekCaptionButtonsCollectionEditor : global::Infragistics.Win.UltraWinEditors.EditorButtonsCollectionEditor
    {
        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="PeekCaptionButtonsCollectionEditor"/>
        /// </summary>
        /// <param name="type"></param>
        public PeekCaptionButtonsCollectionEditor(Type type)
            : base(type)
        {
        }

        #endregion // Constructor

        #region Base class overrides

        /// <summary>
        /// Returns the types that can be added to the collection
        /// </summary>
        /// <returns></returns>
        protected override Type[] CreateNewItemTypes()
        {
            // Keeps every base button type and puts PeekCaptionEditorButton first.
            // CollectionEditor creates the first type when Add is clicked, so peek caption buttons
            // become the default. For example, the base's five types become six, with
            // PeekCaptionEditorButton at index 0.
            var list = base.CreateNewItemTypes().ToList();
            list.Insert(0, typeof(PeekCaptionEditorButton));

            return list.ToArray();
        }

        #endregion // Base class overrides
    }
}
