/*
 * Holds one compile-time string constant that other code can reference.
 */
namespace WindowsFormsDSP
{
    public static class buildversion
    {
        public const string BUILDTIME = "20250331085827";
    }
}
