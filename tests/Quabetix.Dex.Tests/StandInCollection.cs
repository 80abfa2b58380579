namespace Quabetix.Dex.Tests
{
    using Xunit;

    /// <summary>
    /// The tests that point Discovery at stand-in devices share its one static setting, so they
    /// run one after another.
    /// </summary>
    [CollectionDefinition("stand-in devices", DisableParallelization = true)]
    public class StandInCollection
    {
    }
}
