/*
 * Drives MyProfiler through the stub engine's frame loop and reads its stats back by parsing the
 * "name = value" text it writes, either into a Text on the same object or from GetDataString when
 * there is none. The test that turns profiling off changes the shared GLOBALS flag and sets it
 * back.
 */
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// one class: GLOBALS is shared state
public class MyProfilerTests
{
    // frames of 2 physics steps with a short sleep
    static void Run( GameObject gameObject, int frames ) {
        for ( int i = 0; i < frames; i++ ) {
            gameObject.RunFrame( 2 );
            Thread.Sleep( 5 );
        }
    }

    /// <summary>
    /// Captures the digits, dots and commas after "name = "; a missing stat leaves the group empty,
    /// so double.Parse throws and the test fails.
    /// </summary>
    static double Stat( string text, string name ) {
        return double.Parse( Regex.Match( text, name + @" = ([\d.,]+)" ).Groups[1].Value );
    }

    [Fact]
    public void OverlayShowsRatesAndMemory() {
        GameObject gameObject = new GameObject();
        Text text = gameObject.AddComponent<Text>();
        gameObject.AddComponent<MyProfiler>();
        Run( gameObject, 30 );
        // frames within the same millisecond
        for ( int i = 0; i < 10; i++ ) gameObject.RunFrame( 2 );
        double update = Stat( text.text, "Update Frame Rate" );
        Assert.True( update > 0 );
        // Each frame runs two FixedUpdate calls, so the physics rate should be twice the update
        // rate, within 0.2 either way: an update rate of 50 allows 99.8 to 100.2.
        Assert.InRange( Stat( text.text, "Physics Frame Rate" ), 2 * update - 0.2, 2 * update + 0.2 );
        Assert.Matches( @"Total Reserved Memory \(MB\) = \d+", text.text );
    }

    [Fact]
    public void ProfilingOffShowsNoStats() {
        GLOBALS.ENABLE_PROFILING_OUTPUT = false;
        GameObject gameObject = new GameObject();
        Text text = gameObject.AddComponent<Text>();
        gameObject.AddComponent<MyProfiler>();
        Run( gameObject, 5 );
        // Restored before asserting, so a failed check still leaves profiling on for the other
        // tests.
        GLOBALS.ENABLE_PROFILING_OUTPUT = true;
        Assert.Null( text.text );
    }

    [Fact]
    public void TimeExpiresOncePerDuration() {
        MyProfiler profiler = new GameObject().AddComponent<MyProfiler>();
        Assert.True( profiler.isTimeExpired( 1000 ) );
        Assert.False( profiler.isTimeExpired( 1000 ) );
    }

    [Fact]
    public void RunsWithoutText() {
        GameObject gameObject = new GameObject();
        MyProfiler profiler = gameObject.AddComponent<MyProfiler>();
        Run( gameObject, 10 );
        Assert.True( Stat( profiler.GetDataString(), "Update Frame Rate" ) > 0 );
    }
}
