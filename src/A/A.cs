namespace A;

/// <summary>
/// The obfuscated helper class whose start-up hook the seepage window calls first
/// (<c>global::A.A.no()</c>). Nothing in the repository says what the hook does; it is kept as a
/// call that does nothing.
/// </summary>
internal static class A
{
    internal static void no() { }
}
