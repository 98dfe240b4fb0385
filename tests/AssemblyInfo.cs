using Xunit;

// The engine stand-in is one process-wide world (objects, frame loop, statics of the scripts):
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
