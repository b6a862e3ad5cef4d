using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using GuiShared;
using GuiShared.ViewModels;
using ToolControlGUI.AdminClient;
using ToolControlSystem.DisplayClasses;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;

namespace ToolControlGUI.Shared
{
    /// <summary>
    /// A class for managing <c>TabItem</c>s and <c>TabControl</c>s. It inspects input and manages
    /// displaying unsaved change warnings when switching tabs.
    /// </summary>
    public class TabController
    {
        /// <summary>
        /// The SelectionChanged handler only acts on events whose source is this control.
        /// </summary>
        private readonly TabControl mTabControl;
        private readonly IDisplayManagerInfo mInfo;
        private readonly OverlayManager mOverlayManager;

        /// <param name="tabControl">The specific TabControl that will be managed by-hand in the console</param>
        /// <param name="info">DMI for the instance of the console calling this <c>TabController</c></param>
        /// <param name="overlayManager">The OverlayManager for the console calling this <c>TabController</c></param>
        public TabController(TabControl tabControl, IDisplayManagerInfo info, OverlayManager overlayManager)
        {
            mTabControl = tabControl;
            mInfo = info;
            mOverlayManager = overlayManager;
        }

        /// <summary>
        /// Checks the selected <c>TabItem</c> and the open overlays for unsaved changes before following a
        /// hot link. If changes exist the user is prompted, otherwise the callback action is invoked.
        /// </summary>
        /// <param name="target">The target console and selector or specific tool row</param>
        /// <param name="executeHotLink">Callback action to call once <c>TabItem</c> has been chosen</param>
        public void OnHotLinkRequestEvent(HotLinkNavigationInfo target, Action<HotLinkNavigationInfo> executeHotLink)
        {
            // A null target is ignored without logging anything.
            mInfo.ErrorHandlerFactory(() =>
            {
                if (target != null)
                {
                    TabItem oldTab = mTabControl.SelectedItem as TabItem;
                    // The tab is checked before the overlays. After a save or discard, the handler
                    // re-enters this method, so the overlays get checked on that later pass.
                    if (DoesTabHaveUnsavedChanges(oldTab))
                    {
                        Log.Write("Unsaved changes on old tab, prompting user for action");
                        // The dialog is launched through a background task. The navigation only
                        // continues from the response callback, never from this method.
                        ThreadHelper.BackgroundTaskWithDisplayHandler(ConditionLocations.MainWindowHotLinkNavigationChanged, mInfo, () =>
                        {
                            new SelectorButtons.DialogUnsavedChangesVM(mInfo, (resp) => OnUserUnsavedChangesResponse(oldTab, target, executeHotLink, resp)).Launch();
                        });
                    }
                    else if (mOverlayManager?.IsChanged ?? false)
                    {
                        var changedOverlays = mOverlayManager.GetChangedOverlays();
                        // If even one changed overlay cannot save or clear on request, the whole
                        // navigation is cancelled and only a warning is shown.
                        if (changedOverlays.All(i => i.SupportsSaveClearChanges))
                        {
                            Log.Write("Unsaved changes on overlay(s), prompting user for action");
                            ThreadHelper.BackgroundTaskWithDisplayHandler(ConditionLocations.MainWindowHotLinkNavigationChanged, mInfo, () =>
                            {
                                new SelectorButtons.DialogUnsavedChangesVM(mInfo, (resp) => OnUserUnsavedChangesResponse(changedOverlays, target, executeHotLink, resp)).Launch();
                            });
                        }
                        else
                        {
                            Log.Write("Unsaved changes on overlay(s), auto save/clear not supported, hot link request was cancelled");
                            ThreadHelper.BackgroundTaskWithDisplayHandler(ConditionLocations.MainWindowHotLinkNavigationChanged, mInfo, () =>
                            {
                                new MessageOverlayVM(GUIStrings.UnsavedChangesWarning, mInfo).Launch();
                            });
                        }
                    }
                    else
                    {
                        // This is reached only when neither the tab nor any overlay holds unsaved
                        // changes.
                        Log.Write(target.LogInfo());
                        executeHotLink?.Invoke(target);
                    }
                }
            }, ConditionLocations.MainWindowHotLinkNavigationChanged);
        }

