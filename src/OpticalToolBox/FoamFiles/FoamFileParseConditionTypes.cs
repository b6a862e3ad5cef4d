/*
 * Kinds of condition a foam file parse can report, covering tokens, windows, run codes, position
 * codes, pallet parent and child placement, and field lengths.
 */
namespace ToolControlGUI.OpticalToolBox.FoamFiles
{
    public enum FoamFileParseConditionTypes
    {
        MissingToken,
        ParsingError,
        InvalidWindow,
        RunCodeExceedsWindow,
        RunCodeParsingError,
        DuplicatePositionCode,
        ParentIdNotAPallet,
        WindowExceedsAuditImage,
        DuplicateToken,
        PalletContainsNoChildren,
        InsidePalletButNotChild,
        ChildOutsidePallet,
        NoDescription,
        PartNumberExceedsMaxLength,
        DescriptionExceedsMaxLength,
    }
}
