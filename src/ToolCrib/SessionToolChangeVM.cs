/*
 * Declares SessionToolChangeVM, a class with no members or behavior.
 */
namespace ToolControlGUI.ToolCrib
{
    public class SessionToolChangeVM
    {
    }
}
