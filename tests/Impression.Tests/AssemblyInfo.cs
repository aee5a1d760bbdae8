using Xunit;

// Tests that touch OpenGL share one context and one display: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
