// Stand-in for the product's service, a server that can't be had here: an in-process implementation
// of its streaming contract that serves report data and customizations from the database this process
// is configured with, written as UTF-8 JSON, the way StreamReceiver reads it.
using System.IO;
using System.Text;
using Newtonsoft.Json;
using ToolControl.Database;
using ToolControl.Database.Getters;
using ToolControlReports;
using ToolControlSystem.Interfaces;
using ToolControlSystem.Wcf;

namespace ServiceStandIn
{
    public class StreamServiceStandIn : IStreamInterface
    {
        /// <summary>
        /// The service gets only the request, so the report's columns come from its ReportXmlString.
        /// </summary>
        public Stream PullSectionReportData(WcfReportRequestData request, string token)
            => Write(ReportFactory.GetReportData(request, null));

        public Stream PullCustomizations(int? employeeId, int? locationId, string token)
        {
            using (var conn = DalFactory.GetDbConnection(DalFactory.ConfiguredConnectionString))
            {
                conn.Open();
                var getter = new WcfCustomizationGetter(conn);
                return Write(employeeId.HasValue
                    ? getter.FilterByDefaultForEmployeeId(employeeId.Value)
                    : getter.FilterByDefaultForLocationId(locationId.Value));
            }
        }

        private static Stream Write(object data) => new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data)));
    }
}
