/*
 * Builds an ordered list of coroutine steps for a component and runs them one after another
 * through the RoutineHelper on that component. Steps are collected with the Add overloads, and
 * Start passes them all to StartRoutine as one array. The wrapper enumerator it gets back is kept
 * so that Stop can end the sequence together with its running step. The non-generic class forwards
 * every call to a RoutineSequence<Component>.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Staple
{
    public class RoutineSequence<T> where T : Component
    {
        /// <summary>
        /// Wrapper enumerator returned by the helper on Start; Stop passes it to StopRoutine.
        /// </summary>
        private IEnumerator iEnumerator;
        private YieldInstruction instruction;
        private List<IEnumerator> iEnumerators = new List<IEnumerator>();

        private T component;

        public RoutineSequence(T component, params IEnumerator[] coroutines)
        {
            this.component = component;
            iEnumerators.AddRange(coroutines);
        }

        public RoutineSequence(T component, System.Func<T, IEnumerator[]> func)
        {
            this.component = component;
            iEnumerators.AddRange(func(this.component));
        }
        
        public void Add(IEnumerator enumerator)
        {
            iEnumerators.Add(enumerator);
        }

        public void Add(System.Func<T, IEnumerator[]> func)
        {
            // The delegate is invoked right away, so its enumerators are created when added,
            // though an iterator's body does not run until the helper starts it.
            iEnumerators.AddRange(func(component));
        }
        
        public void Add(System.Func<T, IEnumerator> func)
        {
            iEnumerators.Add(func(component));
        }

        public void Add(System.Action<T> action)
        {
            iEnumerators.Add(ExecuteAction(action));
        }

        public void AddWait(float seconds)
        {
            iEnumerators.Add(Wait(seconds));
        }

        //Stops the execution of an IEnumerator
        public void Stop()
        {
            component.StopRoutine(iEnumerator);
        }

        //Begins the execution of an IEnumerator
        public Coroutine Start()
        {
            // Each step starts only after the one before it has finished, because the helper's
            // sequence wrapper yields on each step's coroutine in array order.
            Tuple<Coroutine, IEnumerator> instructionAndEnumerator = component.StartRoutine(iEnumerators.ToArray());
            instruction = instructionAndEnumerator.First;
            iEnumerator = instructionAndEnumerator.Second;
            return (Coroutine)instruction;
        }

        private IEnumerator ExecuteAction(System.Action<T> action)
        {
            // The action runs when its step is reached, and the step then waits one frame before
            // the next step begins.
            action(component);
            yield return null;
        }

        private IEnumerator Wait(float seconds)
        {
            yield return new WaitForSeconds(seconds);
        }
    }

    public class RoutineSequence
    {
        private RoutineSequence<Component> routineSequence;

        public RoutineSequence(Component component, params IEnumerator[] coroutines)
        {
            routineSequence = new RoutineSequence<Component>(component, coroutines);   
        }

        public void Add(IEnumerator enumerator)
        {
            routineSequence.Add(enumerator);
        }

        public void Add(System.Func<Component, IEnumerator[]> func)
        {
            routineSequence.Add(func);
        }

        public void Add(System.Func<Component, IEnumerator> func)
        {
            routineSequence.Add(func);
        }

        public void Add(System.Action<Component> action)
        {
            routineSequence.Add(action);
        }

        public void AddWait(float seconds)
        {
            routineSequence.AddWait(seconds);
        }

        //Stops the execution of an IEnumerator
        public void Stop()
        {
            routineSequence.Stop();
        }

        //Begins the execution of an IEnumerator
        public Coroutine Start()
        {
            return routineSequence.Start();
        }
    }
}
