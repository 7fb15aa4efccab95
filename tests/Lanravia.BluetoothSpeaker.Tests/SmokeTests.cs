using System.Net.Http;
using Xunit;
using Xunit.Abstractions;

namespace Lanravia.BluetoothSpeaker.Tests
{
    public class SmokeTests
    {
        private readonly ITestOutputHelper output;
        public SmokeTests(ITestOutputHelper output) { this.output = output; }

        [Fact]
        public void Select()
        {
            output.WriteLine(TestHost.Send(HttpMethod.Get, "/selectapi/cmsBluetoothCommandSelectAjax?webId=1&keyWord=x&page=1&limit=10", TestHost.Admin).ToString());
        }
    }
}
