/*
 * Lists eight named values numbered from zero, so a default Tissues value is STANDARD.
 */
#region


#endregion

namespace Fennemex.Common
{
    public enum Tissues
    {
        STANDARD = 0,
        PARIES_POSTERIOR,
        RIGHT_THORAX,
        LEFT_THORAX,
        BETWEEN_RIB,
        NEXT_RIB,
        FRANK,
        CABRERA
    }
}
