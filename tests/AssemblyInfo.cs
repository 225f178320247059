using Xunit;

// EmployeeBll keeps its login cache in a static field, so tests that reach it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
