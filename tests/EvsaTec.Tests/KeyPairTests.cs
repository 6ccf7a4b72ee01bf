/*
 * Checks that generating a 1024-bit key pair gives an object that can be disposed twice without
 * error, and that a 100-bit length gives null.
 */
using Xunit;

namespace EvsaTec.Tests
{
    public class KeyPairTests
    {
        [Fact]
        public void Generate_GivesKeyPairThatCanBeDisposedTwice()
        {
            KeyPair keyPair = KeyPair.Generate(1024);

            Assert.NotNull(keyPair);
            keyPair.Dispose();
            keyPair.Dispose();
        }

        [Fact]
        public void Generate_GivesNullForRefusedLength()
        {
            Assert.Null(KeyPair.Generate(100));
        }
    }
}
