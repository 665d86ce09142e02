/*
 * Lists six named rounding options: None, Top, Bottom, Left, Right and All.
 */
using System.ComponentModel;

namespace Fennemex.Component
{
    public enum RoundStyle
    {
        None, Top, Bottom, Left, Right, All
    }
}
