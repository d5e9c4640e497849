namespace WinSkattEventManager
{
    /// <summary>
    /// Fields on a form's first page that keep its place in the form tree: the sort number and
    /// whether the form is marked finished (1) or not (0). They are the last two numbers a page
    /// holds (its fields run below 5000); undo and redo write them only on pages that have them.
    /// </summary>
    public enum SpecialControlNumber : long
    {
        PageSortationNo = 4998,
        PageSave = 4999
    }
}
