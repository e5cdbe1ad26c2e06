using Xunit;

// The tests share one stand-in printer library and (later) one Windows Forms message loop: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
