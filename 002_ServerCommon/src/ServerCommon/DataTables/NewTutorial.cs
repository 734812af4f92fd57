namespace ServerCommon.DataTables
{
    /// <summary>
    /// The new tutorial's table. TableManagerCS loads it; no caller reads a member of it yet.
    /// </summary>
    public class NewTutorial
    {
    }
}
