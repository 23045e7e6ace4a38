using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Staple
{
    //Extends Component so that it is easier to do Coroutines and manage them, since Unity's coroutines
    //don't have all the nice things like knowing if its running or being able to access it later or even cancel it
    public static class RoutineHelperExtensions
    {
        public static Coroutine StartRoutine(this Component component, IEnumerator coroutine)
        {
            // Adds a RoutineHelper on first use. The coroutines run on that helper, not on the
            // component passed in.
            return component.GetOrAddComponent<RoutineHelper>().Run(coroutine);
        }

        public static Tuple<Coroutine, IEnumerator> StartRoutine(this Component component, IEnumerator[] coroutines)
        {
            return component.GetOrAddComponent<RoutineHelper>().Run(coroutines);
        }

        public static void StopRoutine(this Component component, IEnumerator routine)
        {
            Stop(component, routine);
        }

        private static void Stop(Component component, IEnumerator routine)
        {
            // GetComponent is used instead of GetOrAdd, so stopping never adds a helper.
            RoutineHelper routineHelper = component.GetComponent<RoutineHelper>();
            if (routineHelper != null)
            {
                routineHelper.Stop(routine);
            }
        }

        public static void StopAllRoutines(this Component component)
        {
            RoutineHelper routineHelper = component.GetComponent<RoutineHelper>();
            if (routineHelper != null)
            {
                routineHelper.StopAll();
            }
        }

        public static Routine DestroyAfter(this Component component, float seconds)
        {
            // Destroys the component's whole GameObject after the delay.
            return new Routine(component, MonoBehaviourExtensions.DestroyAfterRoutine(component, seconds));
        }

        public static Routine DestroyAfter(this GameObject gameObject, float seconds)
        {
            // The helper runs the routine and supplies the GameObject to destroy.
            RoutineHelper routineHelper = gameObject.GetOrAddComponent<RoutineHelper>();
            return new Routine(routineHelper, MonoBehaviourExtensions.DestroyAfterRoutine(routineHelper, seconds));
        }
        
    }
}
