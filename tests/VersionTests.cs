/*
 * Checks which version panel opens for the site's version file, and that the download saves the
 * installer.
 */
using System.IO;
using System.Linq;
using Xunit;

public class VersionTests : SceneTest
{
    [Theory]
    [InlineData("FiBOT_Version:1", 0)]
    [InlineData("FiBOT_Version:0", 1)]
    [InlineData("FiBOT_Version:2", 2)]
    [InlineData(null, -1)]
    public void VersionCheckOpensThePanelForTheSiteVersion(string versionFile, int panel)
    {
        // With no file the site can't be reached, and no panel opens.
        Load(versionFile == null ? "http://127.0.0.1:1/" : Site("/version.txt", versionFile));
        var panels = new[] { scene.version.CheckVersion, scene.version.DownloadNewVersion, scene.version.DownloadNewVersionOld };
        Assert.Equal(new[] { panel == 0, panel == 1, panel == 2 }, panels.Select(p => p.activeSelf));
    }

    [Fact]
    public void DownloadPutsTheInstallerInFiBOTFolder()
    {
        // The site matches the request line's path as sent, so the space must arrive encoded as
        // %20.
        Load(Site("/FiBot%20Setup.exe", "installer"));
        scene.version.DownloadNewApplicationVersion();
        Assert.True(RunUntil(() => File.Exists("C:/FiBOT/FiBOTSetup.exe")));
        Assert.Equal("installer", File.ReadAllText("C:/FiBOT/FiBOTSetup.exe"));
    }
}
