using CoreFormMode;
using Xunit;

namespace GaltaTra.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void AssemblyLoads()
        {
            Assert.Equal("GaltaTra", typeof(FormMode).Assembly.GetName().Name);
        }
    }
}
