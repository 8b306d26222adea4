using System.Threading.Tasks;
using Xunit;

namespace Velranex.Core.Implementations.Tests
{
    public class SmokeTests
    {
        [Fact]
        public async Task OwnUserAfterLogin()
        {
            await using var app = await TestApp.StartAsync();
            Assert.Equal("admin", (await app.Users.GetOwnUser()).Username);
        }
    }
}
