using Xunit;

// The engine stand-in keeps one scene in static state, as Unity has one player: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
