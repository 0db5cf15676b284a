/*
 * Five event condition kinds, numbered 0 to 4 in declaration order.
 */
namespace Welravia
{
    public enum EventConditionType
    {
        Chapter,
        Status,
        IsPlayer,
        CharacterUnlock,
        Event,
    }
}
