using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Staple
{
    //Helper component for managing coroutine instances
    public class RoutineHelper : MonoBehaviour
    {
        /// <summary>
        /// Only enumerators started through Run are listed, and Stop ignores any others.
        /// </summary>
        private List<IEnumerator> runningCoroutines = new List<IEnumerator>();
        // The steps of each sequence started through Run, so that stopping the sequence also stops its step.
        private Dictionary<IEnumerator, IEnumerator[]> sequenceSteps = new Dictionary<IEnumerator, IEnumerator[]>();

        /// <summary>
        /// Runs an IEnumerator on this component as a Coroutine
        /// </summary>
        public Coroutine Run(IEnumerator routine)
        {
            return StartCoroutine(Wrap(routine));
            
        }

        /// <summary>
        /// Stops an IEnumerator running on this component as a Coroutine. Note that this does not include Unity Coroutines!
        /// </summary>
        public void Stop(IEnumerator routine)
        {
            if (!runningCoroutines.Contains(routine))
                return;

            StopCoroutine(routine);
            runningCoroutines.Remove(routine);
            IEnumerator[] steps;
            if (sequenceSteps.TryGetValue(routine, out steps))
            {
                sequenceSteps.Remove(routine);
                foreach (IEnumerator step in steps)
                    Stop(step);
            }
        }

        //Wrapper for an IEnumerator that allows it to be executed as a Coroutine
        private IEnumerator Wrap(IEnumerator routine)
        {
            runningCoroutines.Add(routine);
            // Yielding a coroutine waits until it finishes, so the enumerator stays listed while
            // it runs.
            yield return StartCoroutine(routine);
            runningCoroutines.Remove(routine);
            sequenceSteps.Remove(routine);
        }

        public Tuple<Coroutine, IEnumerator> Run(params IEnumerator[] sequence)
        {
            IEnumerator coroutine = WrapSequence(sequence);
            sequenceSteps[coroutine] = sequence;
            // The sequence enumerator is returned so that Stop can target the whole sequence.
            return Tuple.New(StartCoroutine(Wrap(coroutine)), coroutine);   
        }

        private IEnumerator WrapSequence(params IEnumerator[] sequence)
        {
            foreach (IEnumerator routine in sequence)
            {
                // Each step is listed while it runs, so it can also be stopped on its own.
                runningCoroutines.Add(routine);
                yield return StartCoroutine(routine);
                runningCoroutines.Remove(routine);
            }
        }

        /// <summary>
        /// Stops all IEnumerators running on this component as a Coroutine.
        /// </summary>
        public void StopAll()
        {
            for (int i = runningCoroutines.Count - 1; i >= 0; i--)
            {
                Stop(runningCoroutines[i]);
            }
        }
    }
}
