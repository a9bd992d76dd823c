using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Configuration.Install;
using Autodesk.RevitAddIns;




namespace CustomRevitInstaller2022
{


    /// <summary>
    /// Marks this class for discovery by the installer tools, which call Install and Uninstall as
    /// custom actions.
    /// </summary>
    [RunInstaller(true)]
    public class CustomRevitAction : Installer
    {
        // *** privates
        private readonly string addinDLL = "QuaterexFlatRoofDesigner2022.dll";
        private readonly string applicationName = "Quaterex Flat Roof Designer";
        private readonly string manifestName = "QuaterexFlatRoofDesigner2022.addin";
        private readonly RevitVersion revitVersion = RevitVersion.Revit2022;
        private System.ComponentModel.IContainer components = null;




        public CustomRevitAction()
            : base()
        {
            // This call is required by the Windows.Forms Component Designer.
            InitializeComponent();
        }




        #region Methods
        public override void Install(IDictionary stateSaver)
        {
            try
            {
                // let baseclass do its stuff
                base.Install(stateSaver);




                // Create addin definition
                RevitAddInManifest manifest = new RevitAddInManifest();




                // Add your addin files
                FileInfo fileInfo = new FileInfo(Context.Parameters["TARGETDIR"] + @"\Dlls\" + addinDLL);
                // A new GUID is generated on every install, so the add-in's id changes with each
                // reinstall; uninstall never reads it, since it removes the manifest by file name
                // alone.
                RevitAddInApplication addinApp = new RevitAddInApplication(applicationName, fileInfo.FullName, Guid.NewGuid(), "QuaterexFlatRoofDesigner.QuaterexFlatRoofExternalApp", "DorraVel");




                manifest.AddInApplications.Add(addinApp);




                // Get all revit installations installed on this pc and return the one matching the revitVersion
                string targetFolder = "";
                List<RevitProduct> products = RevitProductUtility.GetAllInstalledRevitProducts();

                foreach (RevitProduct product in products)
                {
                    // If more than one installed product matches revitVersion, the last one listed
                    // wins; if none matches, targetFolder stays empty and the install fails.
                    if (product.Version == revitVersion)
                        targetFolder = product.AllUsersAddInFolder;
                }
                if (targetFolder == "")
                    throw new InstallException(String.Format("{0} is not installed", revitVersion));

                // Save the manifest file
                fileInfo = new FileInfo(targetFolder + "\\" + manifestName);
                manifest.SaveAs(fileInfo.FullName);
            }
            catch (Exception ex)
            {
                // Any failure is shown and rethrown, so the setup program fails the install.
                MessageBox.Show(String.Format("Error performing installer tasks: {0}", ex.Message));
                throw;
            }

        }




        public override void Uninstall(IDictionary savedState)
        {
            try
            {
                //Remove the manifest
                string targetFolder = "";
                // The add-in folder is looked up again instead of being taken from savedState,
                // because Install never records it there.
                List <RevitProduct> products = RevitProductUtility.GetAllInstalledRevitProducts();
                foreach (RevitProduct product in products)
                {
                    if (product.Version == revitVersion)
                        targetFolder = product.AllUsersAddInFolder;
                }

                var toBeDeleted = targetFolder + "\\" + manifestName;
                // The existence check lets uninstall succeed quietly when the manifest was never
                // saved or was already removed.
                if (File.Exists(toBeDeleted))
                    File.Delete(toBeDeleted);
            }
            catch (Exception ex)
            {
                // Any failure is shown and rethrown, so the setup program fails the uninstall.
                MessageBox.Show(String.Format("Error performing uninstaller task: {0}", ex.Message));
                throw;
            }
            finally
            {
                // let baseclass do its stuff, even when the manifest could not be deleted
                base.Uninstall(savedState);
            }
        }
        #endregion




        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // cleanup
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
