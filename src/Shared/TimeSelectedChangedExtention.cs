using System;
using System.Windows;

namespace ToolControlGUI.Shared
{
    /// <summary>
    /// The delegate declaration for the router event. We need to follow the EventHandler<T> style (where T is event args)
    /// </summary>
    public delegate void TimeSelectedChangedEventHandler(object sender, TimeSelectedChangedRoutedEventArgs e);
}
