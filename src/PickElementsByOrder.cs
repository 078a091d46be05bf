using System;
using System.Reflection;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Windows;
using Window = System.Windows.Window;
using System.Windows.Media.Imaging;

namespace PickElementsByOrder
{
    /// <summary>
    /// Registered as the external application; OnStartup builds the ribbon button that runs
    /// EntryCommand.
    /// </summary>
    class PickElementsByOrder:IExternalApplication
    {
        PickElementPanel _mMyForm = null;

        //declare the publice static membert for the AddIn So it can be called thoughout the class.
        public static PickElementsByOrder ThisApp = null;
        public Result OnStartup(UIControlledApplication a)
        {
            _mMyForm = null;   // no dialog needed yet; the command will bring it
            // Stored so EntryCommand can reach this running instance through the static field.
            ThisApp = this;
            #region Create toolbar button

            // Create a custom ribbon tab
            RibbonPanel ribbonPanel = RibbonPanel(a);

            // Create one push button, note that file name and class name are required parameters
            string thisAssemblyPath = Assembly.GetExecutingAssembly().Location;

            // The class name string must match EntryCommand's full name exactly, or Revit cannot
            // run the button.
            PushButton pushButton = ribbonPanel.AddItem(new PushButtonData("PickElementsByOrder", "4D Sequence", thisAssemblyPath, "PickElementsByOrder.EntryCommand")) as PushButton;
            pushButton.ToolTip = "Pick and Record Elements by selected order.";
            // Pack URI resolves only if the image is compiled into this assembly as a resource at
            // that path.
            Uri uriImage = new Uri("pack://application:,,,/PickElementsByOrder;component/Resources/4DSequence.png");
            BitmapImage largeImage = new BitmapImage(uriImage);
            pushButton.LargeImage = largeImage;
            #endregion
            return Result.Succeeded;

        }

        public Result OnShutdown(UIControlledApplication a)
        {
            return Result.Succeeded;
        }

        /// <summary>
        /// Builds a new modeless panel on every call, so repeated clicks open several panels, each
        /// with its own list.
        /// </summary>
        public void ShowForm(UIApplication uiapp)
        {
            // Create and show a new dialog
            if (_mMyForm == null || _mMyForm != null)
            {
                _mMyForm = new PickElementPanel(uiapp);
                // Show, not ShowDialog, keeps Revit usable while the panel is open, which the
                // picking loop needs.
                _mMyForm.Show();
            }
        }

        /// <summary>
        /// Returns the "Tools" panel on the tab, creating tab and panel only when they do not
        /// already exist.
        /// </summary>
        public RibbonPanel RibbonPanel(UIControlledApplication a)
        {
            string tab = "TORLENOR-VDC";
            RibbonPanel ribbonPanel = null;
            try
            {
                // Throws when the tab already exists; the empty catch lets a second load reuse it.
                a.CreateRibbonTab(tab);
            }
            catch { }
            try
            {
                // Throws if the panel already exists on the tab; the empty catch lets the lookup
                // below find it.
                a.CreateRibbonPanel(tab, "Tools");
            }
            catch { }

            List<RibbonPanel> Panels = a.GetRibbonPanels(tab);
            foreach (RibbonPanel panel in Panels)
            {
                if (panel.Name == "Tools")
                {
                    ribbonPanel = panel;
                }
            }
            // Null if no panel named "Tools" was found, which makes AddItem in OnStartup throw.
            return ribbonPanel;

        }
    }
}
