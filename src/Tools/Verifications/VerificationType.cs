/*
 * Distinguishes issue, return, pre-verified return and previously declined verification cases.
 */
namespace ToolControlGUI.Tools.Verifications
{
    public enum VerificationType
    {
        Preverify_Return,
        BeingIssued,
        BeingReturned,
        PreviouslyDeclined_Issue,
        PreviouslyDeclined_Return
    }
}
