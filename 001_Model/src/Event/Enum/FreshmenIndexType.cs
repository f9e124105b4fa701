/*
 * Groups freshmen by role; Invalid, value 0, means no role.
 */
namespace Model.Event.Enum
{
    public enum FreshmenIndexType
    {
        Invalid,
        Pitcher,
        Catcher,
        InFielder,
        OutFielder
    }
}
