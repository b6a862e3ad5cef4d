using System;
using System.Collections.Generic;
using System.Data;
using ToolControlSystem.DisplayClasses;
using ToolControlSystem.Enums;

namespace ToolControlGUI.Shared.Importers
{
    /// <summary>
    /// Target of this interface is an importing class for other interest
    /// </summary>
    public interface ISpreadsheetImporter
    {
        /// <summary>
        /// Fields an import target accepts; mappedColumns in Import picks one of these for each
        /// spreadsheet column.
        /// </summary>
        List<NameId> Fields { get; } // one for each column in the spreadsheet, as determine by the headers
        /// <summary>
        /// startingRow is the first data row after the chosen header row; callback runs once the
        /// import ends.
        /// </summary>
        void Import(DataTable table, int startingRow, NameId[] mappedColumns, Action callback);

        // we want to wait until the user sees the first rows to determine the starting header,
        // and we're always going to want to do this in the selector.  At future time we could make this more modular
        ConditionLocations SelectHeaderRowCommandLocation { get; }
        /// <summary>
        /// Both header commands stay in the selector, because the header row is picked only after
        /// the user sees the first rows.
        /// </summary>
        ConditionLocations HeaderChoiceChangeCommandLocation { get; }
    }
}
