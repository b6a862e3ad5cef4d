/*
 * Carries a condition's code, where it arose and free text, and raises it as an exception whose
 * message is ConditionInfo.LogInfo's text. For example, ReportFactory's check gives
 * "ReportColumnOrderIsNull at Cla_ReportFactory_GetReportData: report". Catchers can read the
 * codes from Condition instead of parsing that message.
 */
using System;
using ToolControlSystem.Enums;

namespace ToolControlSystem
{
    /// <summary>
    /// A condition: what happened, where, and what is known of it.
    /// </summary>
    public class ConditionInfo
    {
        public ConditionInfo(ConditionCodes condition, ConditionLocations location, string info)
        {
            Condition = condition;
            Location = location;
            Info = info;
        }

        public ConditionCodes Condition { get; }
        public ConditionLocations Location { get; }
        public string Info { get; }

        public string LogInfo() => $"{Condition} at {Location}: {Info}";
    }

    public class ToolControlException : Exception
    {
        public ToolControlException(ConditionInfo condition)
            : base(condition.LogInfo())
        {
            Condition = condition;
        }

        public ConditionInfo Condition { get; }
    }
}
