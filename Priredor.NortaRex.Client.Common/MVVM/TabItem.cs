namespace Priredor.NortaRex.Client.Common.MVVM
{
    /// <summary>
    /// One tab of a main view model: its header text and the view model shown as its content.
    /// </summary>
    public class TabItem
    {
        public string Header { get; set; }

        public object Content { get; set; }
    }
}
