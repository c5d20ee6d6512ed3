using Xunit;

// The engine's services are one static registry and MonoGame runs one game at a time: the tests run one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
