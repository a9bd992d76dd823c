// Stand-in for Autodesk's RevitAddInUtility.dll, which ships only with Revit: the members that
// CustomRevitAction calls. The installed Revits are the year folders of the all-users add-in root,
// <CommonApplicationData>/Autodesk/Revit/Addins, or of the folder that REVIT_ADDINS_ROOT names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.RevitAddIns
{
    /// <summary>
    /// Only Revit2022 is defined in this stub, so every year folder other than 2022 is skipped by
    /// the lookup below; Autodesk's enum lists many Revit releases.
    /// </summary>
    public enum RevitVersion { Revit2022 }

    public class RevitProduct
    {
        public RevitVersion Version { get; set; }
        public string AllUsersAddInFolder { get; set; }
    }

    public static class RevitProductUtility
    {
        public static List<RevitProduct> GetAllInstalledRevitProducts()
        {
            string root = Environment.GetEnvironmentVariable("REVIT_ADDINS_ROOT")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Autodesk", "Revit", "Addins");
            var products = new List<RevitProduct>();
            if (!Directory.Exists(root))
                return products;
            foreach (string folder in Directory.GetDirectories(root))
            {
                string name = "Revit" + Path.GetFileName(folder);
                if (Enum.IsDefined(typeof(RevitVersion), name))
                    products.Add(new RevitProduct { Version = (RevitVersion)Enum.Parse(typeof(RevitVersion), name), AllUsersAddInFolder = folder });
            }
            return products;
        }
    }

    public class RevitAddInApplication
    {
        internal readonly XElement Element;

        public RevitAddInApplication(string name, string assembly, Guid addInId, string fullClassName, string vendorId)
        {
            Element = new XElement("AddIn", new XAttribute("Type", "Application"),
                new XElement("Name", name), new XElement("Assembly", assembly), new XElement("AddInId", addInId),
                new XElement("FullClassName", fullClassName), new XElement("VendorId", vendorId));
        }
    }

    public class RevitAddInManifest
    {
        public List<RevitAddInApplication> AddInApplications { get; } = new List<RevitAddInApplication>();

        public void SaveAs(string path)
        {
            new XDocument(new XElement("RevitAddIns", AddInApplications.Select(app => app.Element))).Save(path);
        }
    }
}
