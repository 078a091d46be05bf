/*
 * Revit entry point for the ribbon button: asks the running application object to open the picking
 * window and returns Succeeded without waiting for it.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;

namespace PickElementsByOrder
{
    [Transaction(TransactionMode.Manual)]
    public class EntryCommand : IExternalCommand
    {
        public virtual Result Execute(ExternalCommandData commandData,
        ref string message, ElementSet elements)
        {
            try
            {
                PickElementsByOrder.ThisApp.ShowForm(commandData.Application);
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Exception text goes to message, which Revit shows when the command returns
                // Failed.
                message = ex.Message;
                return Result.Failed;
            }
        }

    }
}
