using System;
using System.ServiceModel;
using ToolControlSystem;
using ToolControlSystem.Enums;

namespace GuiShared
{
    public class ServiceWrapper
    {
        /// <summary>
        /// Runs a call to the service. A service that can't be reached becomes a ToolControlException
        /// with ConditionCodes.ServicePingFailed; any other error passes unchanged.
        /// </summary>
        public void TryServiceOp_Exception(ConditionLocations location, Action serviceOp)
        {
            try
            {
                serviceOp();
            }
            catch (Exception e) when (e is CommunicationException || e is TimeoutException)
            {
                throw new ToolControlException(new ConditionInfo(ConditionCodes.ServicePingFailed, location, e.Message));
            }
        }
    }
}
