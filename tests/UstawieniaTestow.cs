using Xunit;

// Konfiguracja, dziennik i fabryka sesji sa jedne na proces: testy biegna po kolei.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
