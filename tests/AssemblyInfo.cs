using Xunit;

// The service stand-in keeps one store for the process, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
