/*
 * Runs a pick session against the active Revit document and turns the result into grid rows. The
 * constructor keeps calling PickObject until it throws, shows the picked elements in a TaskDialog
 * through ShowElementList, then builds UpdataElements in pick order. ShowElementList and
 * ElementToString are static and only read the document, so they can be called without an
 * instance.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using PickElementsByOrder.Models;


namespace PickElementsByOrder.ModelView
{
    class RevitMethods
    {

        public RevitMethods(PickElementPanel pickElementPanel, UIDocument _uiDoc)
        {
            List<ElementId> pickedId = new List<ElementId>();
            Selection selectedObjects = _uiDoc.Selection;
            bool IsPickNotCancel = true;
            // Each pass adds one element; cancelling the pick throws and ends the loop, keeping
            // earlier picks. Picking the same element twice adds its id twice.
            while (IsPickNotCancel)
            {
                try
                {
                    Reference pickedObject = selectedObjects.PickObject(ObjectType.Element);
                    pickedId.Add(pickedObject.ElementId);
                }
                catch (Exception)
                {
                    IsPickNotCancel = false;
                }

               
            }
            if (pickedId != null)
            {
                ShowElementList(_uiDoc, pickedId, "Pick Objects:");
            }

            // init updateelements 
            UpdataElements = new List<RevitElements>();
            // PickedNum counts from 1 in pick order, so the third pick gets "3".
            int pickedNumber = 0;
            foreach (ElementId id in pickedId)
            {
                pickedNumber++;
                RevitElements revitElements = new RevitElements();
                Element element = _uiDoc.Document.GetElement(id);
                revitElements.PickedNum = pickedNumber.ToString();
                revitElements.ElementId = element.Id.IntegerValue.ToString();
                // FamilyName gets the element's API class name, such as Wall.
                revitElements.FamilyName = element.GetType().Name;
                // Elements without a type give null here.
                revitElements.FamilyType = _uiDoc.Document.GetElement(element.GetTypeId())?.Name;
                revitElements.ElementGUID = element.UniqueId;
                UpdataElements.Add(revitElements);
            }

        }

       

        /// <summary>
        /// Shows one line per element in a TaskDialog, with the element count in the header.
        /// </summary>
        public static void ShowElementList(UIDocument _uidoc, List<ElementId> elemIds, string header)
        {

            string list = "\n\n - 类 - 类型 - 名称 - Id - \r\n";
            int cnt = 0;
            foreach (ElementId id in elemIds)
            {
                cnt += 1;
                Element e = _uidoc.Document.GetElement(id);
                list += ElementToString(e);
            }
            // The count goes in front of the list: three ids under header "Pick Objects:" give
            // "Pick Objects:(3)", then the column line and one line per element.
            list = header + "(" + cnt + ")" + list;
            TaskDialog.Show("Revit UI lab", list);
        }

        public static String ElementToString(Element e)
        {
            if (null == e)
            {
                return "none";
            }

            // For material, the result would be void.
            String name = "";

            // Types show family and type names from the built-in parameter; other elements show
            // Name.
            if (e is ElementType)
            {
                Parameter p = e.get_Parameter(
                  BuiltInParameter.SYMBOL_FAMILY_AND_TYPE_NAMES_PARAM);

                if (null != p)
                {
                    name = p.AsString();
                }
            }
            else
            {
                name = e.Name;
            }

            // Category is null for some elements; its column is then empty.
            return e.GetType().Name
              + "; " + e.Category?.Name
              + "; " + name
              + "; " + e.Id.IntegerValue.ToString()
              + "\r\n";
}
    

     
        public List<RevitElements> UpdataElements { get; set; }

    }
}
