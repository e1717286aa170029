// The app keeps static state (the connection, the container, the mappers): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
