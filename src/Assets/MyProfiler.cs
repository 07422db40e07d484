/*
 * Keeps exponentially smoothed averages of update frame rate, update duration, physics step rate
 * and physics step interval, and writes them with total reserved memory to a UI Text each frame.
 * Update turns profiling on once the global flag is set, stamps the frame start and folds in both
 * the frame interval and the count of FixedUpdate calls made since the previous frame. FixedUpdate
 * counts steps and times the gaps between them. LateUpdate then measures how long has passed since
 * Update's stamp and refreshes the text. Each sample's weight is 1 - exp(-delta/avgFactor), so
 * older samples fade out over roughly avgFactor milliseconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using Unity.Profiling;

// This file used to display profiler stats

public class MyProfiler: MonoBehaviour
{
    //
    // variables
    //

    private bool profilerEnabled;
    private long timeUpdateStart;
    private long timePhysicsStart;
    private long timeLastUpdate;

    private int lastFrameCount;
    private long timeExpired;

    /// <summary>
    /// Time constant in milliseconds for every average: a 20 ms frame keeps exp(-20/500), about
    /// 0.961, of the old average.
    /// </summary>
    private double avgFactor = 500;

    private double avgUpdateFrameRate = 0;
    private double avgPhysicsFrameRate = 0;
    private long physicsFrameCount = 0;
    private double avgUpdateDuration = 0;
    private double avgPhysicsDuration = 0;
    private double updateScaler;
    private double physicsScaler;

    public Text myTextField = null;
    
    // https://docs.unity3d.com/Packages/com.unity.memoryprofiler@0.1/api/Unity.Profiling.Memory.MemoryNameEnum.html
    // https://docs.unity3d.com/Packages/com.unity.profiling@1.0/api/Unity.Profiling.ProfilerRecorder.html#Unity_Profiling_ProfilerRecorder_Capacity
    ProfilerRecorder totalReservedMemoryRecorder;

        void Start() {
            // Falls back to a Text on the same object, so LateUpdate can write there when none is
            // assigned.
            if ( !myTextField ) myTextField = GetComponent<Text>();
        }


        //
        // FixedUpdate has the same call frequency as for physics calculations
        // https://docs.unity3d.com/Manual/ExecutionOrder.html
        //

        private void FixedUpdate() {
            if ( !profilerEnabled ) return;
            // profiler calls
            physicsFrameCount ++;
            // Update sets timePhysicsStart back to 0 each frame, so the first step after a frame
            // only takes a start time and adds no interval.
            if ( timePhysicsStart == 0 ) {
                timePhysicsStart = MyUtils.GetTimeMillis();
                return;
            }
            long now = MyUtils.GetTimeMillis();
            double timeDelta = (now - timePhysicsStart);
            timePhysicsStart = now;
            // The average tracks the time between consecutive FixedUpdate calls, not how long a
            // step runs.
            physicsScaler = Math.Exp(-timeDelta / avgFactor );
            avgPhysicsDuration = avgPhysicsDuration * physicsScaler + timeDelta * (1 - physicsScaler);
       }

        public void Update() {

            // initialize profilerEnabled during first Update() call
            if ( GLOBALS.ENABLE_PROFILING_OUTPUT && !profilerEnabled ) {
                profilerEnabled = true;
                // https://docs.unity3d.com/Packages/com.unity.memoryprofiler@0.1/api/Unity.Profiling.Memory.MemoryNameEnum.html
                totalReservedMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "Total Reserved Memory", 1, ProfilerRecorderOptions.Default);
            }

            if ( !profilerEnabled ) return;

            // Skips a repeated call within the same frame, so each frame is counted once.
            if ( Time.frameCount <= lastFrameCount ) return;
            lastFrameCount = Time.frameCount;

            timeUpdateStart = MyUtils.GetTimeMillis();
            // frames within the same millisecond count as 1 ms apart
            double timeDelta = Math.Max(1, timeUpdateStart - timeLastUpdate);
            timeLastUpdate = timeUpdateStart;
            updateScaler = Math.Exp(-timeDelta / avgFactor );
            // Steps per second for the frame, for example 2 steps over a 20 ms frame give 2 * 1000
            // / 20 = 100.
            avgPhysicsFrameRate = avgPhysicsFrameRate * updateScaler + physicsFrameCount * 1000f/timeDelta * (1 - updateScaler);
            timePhysicsStart = 0;
            physicsFrameCount = 0;
            // For example a 20 ms gap gives 1000 / 20 = 50 frames per second.
            double updateFr = 1000/timeDelta;
            avgUpdateFrameRate = avgUpdateFrameRate * updateScaler + updateFr * (1 - updateScaler);
      }

        public string GetDataString() {
             return
                "\n" + "Update Frame Rate = " + string.Format("{0:0.0}",avgUpdateFrameRate) + 
                    "\n" + "Update Duration = " + string.Format("{0:0.0}",avgUpdateDuration) +
                    "\n" + "Physics Frame Rate = " + string.Format("{0:0.0}",avgPhysicsFrameRate) +
                    "\n" + "Physics Duration = " + string.Format("{0:0.0}",avgPhysicsDuration) +
                    "\n" + "Total Reserved Memory (MB) = " + (totalReservedMemoryRecorder.Valid ? (totalReservedMemoryRecorder.LastValue / 1024 / 1024).ToString() : "N/A") + "\n"
                    ;
        }
    /// <summary>
    /// Returns true at most once per durations_ms window and then restarts the window from now.
    /// timeExpired starts at 0, so the first call is true once the clock exceeds durations_ms.
    /// </summary>
    public bool isTimeExpired( long durations_ms ) {
            long timeNow = MyUtils.GetTimeMillis();
            bool isExpired = ( timeNow > timeExpired + durations_ms );
            if ( isExpired ) timeExpired =  timeNow;
            return isExpired;
         }

        void LateUpdate() {
            if ( !profilerEnabled ) return;
            // Reuses the weight computed in Update, so the duration average fades at the same rate
            // as the frame rate average.
            double timeDelta = MyUtils.GetTimeMillis() - timeUpdateStart;
            avgUpdateDuration = avgUpdateDuration * updateScaler + timeDelta * (1 - updateScaler);
            
            if ( myTextField ) myTextField.text = GetDataString();
        }


}
