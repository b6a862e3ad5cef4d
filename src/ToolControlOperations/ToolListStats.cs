/*
 * Declares ToolListStats, a class with no members, fields or behavior.
 */
namespace ToolControlOperations
{
    public class ToolListStats
    {
    }
}
