using Xunit;

// CacheMgr and CommRequestMgr are static: the test classes, each with its own stand-in, must not
// run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
