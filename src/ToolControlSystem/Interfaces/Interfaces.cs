using System.Collections.Generic;
using System.IO;
using ToolControlSystem.DisplayClasses;
using ToolControlSystem.Wcf;

namespace ToolControlSystem.Interfaces
{
    public interface IHotLinkListProviderPlusNavigation
    {
        List<HotLinkOption> GetHotLinkOptions(bool isSingleSelection);
        HotLinkOption GetPrimaryNavigationOption();
    }

    public interface IScreenObject
    {
    }

    /// <summary>
    /// The service's streaming contract. Each pull answers with a stream that StreamReceiver reads.
    /// </summary>
    public interface IStreamInterface
    {
        /// <summary>
        /// The rows of the report, as List&lt;string[]&gt;.
        /// </summary>
        Stream PullSectionReportData(WcfReportRequestData request, string token);

        /// <summary>
        /// The default customizations of the employee, or, with no employee given, of the location,
        /// as List&lt;WcfCustomization&gt;.
        /// </summary>
        Stream PullCustomizations(int? employeeId, int? locationId, string token);
    }
}
