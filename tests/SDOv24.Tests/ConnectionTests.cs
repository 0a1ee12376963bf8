/*
 * Gives each test its own empty company folder, and checks that testing a connection fails for a
 * folder not yet created and succeeds once it exists.
 */
using System.IO;
using Xunit;

namespace SDOv24.Tests
{
    public class ConnectionTests
    {
        /// <summary>
        /// An SDO connected to a new, empty company folder.
        /// </summary>
        internal static SDO Connected()
        {
            // A random name under the temp path gives every call a new, empty company.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            SDO sdo = new SDO();
            Assert.True(sdo.Connect(folder, "", "", ""));
            return sdo;
        }

        [Fact]
        public void TestsAndOpensAConnection()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            SDO sdo = new SDO();
            Assert.False(sdo.TestConnection(folder, "", "", ""));
            Directory.CreateDirectory(folder);
            Assert.True(sdo.TestConnection(folder, "", "", ""));
            Assert.True(sdo.Connect(folder, "", "", ""));
            sdo.Disconnect();
        }
    }
}
