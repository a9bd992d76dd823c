/*
 * Runs CustomRevitAction against a temporary add-in root. Each test gets a fresh GUID-named temp
 * folder holding an empty 2022 year folder, and REVIT_ADDINS_ROOT is pointed at it so the stub's
 * product lookup finds that folder. Dispose deletes the folder afterwards. Install passes the same
 * folder as TARGETDIR, so the expected assembly path is
 * root/Dlls/QuaterexFlatRoofDesigner2022.dll.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using CustomRevitInstaller2022;
using Xunit;

public class CustomRevitActionTests : IDisposable
{
    private readonly string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    private readonly string manifest;

    public CustomRevitActionTests()
    {
        manifest = Path.Combine(root, "2022", "QuaterexFlatRoofDesigner2022.addin");
        Directory.CreateDirectory(Path.GetDirectoryName(manifest));
        Environment.SetEnvironmentVariable("REVIT_ADDINS_ROOT", root);
    }

    public void Dispose() => Directory.Delete(root, true);

    private IDictionary Install()
    {
        var state = new Hashtable();
        // The Hashtable is returned so that a test can hand the same state to Uninstall.
        new CustomRevitAction { Context = new InstallContext(null, new[] { "TARGETDIR=" + root }) }.Install(state);
        return state;
    }

    [Fact]
    public void InstallWritesTheManifestIntoTheRevit2022Folder()
    {
        Install();
        string text = File.ReadAllText(manifest);
        Assert.Contains("<Assembly>" + Path.Combine(root, "Dlls", "QuaterexFlatRoofDesigner2022.dll") + "</Assembly>", text);
        Assert.Contains("<FullClassName>QuaterexFlatRoofDesigner.QuaterexFlatRoofExternalApp</FullClassName>", text);
        Assert.Contains("<VendorId>DorraVel</VendorId>", text);
    }

    [Fact]
    public void InstallFailsWhenRevit2022IsNotInstalled()
    {
        // With the 2022 folder gone, the root has no year folder for the stub to report, so no
        // Revit 2022 is found.
        Directory.Delete(Path.GetDirectoryName(manifest));
        Assert.ThrowsAny<Exception>(() => Install());
    }

    [Fact]
    public void UninstallRemovesTheManifestAndPassesQuietlyWhenItIsGone()
    {
        IDictionary state = Install();
        // No TARGETDIR is given here, so Uninstall must find the manifest without it.
        var action = new CustomRevitAction { Context = new InstallContext(null, new string[0]) };
        action.Uninstall(state);
        Assert.False(File.Exists(manifest));
        // The manifest is already gone, so the second call passes only if Uninstall does not
        // throw.
        action.Uninstall(state);
    }
}
