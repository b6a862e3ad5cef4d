/*
 * Tells, through one switch over GuiTypes, whether a console type runs on a device that has its
 * own database.
 */
using System;
using ToolControlSystem.Enums;

namespace ToolControlSystem.Helpers
{
    public static class GuiTypesExtensions
    {
        /// <summary>
        /// True for the consoles that run on a device with its own database.
        /// </summary>
        public static bool HasDeviceDb(this GuiTypes guiType)
        {
            switch (guiType)
            {
                case GuiTypes.FWC:
                case GuiTypes.ToolMonitor:
                case GuiTypes.LocalClient:
                case GuiTypes.Setup:
                    return true;
                case GuiTypes.AdminGui:
                case GuiTypes.ToolCribGui:
                case GuiTypes.Portal:
                    return false;
                // Any GuiTypes value listed in neither group ends up here and throws
                // NotImplementedException with its name, so each console type has to be put in one
                // group.
                default:
                    throw new NotImplementedException(guiType.ToString());
            }
        }
    }
}
