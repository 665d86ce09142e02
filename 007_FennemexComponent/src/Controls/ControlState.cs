/*
 * Defines three named control states as an enum: Normal, Hover and Pressed.
 */
namespace Fennemex.Component.Controls
{
    public enum ControlState
    {
        Normal, Hover, Pressed
    }
}
