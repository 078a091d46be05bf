// Stand-in for Revit's RevitAPIUI assembly (Autodesk.Revit.UI, .UI.Selection): only what the add-in
// and the example call; the ribbon is kept in memory and the user picks by typing element ids.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Succeeded, Failed, Cancelled }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    public class UIApplication
    {
        public UIDocument ActiveUIDocument { get; set; }
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(document);
        }

        public Document Document { get; }
        public Selection.Selection Selection { get; }
        public View ActiveView { get; set; }
    }

    public static class TaskDialog
    {
        /// <summary>
        /// Writes the title and instruction to the console and returns at once, where Revit shows a
        /// modal dialog.
        /// </summary>
        public static void Show(string title, string mainInstruction)
        {
            Console.WriteLine(title);
            Console.WriteLine(mainInstruction);
        }
    }

    public class UIControlledApplication
    {
        private readonly Dictionary<string, List<RibbonPanel>> _tabs = new Dictionary<string, List<RibbonPanel>>();

        public void CreateRibbonTab(string tabName)
        {
            if (_tabs.ContainsKey(tabName))
            {
                throw new ArgumentException("The tab already exists: " + tabName);
            }
            _tabs.Add(tabName, new List<RibbonPanel>());
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            List<RibbonPanel> panels = GetRibbonPanels(tabName);
            if (panels.Exists(panel => panel.Name == panelName))
            {
                throw new ArgumentException("The panel already exists: " + panelName);
            }
            RibbonPanel ribbonPanel = new RibbonPanel(panelName);
            panels.Add(ribbonPanel);
            return ribbonPanel;
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName)
        {
            return _tabs[tabName];
        }
    }

    public class RibbonPanel
    {
        private readonly List<PushButton> _items = new List<PushButton>();

        public RibbonPanel(string name) { Name = name; }

        public string Name { get; }

        public PushButton AddItem(PushButtonData itemData)
        {
            PushButton pushButton = new PushButton(itemData);
            _items.Add(pushButton);
            return pushButton;
        }

        public IList<PushButton> GetItems() { return _items; }
    }

    public class PushButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
            Name = name;
            Text = text;
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string Name { get; }
        public string Text { get; }
        public string AssemblyName { get; }
        public string ClassName { get; }
    }

    public class PushButton
    {
        private readonly PushButtonData _data;

        public PushButton(PushButtonData data) { _data = data; }

        public string AssemblyName => _data.AssemblyName;
        public string ClassName => _data.ClassName;
        public string ToolTip { get; set; }
        public ImageSource LargeImage { get; set; }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Element }

    public class Selection
    {
        private readonly Document _document;

        public Selection(Document document) { _document = document; }

        /// <summary>
        /// The ids of the elements selected now.
        /// </summary>
        public ICollection<ElementId> SelectedIds { get; private set; } = new List<ElementId>();

        /// <summary>
        /// The user's pick: one element id a line from standard input; a blank line or the end of
        /// input is Esc.
        /// </summary>
        public Reference PickObject(ObjectType objectType)
        {
            while (true)
            {
                Console.Write("Pick an element id (blank line: Esc): ");
                string line = Console.ReadLine();
                if (string.IsNullOrWhiteSpace(line))
                {
                    // This throws System.OperationCanceledException, while Revit throws its own
                    // OperationCanceledException from Autodesk.Revit.Exceptions when the user
                    // presses Esc.
                    throw new OperationCanceledException("The user cancelled the pick.");
                }
                // Any id in the document is accepted, including element types, views and ids
                // hidden in the active view, whereas Revit lets the user click only elements shown
                // in the view; the objectType argument is ignored.
                if (int.TryParse(line, out int id) && _document.GetElement(new ElementId(id)) != null)
                {
                    return new Reference(new ElementId(id));
                }
                Console.WriteLine("No element has the id " + line.Trim());
            }
        }

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            SelectedIds = elementIds;
        }
    }
}
