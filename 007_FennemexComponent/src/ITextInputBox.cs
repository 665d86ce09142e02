/*
 * Declares read-only access to a TextBoxEx input box and to its input text as a string.
 */
using System.ComponentModel;
using Fennemex.Component.Controls;

namespace Fennemex.Component
{
    public interface ITextInputBox
    {
        TextBoxEx InputBox { get; }

        string InputText { get; }
    }
}
