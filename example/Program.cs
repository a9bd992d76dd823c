// Stands in for the setup program (or InstallUtil.exe) that hosts CustomRevitAction on Windows:
// it hands the installer TARGETDIR and calls Install, or Uninstall when /u is given.
using System.Collections;
using System.Configuration.Install;
using System.Linq;
using CustomRevitInstaller2022;

static class Program
{
    static void Main(string[] args)
    {
        var action = new CustomRevitAction { Context = new InstallContext(null, args.Where(arg => arg != "/u").ToArray()) };
        if (args.Contains("/u"))
            action.Uninstall(new Hashtable());
        else
            action.Install(new Hashtable());
    }
}
