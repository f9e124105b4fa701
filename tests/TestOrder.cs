using Xunit;

// The model keeps its state in statics (EVManager, SystemSetting, RandomCreator): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
