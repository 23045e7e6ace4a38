using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Staple
{
    //Wrapper class for IEnumerator/Coroutines for easier usage, timing, and handling
    public class Routine
    {
        private IEnumerator iEnumerator;
        private YieldInstruction coroutine;

        //Unity component on which to run the coroutine
        private Component component;

        /// <summary>
        /// Leaves the enumerator null, so Start and Stop do nothing and Start returns null.
        /// </summary>
        public Routine(Component component)
        {
            this.component = component;
        }

        /// <summary>
        /// Creates a Routine object that can be used to easily keep track of and control coroutines. 
        /// </summary>
        /// <param name="gameObject">The GameObject to execute the routine on, use Scene.globalComponent if you want it to execute on our global. Usually just use this.gameObject</param>
        /// <param name="coroutine">The coroutine (IEnumerator) to execute</param>
        public Routine(GameObject gameObject, IEnumerator coroutine)
            : this(gameObject.GetOrAddComponent<RoutineHelper>(), coroutine, true) { }

        /// <summary>
        /// Creates a Routine object that can be used to easily keep track of and control coroutines. 
        /// </summary>
        /// <param name="component">The MonoBehavior to execute the routine on, use Scene.Find.Component&lt;DummyComponent&gt;() if you want it to execute on our global. Usually just use this</param>
        /// <param name="coroutine">The coroutine (IEnumerator) to execute</param>
        /// <param name="startImmediately">If false, the routine will not execute immediately, call routine.Start() to begin execution</param>
        public Routine(Component component, IEnumerator coroutine, bool startImmediately = true)
        {
            // Runs on the RoutineHelper of this component's GameObject, which is added if missing.
            this.component = component;
            this.iEnumerator = coroutine;

            if (startImmediately)
            {
                Start();
            }
        }

        //Stops the execution of an IEnumerator
        public void Stop()
        {
            if (iEnumerator != null)
            {
                // This is a no-op when the GameObject has no RoutineHelper or the enumerator is
                // not tracked there.
                component.StopRoutine(iEnumerator);
            }
        }

        //Begins the execution of an IEnumerator
        public YieldInstruction Start()
        {
            if (iEnumerator != null)
            {
                coroutine = component.StartRoutine(iEnumerator);
            }
            // This is null before Start or when there is no enumerator.
            return coroutine;
        }

        //Allow automatic implicit conversion of this class into a YieldInstruction to make it easier to write async code
        public static implicit operator YieldInstruction(Routine routine) { return routine.coroutine; }
        /// <summary>
        /// Converting before Start gives null, and a yield return of null waits only one frame.
        /// </summary>
        public static implicit operator Coroutine(Routine routine) { return (Coroutine)routine.coroutine; }
    }
}
