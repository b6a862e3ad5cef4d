/*
 * Looks up one device by serial number on a caller-supplied connection, giving its serial number
 * and inventory location id. The getter never opens or disposes that connection, so the caller
 * owns it.
 */
using System.Data.Common;
using System.Linq;
using ToolControlSystem.Wcf;

namespace ToolControl.Database.Getters
{
    public class WcfDeviceGetter
    {
        private readonly DbConnection mConnection;

        public WcfDeviceGetter(DbConnection connection)
        {
            mConnection = connection;
        }

        /// <summary>
        /// Null when no device has this serial number.
        /// </summary>
        public WcfDevice GetByPrimaryKey(string serialNumber)
            => mConnection.ReadAll(
                r => new WcfDevice { SerialNumber = r.GetString(0), InventoryLocationId = r.GetInt32(1) },
                "SELECT serial_number, inventory_location_id FROM device WHERE serial_number = @p0",
                serialNumber).FirstOrDefault();
    }
}
