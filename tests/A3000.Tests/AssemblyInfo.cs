// Windows Forms under Mono is not safe with forms on several threads at once: the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
