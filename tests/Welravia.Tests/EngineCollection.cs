using Xunit;

namespace Welravia.Tests
{
    /// <summary>The engine stand-in is static (one frame loop, one kernel): tests that boot it run one at a time.</summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }
}
