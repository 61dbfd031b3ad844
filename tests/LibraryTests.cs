using System;
using Net2WebAPI;
using Xunit;

namespace Tests
{
    public class LibraryTests
    {
        [Fact]
        public void StatusDescription()
        {
            Assert.Equal("bh.G", Net2ApiClient.GetStatusDescription(99));
        }
    }
}
