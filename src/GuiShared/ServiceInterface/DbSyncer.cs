using System.Collections.Generic;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.ServiceInterface.StreamHelpers;
using ToolControlSystem.Wcf;

namespace GuiShared.ServiceInterface
{
    /// <summary>
    /// Pulls data from the service through the console's stream connection.
    /// </summary>
    public class DbSyncer
    {
        private readonly IDisplayManagerBase mInfo;

        public DbSyncer(IDisplayManagerBase info)
        {
            mInfo = info;
        }

        /// <summary>
        /// The default customizations of the employee, or, with no employee given, of the location.
        /// </summary>
        public List<WcfCustomization> StreamCustomizations(int? employeeId = null, int? locationId = null)
        {
            if (mInfo.StreamInterface == null)
                throw new ToolControlException(new ConditionInfo(ConditionCodes.ServicePingFailed, ConditionLocations.Cla_DbSyncer_StreamCustomizations, "No service connection"));

            using (var stream = mInfo.StreamInterface.PullCustomizations(employeeId, locationId, mInfo.StreamToken))
                return new StreamReceiver(mInfo.ServiceInfo).ExtractData<List<WcfCustomization>>(stream);
        }
    }
}
