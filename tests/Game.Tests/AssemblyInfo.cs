using Xunit;

// The engine stand-in's frame loop, PlayerPrefs and the console are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
