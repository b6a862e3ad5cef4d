/*
 * Single-method contract for handing an exception to a handler.
 */
using System;

namespace ToolControlGUI.Shared
{
    public interface IErrorHandler
    {
        void HandleError(Exception ex);
    }
}
