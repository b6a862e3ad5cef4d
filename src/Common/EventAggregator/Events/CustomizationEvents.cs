using GuiShared.Events;

namespace Common.EventAggregator.Events
{
    /// <summary>
    /// Published when a stored customization changes; the payload is the customization id.
    /// </summary>
    public class CustomizationUpdateEvent : PubSubEvent<int>
    {
    }

    /// <summary>
    /// Published, with null, after the customizations were loaded again.
    /// </summary>
    public class CustomizationsRefreshedEvent : PubSubEvent<object>
    {
    }
}
