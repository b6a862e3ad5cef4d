using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using ToolControlReports.EventHistoryReport;

namespace ToolControlReports
{
    /// <summary>
    /// A report of the consoles: its columns, in the order they are shown.
    /// </summary>
    public abstract class AbstractReport
    {
        private static readonly DataContractSerializer ReportNodesSerializer = new DataContractSerializer(typeof(List<ReportHeadersEnum>));

        public abstract List<ReportHeadersEnum> ReportNodes { get; }

        /// <summary>
        /// The columns as XML, for a request that reaches the service without its report.
        /// </summary>
        public string DataContractSerializeReportNodes()
        {
            var writer = new StringWriter();
            using (var xml = XmlWriter.Create(writer))
                ReportNodesSerializer.WriteObject(xml, ReportNodes);
            return writer.ToString();
        }

        internal static List<ReportHeadersEnum> DataContractDeserializeReportNodes(string reportXml)
        {
            using (var xml = XmlReader.Create(new StringReader(reportXml)))
                return (List<ReportHeadersEnum>)ReportNodesSerializer.ReadObject(xml);
        }
    }

    public class SaveReportData
    {
        public string ReportName { get; set; }
        public string ReportDescription { get; set; }
    }
}
