using Xunit;

// The tests share the host stand-in's one active document and main window.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
