// A stand-in for the Unity engine, which cannot run here: only what the game's scripts call,
// and the engine's own part of creating objects and running their frames in Unity's order.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject;
        internal bool started;

        public T GetComponent<T>() where T : Component {
            foreach ( Component component in gameObject.components ) if ( component is T found ) return found;
            return null;
        }

        // a missing component is false
        public static implicit operator bool( Component component ) {
            return component != null;
        }
    }

    public class MonoBehaviour: Component
    {
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
    }

    public class GameObject
    {
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// Unlike Unity, this stub calls no Awake or OnEnable when a component is added.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add( component );
            return component;
        }

        // one frame: Start once, the physics steps, Update, LateUpdate
        public void RunFrame( int physicsSteps ) {
            Time.frameCount ++;
            foreach ( Component component in components ) {
                if ( !component.started ) Call( component, "Start" );
                component.started = true;
            }
            for ( int i = 0; i < physicsSteps; i++ ) CallAll( "FixedUpdate" );
            CallAll( "Update" );
            CallAll( "LateUpdate" );
        }

        private void CallAll( string method ) {
            foreach ( Component component in components ) Call( component, method );
        }

        // the engine calls these by name, private or public
        private static void Call( Component component, string method ) {
            component.GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic )?.Invoke( component, null );
        }
    }
}

namespace UnityEngine.UI
{
    public class Text: MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.Rendering
{
}

namespace Unity.Profiling
{
    public enum ProfilerCategory { Memory }

    public enum ProfilerRecorderOptions { Default }

    public struct ProfilerRecorder
    {
        public bool Valid { get; private set; }

        // this process's memory in bytes
        public long LastValue => Environment.WorkingSet;

        public static ProfilerRecorder StartNew( ProfilerCategory category, string statName, int capacity, ProfilerRecorderOptions options ) {
            return new ProfilerRecorder { Valid = true };
        }
    }
}
