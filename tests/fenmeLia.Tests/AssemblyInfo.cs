using Xunit;

// The plug-in keeps its host, settings and cloud tokens in statics (AppHelper, ProcessHelper,
// FintechEhoCloudService), as the program does: collections run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