        /// <summary>
        /// A null choice, meaning the dialog was closed, does nothing, so the hot link is dropped.
        /// </summary>
        private void OnUserUnsavedChangesResponse(TabItem oldTab, HotLinkNavigationInfo target, Action<HotLinkNavigationInfo> executeHotLinkCallback, bool? userSaveChangesChoice)
        {
            mInfo.ErrorHandlerFactory(() =>
            {
                if (userSaveChangesChoice == true)
                {
                    bool? saveResult = GetAdminTabContentFromTab(oldTab)?.SaveChanges();
                    // A null result means the tab content is not an IAdminTabItem, and that counts
                    // as a successful save. A false result stops the navigation.
                    if (saveResult ?? true)
                    {
                        // Callback OnHotLinkRequestEvent.
                        OnHotLinkRequestEvent(target, executeHotLinkCallback);
                    }
                }
                else if (userSaveChangesChoice == false)
                {
                    GetAdminTabContentFromTab(oldTab)?.ClearChanges();
                    // Callback OnHotLinkRequestEvent.
                    OnHotLinkRequestEvent(target, executeHotLinkCallback);
                }
            }, ConditionLocations.MainWindowUnsavedChangesTabHotLinkPromptHandleUsersChoice, HandlerType.Throw);
        }

        /// <summary>
        /// Overlays are saved in list order. The first failure stops the navigation, and overlays
        /// saved before it stay saved.
        /// </summary>
        private void OnUserUnsavedChangesResponse(System.Collections.Generic.List<AbstractOverlayBaseVM> changedOverlays, HotLinkNavigationInfo target, Action<HotLinkNavigationInfo> executeHotLinkCallback, bool? userSaveChangesChoice)
        {
            mInfo.ErrorHandlerFactory(() =>
            {
                if (userSaveChangesChoice == true)
                {
                    foreach (var o in changedOverlays)
                    {
                        if (!o.SaveChanges())
                        {
                            return;
                        }
                    }
                    // Callback OnHotLinkRequestEvent.
                    OnHotLinkRequestEvent(target, executeHotLinkCallback);
                }
                else if (userSaveChangesChoice == false)
                {
                    // A discard clears every overlay, without checking any result, before the
                    // navigation is retried.
                    changedOverlays.ForEach(c => c.ClearChanges());
                    // Callback OnHotLinkRequestEvent.
                    OnHotLinkRequestEvent(target, executeHotLinkCallback);
                }
            }, ConditionLocations.MainWindowUnsavedChangesOverlayHotLinkPromptHandleUsersChoice, HandlerType.Throw);
        }

        /// <summary>
        /// Joined to the <c>SelectionChanged</c> event of <c>mTabControl</c> (when <c>sender</c> is
        /// <c>mTabControl</c>), this method passes the newly selected <see cref="TabItem"/> to the
        /// supplied Lambda argument, unless the old tab has unsaved changes.
        /// </summary>
        /// <param name="sender">The event caller. Will inspect if <c>sender</c> is <c>mTabControl</c>.</param>
        /// <param name="e">Contains information about the Remove and New tab items, and the action taken on it</param>
        /// <param name="setTabContentCallback">Lambda receiving the newly selected tab</param>
        public void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs e, Action<TabItem> setTabContentCallback)
        {
            mInfo.ErrorHandlerFactory(() =>
            {
                // SelectionChanged bubbles up from nested selectors inside tab content, such as
                // lists and combo boxes. Only changes made by this TabControl itself are handled.
                if (e.OriginalSource == mTabControl)
                {
                    if (!sender.Equals(mTabControl))
                    {
                        return;
                    }

                    TabItem oldTab = null;
                    TabItem newTab = null;
                    if (e.RemovedItems.Count > 0)
                    {
                        // Only the first removed and added items are used, since a TabControl
                        // selects a single tab.
                        oldTab = e.RemovedItems[0] as TabItem;
                    }
                    if (e.AddedItems.Count > 0)
                    {
                        newTab = e.AddedItems[0] as TabItem;
                    }

                    Log.Write("Tab changed from " + (oldTab?.Name ?? "null") + " to " + (newTab?.Name ?? "null"));
                    
                    if (oldTab != null && DoesTabHaveUnsavedChanges(oldTab))
                    {
                        e.Handled = true;
                        Log.Write("Unsaved changes, prompting user for action");
                        // The selection goes back to the old tab before the prompt, so that the
                        // tab stays visible while the user decides. Setting it raises
                        // SelectionChanged again.
                        mTabControl.SelectedItem = oldTab;
                        ThreadHelper.BackgroundTaskWithDisplayHandler(ConditionLocations.MainWindowTabControlSelectionChanged, mInfo, () =>
                        {
                            new SelectorButtons.DialogUnsavedChangesVM(mInfo, (resp) => OnUserUnsavedChangesResponse(oldTab, newTab, resp)).Launch();
                        });
                    }
                    else
                    {
                        // The new tab can be null when nothing is selected, and the callback must
                        // accept that.
                        setTabContentCallback?.Invoke(newTab);
                    }
                }
            }, ConditionLocations.MainWindowTabControlSelectionChanged);
        }

