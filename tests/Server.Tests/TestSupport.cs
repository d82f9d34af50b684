using Xunit;

// CacheMgr, CommRequestMgr and MyCarWebService keep static state (cache folder, server addresses,
// session): the test classes, each with its own stand-in, run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
