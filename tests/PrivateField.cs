using System.Reflection;

static class PrivateField
{
    /// <summary>Reads a private field of an object, such as a window's control.</summary>
    public static T Get<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }
}
