// Stand-in for the Prime31 plug-ins' namespace: named in a using, nothing in it is called.
namespace Prime31
{
    internal static class Plugin { }
}
