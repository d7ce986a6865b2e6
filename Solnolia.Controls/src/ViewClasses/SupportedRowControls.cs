/*
 * Kinds of control a row can hold, with None as zero and the default.
 */
namespace Solnolia.Controls.ViewClasses
{
    public enum SupportedRowControls
    {
        None,
        LabelRow,
        TextBoxRow,
        ComboBoxRow,
        CheckBoxRow,
        ExtendedTextBox,
        JVComboBox
    }
}
