/*
 * Declares three int enums: a Type with Unknown at 0, a severity running from Critical at 0 to
 * Specified at 3, and a three-step state.
 */
namespace Ixmebex.UsageCounters
{
    /// <summary>
    /// Type types
    /// </summary>
    public enum Type
    {
        Unknown = 0,

        Variable = 1,

        Fixed = 2,
    }

    public enum eSeverity
    {
        Critical    = 0,

        High   = 1,

        Low    = 2,

        Specified = 3,
    }

    public enum eState
    {
        Set        = 0,

        Acknowledged    = 1,

        Clear    = 2,
    }
}
