using ToolControlSystem.Enums;

namespace ToolControlSystem.DisplayClasses
{
    /// <summary>
    /// One entry of a hot-link menu: the object it leads to and the menu group it stands in.
    /// </summary>
    public class HotLinkOption
    {
        public HotLinkOption(HotLinkMenuGroupTypes group, HotLinkObjectTypes objectType, int id, int locationId = -1)
            : this(group, objectType, id, locationId, -1, -1)
        {
        }

        public HotLinkOption(HotLinkMenuGroupTypes group, HotLinkObjectTypes objectType, int id, int locationId, int extraId1, int extraId2)
        {
            Group = group;
            ObjectType = objectType;
            Id = id;
            LocationId = locationId;
            ExtraId1 = extraId1;
            ExtraId2 = extraId2;
        }

        public HotLinkMenuGroupTypes Group { get; }
        public HotLinkObjectTypes ObjectType { get; }
        public int Id { get; }
        public int LocationId { get; }
        public int ExtraId1 { get; }
        public int ExtraId2 { get; }
    }

    /// <summary>
    /// Where a hot link leads: the console and the option chosen.
    /// </summary>
    public class HotLinkNavigationInfo
    {
        public HotLinkNavigationInfo(GuiTypes targetGui, HotLinkOption option)
        {
            TargetGui = targetGui;
            Option = option;
        }

        public GuiTypes TargetGui { get; }
        public HotLinkOption Option { get; }

        public string LogInfo() => $"Hot link to {TargetGui}: {Option.Group} {Option.ObjectType} {Option.Id} at location {Option.LocationId}";
    }

    public class NameId
    {
    }
}
