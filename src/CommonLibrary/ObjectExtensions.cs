namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Extension methods on every object.
    /// </summary>
    public static class ObjectExtensions
    {
        public static bool IsNull(this object value)
        {
            return value == null;
        }
    }
}
