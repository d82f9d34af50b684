using Xunit;

// CacheMgr, CommRequestMgr and MyCarWebService are static: the test classes, each with its own
// stand-in, run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
