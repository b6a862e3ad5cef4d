/*
 * Reads the device's serial number from table device_parameters through ReadAll on the connection
 * the caller passes in, which is neither opened nor disposed here.
 */
using System.Data.Common;
using System.Linq;
using ToolControl.Database;

namespace Database
{
    public class DeviceParameters
    {
        public string SerialNumber { get; set; }
    }

    /// <summary>
    /// The parameters of the device whose database this is.
    /// </summary>
    public class DeviceParametersDb
    {
        private readonly DbConnection mConnection;

        public DeviceParametersDb(DbConnection connection)
        {
            mConnection = connection;
        }

        /// <summary>
        /// FirstOrDefault returns null for an empty table and the first row when there are several.
        /// </summary>
        public DeviceParameters GetDeviceParameters()
            => mConnection.ReadAll(r => new DeviceParameters { SerialNumber = r.GetString(0) }, "SELECT serial_number FROM device_parameters").FirstOrDefault();
    }
}
