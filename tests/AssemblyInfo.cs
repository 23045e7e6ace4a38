// The stand-in engine is one global scene, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
