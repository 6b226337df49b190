using Xunit;

namespace Garretor.Dispenser.Tests
{
    /// <summary>
    /// Tests that touch GlobalManager.Instance or the static FTP client run one at a time.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class GlobalManagerCollection
    {
        public const string Name = "GlobalManager";
    }
}
