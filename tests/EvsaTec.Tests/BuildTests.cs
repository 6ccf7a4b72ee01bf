/*
 * Checks that the library reports version 1 and counts a date as outdated only once it is past the
 * expiration date, not at it.
 */
using Xunit;

namespace EvsaTec.Tests
{
    public class BuildTests
    {
        [Fact]
        public void NativeLibrary_GivesVersionAndIsOutdatedOnlyAfterExpiration()
        {
            ulong expiration = Build.getExpirationDate();

            Assert.Equal(1, Build.getVersion());
            Assert.False(Build.isOutdatedAt(expiration));
            Assert.True(Build.isOutdatedAt(expiration + 1));
        }
    }
}
