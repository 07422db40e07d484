using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// the engine's part: a Text and a MyProfiler on an object, about two seconds of frames
public class Program
{
    public static void Main() {
        GameObject gameObject = new GameObject();
        Text text = gameObject.AddComponent<Text>();
        MyProfiler profiler = gameObject.AddComponent<MyProfiler>();
        for ( int frame = 0; frame < 200; frame++ ) {
            // Two physics steps per frame, so the physics rate shown is twice the update rate.
            gameObject.RunFrame( 2 );
            if ( profiler.isTimeExpired( 1000 ) ) Console.WriteLine( text.text );
            Thread.Sleep( 10 );
        }
    }
}
