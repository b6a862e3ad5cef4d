/*
 * Reads default customizations from the customization table for one employee or one location,
 * mapping each row with Read. The caller owns the connection, and results are ordered by id.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using ToolControlSystem.Enums;
using ToolControlSystem.Wcf;

namespace ToolControl.Database.Getters
{
    public class WcfCustomizationGetter
    {
        /// <summary>
        /// The column order here fixes the indexes that Read uses.
        /// </summary>
        private const string SELECT_SQL = "SELECT id, customization_type, employee_id, location_id, is_default, serialized_data FROM customization";

        private readonly DbConnection mConnection;

        public WcfCustomizationGetter(DbConnection connection)
        {
            mConnection = connection;
        }

        /// <summary>
        /// Only rows with is_default set are returned; an employee with none gives an empty list.
        /// </summary>
        public List<WcfCustomization> FilterByDefaultForEmployeeId(int employeeId)
            => mConnection.ReadAll(Read, SELECT_SQL + " WHERE is_default AND employee_id = @p0 ORDER BY id", employeeId);

        public List<WcfCustomization> FilterByDefaultForLocationId(int locationId)
            => mConnection.ReadAll(Read, SELECT_SQL + " WHERE is_default AND location_id = @p0 ORDER BY id", locationId);

        /// <summary>
        /// customization_type is stored as the enum's name, so an unknown name makes Enum.Parse
        /// throw; null employee, location or data columns map to null.
        /// </summary>
        private static WcfCustomization Read(DbDataReader r) => new WcfCustomization
        {
            Id = r.GetInt32(0),
            CustomizationType = (CustomizationTypes)Enum.Parse(typeof(CustomizationTypes), r.GetString(1)),
            EmployeeId = r.IsDBNull(2) ? (int?)null : r.GetInt32(2),
            LocationId = r.IsDBNull(3) ? (int?)null : r.GetInt32(3),
            IsDefault = r.GetBoolean(4),
            SerializedData = r.IsDBNull(5) ? null : r.GetString(5),
        };
    }
}