        /// <summary>
        /// The tab switch is finished by setting SelectedItem again. This only succeeds once the
        /// old tab no longer reports unsaved changes, which is after a successful save or a clear.
        /// </summary>
        private void OnUserUnsavedChangesResponse(TabItem oldTab, TabItem newTab, bool? userSaveChangesChoice)
        {
            mInfo.ErrorHandlerFactory(() =>
            {
                // If X button pressed, just set tab to old tab.
                if (userSaveChangesChoice == null)
                {
                    // A closed dialog (null choice) keeps the old tab and leaves its changes
                    // untouched.
                    mTabControl.SelectedItem = oldTab;
                    return;
                }

                IAdminTabItem tabContent = GetAdminTabContentFromTab(oldTab);
                // Saving runs on a background task. Only the final selection change is marshalled
                // back to the UI thread.
                ThreadHelper.BackgroundTaskWithDisplayHandler(ConditionLocations.MainWindowTabItemSwitchChangeSaveResponse, mInfo, () =>
                {
                    // If save, result but only if successfully saved.
                    object selectedItem;
                    if (userSaveChangesChoice == true)
                    {
                        // A failed save leaves the old tab selected with its changes intact, so
                        // the user can correct them.
                        bool? tabSaveResult = tabContent?.SaveChanges();
                        // If tab doesn't support SaveChanges function, treat as no tab changes.
                        if (tabSaveResult ?? true)
                        {
                            // Save successful, set paused Tab.
                            selectedItem = newTab;
                        }
                        else
                        {
                            // Save unsuccessful, stay on the old tab.
                            selectedItem = oldTab;
                        }
                    }

                    // If don't save, clear changes and continue.
                    else
                    {
                        tabContent?.ClearChanges();
                        selectedItem = newTab;
                    }

                    // SelectedItem belongs to the WPF control, so it must be set on the UI thread.
                    // Setting it to newTab triggers the SelectionChanged handler again, which now
                    // finds no unsaved changes.
                    ThreadHelper.LaunchOnUIThreadWithExceptionsOnCallingThread(() => mTabControl.SelectedItem = selectedItem);
                });
            }, ConditionLocations.MainWindowTabItemSwitchChangeSaveResponse, HandlerType.Throw);
        }

        /// <summary>
        /// Query whether the parameter <c>tab</c>'s Content inherits from <c>IAdminTabItem</c> and,
        /// if so, whether it is <c>IAdminTabItem.IsChanged</c>.
        /// </summary>
        /// <param name="tab">Tab to determine if the content supports <c>IsChanged</c></param>
        /// <returns>True if the tab supports <c>IAdminTabItem</c> and the <c>IAdminTabItem.IsChanged</c> is true</returns>
        private bool DoesTabHaveUnsavedChanges(TabItem tab) => GetAdminTabContentFromTab(tab)?.IsChanged ?? false;

        /// <summary>
        /// Determine whether the currently selected tab supports <c>IAdminTabItem.IsChanged</c> and, if so, 
        /// whether it is <c>IAdminTabItem.IsChanged</c>.
        /// </summary>
        /// <returns>True if the selected tab supports IAdminTabitem an the result of IsChanged is true</returns>
        public bool DoesSelectedTabHaveUnsavedChanges() => DoesTabHaveUnsavedChanges(mTabControl.SelectedItem as TabItem);

        /// <summary>
        /// Get the <see cref="IAdminTabItem"/> content of a potentially null source tab.
        /// </summary>
        /// <param name="tab">Tab to inspect</param>
        /// <returns>Null if the tab supplied was null or never inherited <see cref="IAdminTabItem"/> interface</returns>
        public IAdminTabItem GetAdminTabContentFromTab(TabItem tab)
            => (tab?.Content as FrameworkElement)?.DataContext as IAdminTabItem;
    }
}
