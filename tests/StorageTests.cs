using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Seltano.Tests
{
    public class StorageTests
    {
        [Fact]
        public void ContainersAreRealFoldersUnderTheStorageSetting()
        {
            string root = Environment.GetEnvironmentVariable("SELTANO_STORAGE");
            var device = Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(null, null));
            using (var container = device.OpenContainer("Title"))
            {
                Assert.Equal(Path.Combine(root, "Title"), container.Path);
                File.WriteAllText(Path.Combine(container.Path, "f.xml"), "kept");
            }
            using (var again = device.OpenContainer("Title"))
                Assert.Equal("kept", File.ReadAllText(Path.Combine(again.Path, "f.xml")));
        }
    }
}
