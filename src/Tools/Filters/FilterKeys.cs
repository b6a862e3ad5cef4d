/*
 * Filter keys, and a manager contract that adds a predicate filter under a key and removes it by
 * the same key.
 */
namespace ToolControlGUI.Tools.Filters
{
    public enum FilterKeys
    {
        Issued,
        IssuedEmployee,
        Alert,
        ManagedOutOfBox,
        Drawer,
        StatusTypes,
        EmployeeTextFilter,
        EmployeeNoBadgeFilter
    }

    public interface IFilterManager
    {
        void AddFilter(FilterKeys key, System.Func<object, bool> filter);
        void RemoveFilter(FilterKeys key);
    }
}
