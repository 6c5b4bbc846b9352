namespace PRILANIX
{
    #region Using Directives

    using System.Windows.Forms;

    #endregion Using Directives


    /// <summary>
    /// Returns the text for the given control.
    /// </summary>
    public delegate string dlgGetTextByCtrl(Control ctrl);

    /// <summary>
    /// Returns the text for the given id.
    /// </summary>
    public delegate string dlgGetTextByID(int id);

    /// <summary>
    /// Walks an object structure with the given visitor.
    /// </summary>
    public delegate void dlgLoopObjectStructure(IVisitor visitor);

    /// <summary>
    /// Resolves the key for a part of a secondary index value.
    /// </summary>
    public delegate object dlgSecondaryIndexKeyResolver(string partialSecondaryIndexValueName, object secondaryIndexValue);

    /// <summary>
    /// Gets called after an import has succeeded.
    /// </summary>
    public delegate void dlgSuccessfulImport(object sender, ImportArgs impArgs);
}
