using ToolControlSystem.Enums;

namespace ToolControlSystem.Wcf
{
    public class WcfReportRequestData
    {
        public int ReportId { get; set; }
        public ReportTypes ReportType { get; set; }
        public int CurrentLocationId { get; set; }

        /// <summary>
        /// The report's columns, as AbstractReport.DataContractSerializeReportNodes writes them.
        /// </summary>
        public string ReportXmlString { get; set; }
    }

    public class WcfIdRelation
    {
        public int Id1 { get; set; }
        public int Id2 { get; set; }
    }

    /// <summary>
    /// A stored customization of an employee or of a location.
    /// </summary>
    public class WcfCustomization
    {
        public int Id { get; set; }
        public CustomizationTypes CustomizationType { get; set; }
        public int? EmployeeId { get; set; }
        public int? LocationId { get; set; }
        public bool IsDefault { get; set; }
        public string SerializedData { get; set; }
    }

    public class WcfDevice
    {
        public string SerialNumber { get; set; }
        public int InventoryLocationId { get; set; }
    }

    public class WcfEmployee
    {
        public int Id { get; set; }
    }

    public static class EmployeeDefaults
    {
        /// <summary>
        /// The placeholder employee of a console that nobody is logged in to.
        /// </summary>
        public static readonly WcfEmployee EmployeeLocked = new WcfEmployee { Id = 0 };
    }

    public class WcfServiceInfo
    {
        public string ServiceName { get; set; }
    }
}
