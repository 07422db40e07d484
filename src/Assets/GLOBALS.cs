/// <summary>
/// Static and mutable; tests that switch this off must set it back.
/// </summary>
public class GLOBALS
{
    // MyProfiler shows its stats while this is on
    public static bool ENABLE_PROFILING_OUTPUT = true;
}
