using Xunit;

// The program's Messenger.Default, Resources.Culture and NLog configuration are shared by the whole process:
// the tests run one after the other, as the program's own parts do.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
