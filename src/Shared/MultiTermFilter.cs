using System;
using System.Collections.Generic;
using System.Linq;

namespace ToolControlGUI.Shared
{
    /// <summary>
    /// Perform logic to split user filter input by keyword to create complex multi-term filter criteria
    /// </summary>
    public class MultiTermFilter
    {
        /// <summary>
        /// The keywords include their surrounding spaces and are case-sensitive, so "drill and bit"
        /// stays one term, and so does "ANDERSON". Only " AND " with a space on each side splits.
        /// </summary>
        private const string AND_KEYWORD = " AND ";
        private const string OR_KEYWORD = " OR ";

        public MultiTermFilter(string filterText)
        {
            Refresh(filterText);
        }

        public string FilterText { get; private set; }

        public void Refresh(string filterText)
        {
            FilterText = filterText;
            SplitFilter = FilterTextMultiTermSplitter(filterText);
        }

        /// <summary>
        /// After user input changes, this filter-expression list will control the filter criteria,
        /// first order list will collate by OR, second order list (inner list) will collate by AND.
        /// </summary>
        public List<List<string>> SplitFilter { get; private set; }

        /// <summary>
        /// Worked example: "drill AND bit OR saw" gives [["drill", "bit"], ["saw"]]. Null input
        /// gives null and empty input gives an empty list, so IsActive is false in both cases.
        /// </summary>
        private List<List<string>> FilterTextMultiTermSplitter(string filterText)
        {
            if (filterText == null)
            {
                return null;
            }
            return (from _filter in SplitByKeyword(OR_KEYWORD, filterText)
                    let _andList = SplitByKeyword(AND_KEYWORD, _filter)
                    where _andList.Count > 0
                    select _andList).ToList();
        }

        /// <summary>
        /// Predicate to be invoked is MultiTermFilter is Active 
        /// </summary>
        public bool IsActive => SplitFilter?.Count > 0;

        /// <summary>
        /// Check if a single string matches the filter criteria (always true when not Active)
        /// </summary>
        public bool IsMatch(string value) => !IsActive || SplitFilter.Any(andTerms =>
            andTerms.All(filterString => value.IndexOf(filterString.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
        );

        /// <summary>
        /// Pieces that are empty or only whitespace are dropped, so "a OR  OR b" gives two groups.
        /// The terms are not trimmed here; IsMatch trims them when it compares.
        /// </summary>
        internal static List<string> SplitByKeyword(string keyword, string value) =>
            (from v in value.Split(new string[] { keyword }, StringSplitOptions.None) 
             where !string.IsNullOrWhiteSpace(v) select v).ToList();
    }
}
