namespace ToolControlSystem.EventLog
{
    public static class EventLog
    {
        /// <summary>
        /// The location at the top of the location tree.
        /// </summary>
        public const int ROOT_LOCATION_ID = 1;
    }
}
