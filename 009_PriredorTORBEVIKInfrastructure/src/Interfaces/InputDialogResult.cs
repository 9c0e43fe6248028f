namespace Priredor.TORBEVIK.Infrastructure.Interfaces
{
    /// <summary>
    /// What IShellView.ShowInputDialog returns: the dialog's result and the text that was typed.
    /// </summary>
    public class InputDialogResult
    {
        public InputDialogResult(bool? dialogResult, string textInput)
        {
            this.DialogResult = dialogResult;
            this.TextInput = textInput;
        }

        public bool? DialogResult { get; private set; }
        public string TextInput { get; private set; }
    }
}
