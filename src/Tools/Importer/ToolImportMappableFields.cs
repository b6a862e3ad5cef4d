namespace ToolControlGUI.Tools.Importer
{
    /// <summary>
    /// We have a fixed number of columns that you cannot use more than once, and you must at least specify part number
    /// </summary>
    public enum ToolImportMappableFields
    {
        /// <summary>
        /// Each field maps to at most one column, and PartNumber must always be mapped.
        /// </summary>
        PartNumber,
        CustomerID,
        Tag,
        ParentKey,
        Compartment, // named slot, numbered slot, whatever.
        Description,
        Quantity,
        SerialNumber,
        UserDefinedField01,
        UserDefinedField02,
        Location,
        IssueBehavior,
        ParentReference,
        /// <summary>
        /// Quantity units are no longer imported.
        /// </summary>
        Units, // no quantity units for import anymore.
    }
}
