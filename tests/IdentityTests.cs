using TorpedoUltimate;
using Xunit;

namespace TorpedoUltimate.Tests
{
    public class IdentityTests
    {
        [Fact]
        public void MachineIdIsTheSameFromEveryInstance()
        {
            // About copies this id and Activation sends it; the licence server's reply is checked
            // against it, so two instances must agree.
            Assert.Equal(new PreFunctions().GetMyId(), new PreFunctions().GetMyId());
        }

        [Fact]
        public void HashSeparatesTextAndRepeatsForEqualText()
        {
            ClassHash CH = new ClassHash();
            Assert.Equal(CH.Hash("ABCD-1234"), CH.Hash("ABCD-1234"));
            Assert.NotEqual(CH.Hash("ABCD-1234"), CH.Hash("ABCD-1235"));
        }
    }
}
