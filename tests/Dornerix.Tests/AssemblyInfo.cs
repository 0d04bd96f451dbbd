using Xunit;

// The stand-in scanner listens on fixed ports (TCP 8087/8088, UDP 8087/6000), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
