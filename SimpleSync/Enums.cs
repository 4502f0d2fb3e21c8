/*
 * Direction and kind of a copy; Create is 0, OverWrite 1.
 */
namespace SimpleSync
{
    public enum ActionDirection
    {
        AToB,
        BToA
    }

    public enum ActionMethod
    {
        Create  = 0,
        OverWrite
    }
}
