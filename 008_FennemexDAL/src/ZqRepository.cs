/*
 * Declares ZqRepository in the DAL namespace; it has no members.
 */
namespace Fennemex.DAL
{
    public class ZqRepository
    {
    }
}
