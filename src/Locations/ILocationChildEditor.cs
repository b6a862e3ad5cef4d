using System;
using ToolControlSystem.Enums;
using ToolControlGUI.AdminClient;

namespace ToolControlGUI.Locations
{
    /// <summary>
    /// Editor for a location's child, which may be a slot group or a sub location, so callers stay
    /// agnostic of which.
    /// </summary>
    public interface ILocationChildEditor : IObjectEditorSubUI , IDisposable
    {
        /// <summary>
        /// The permissions array is passed straight through to the editor.
        /// </summary>
        void CreateNew(LocationTypes type, int homeLocationId, bool[] permissions); //using interface because it could be either a Slot Group or a Sub Location
    }
}
