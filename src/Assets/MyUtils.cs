using System;

public class MyUtils
{
    // current clock time in milliseconds
    public static long GetTimeMillis() {
        // Wall-clock UTC milliseconds since 1970, so a system clock change shifts it.
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}
