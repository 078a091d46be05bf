/*
 * Stands in for Revit's start-up of the add-in. It reads the manifest beside the executable,
 * creates the application class that the manifest names and lets OnStartup build the ribbon. It
 * then builds a small document, finds the one button that startup added and runs that button's
 * command against the document. The WPF loop starts only if the command succeeds; otherwise its
 * message is printed and the program ends.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Example
{
    /// <summary>
    /// Does Revit's part: starts the add-in named in the manifest, builds a small model, runs the
    /// ribbon button's command and keeps WPF running until the panel is closed.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// WPF needs a single-threaded apartment, and creating the Application on another thread
        /// throws.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The WPF application must exist before OnStartup loads the icon by its pack URI.
            System.Windows.Application wpfApp = new System.Windows.Application();

            string folder = AppDomain.CurrentDomain.BaseDirectory;
            XElement addIn = XDocument.Load(Path.Combine(folder, "PickElementsByOrder.addin")).Root.Element("AddIn");
            Assembly addInAssembly = Assembly.LoadFrom(Path.Combine(folder, addIn.Element("Assembly").Value));
            // CreateInstance gives null when the assembly has no type with that full name.
            IExternalApplication application = (IExternalApplication)addInAssembly.CreateInstance(addIn.Element("FullClassName").Value);
            UIControlledApplication controlledApplication = new UIControlledApplication();
            // OnStartup must create the tab and panel that are looked up below.
            application.OnStartup(controlledApplication);

            Document document = new Document();
            Category walls = new Category { Name = "Walls" };
            Category doors = new Category { Name = "Doors" };
            ElementType wallType = document.Add(new ElementType { Name = "Generic - 200mm", Category = walls });
            ElementType doorType = document.Add(new ElementType { Name = "Single 900 x 2100", Category = doors });
            // Ids are the element count plus one: the types took 1 and 2, then walls and doors
            // alternate, so walls get 3, 5, 7, doors 4, 6, 8 and the view 9, which the printed
            // line relies on.
            for (int i = 1; i <= 3; i++)
            {
                document.Add(new Wall { Name = "Wall " + i, Category = walls, TypeId = wallType.Id });
                document.Add(new FamilyInstance { Name = "Door " + i, Category = doors, TypeId = doorType.Id });
            }
            UIDocument uiDocument = new UIDocument(document) { ActiveView = document.Add(new View { Name = "Level 1" }) };
            Console.WriteLine("Model: walls 3, 5, 7 and doors 4, 6, 8 in view Level 1.");

            // Throws unless the tab exists and holds one panel named Tools with exactly one
            // button.
            PushButton pushButton = controlledApplication.GetRibbonPanels("TORLENOR-VDC").Single(panel => panel.Name == "Tools").GetItems().Single();
            IExternalCommand command = (IExternalCommand)Assembly.LoadFrom(pushButton.AssemblyName).CreateInstance(pushButton.ClassName);
            string message = null;
            ExternalCommandData commandData = new ExternalCommandData { Application = new UIApplication { ActiveUIDocument = uiDocument } };
            if (command.Execute(commandData, ref message, new ElementSet()) != Result.Succeeded)
            {
                Console.WriteLine(message);
                return;
            }
            wpfApp.Run();
        }
    }
}
