// Stand-in for Revit's RevitAPI assembly (Autodesk.Revit.DB, .ApplicationServices, .Attributes):
// only what the add-in and the example call; a document is a plain list of elements in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public class Application { }
}

namespace Autodesk.Revit.DB
{
    public class ElementId
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1);
        public ElementId(int id) { IntegerValue = id; }
        public int IntegerValue { get; }
    }

    public class Document
    {
        private readonly Dictionary<int, Element> _elements = new Dictionary<int, Element>();

        public ApplicationServices.Application Application { get; } = new ApplicationServices.Application();

        /// <summary>
        /// True while a transaction is open; the model changes only then.
        /// </summary>
        public bool IsModifiable { get; internal set; }

        /// <summary>
        /// Stand-in only: puts the element into the model with the next id and a new UniqueId.
        /// </summary>
        public T Add<T>(T element) where T : Element
        {
            element.Document = this;
            element.Id = new ElementId(_elements.Count + 1);
            element.UniqueId = Guid.NewGuid() + "-" + element.Id.IntegerValue.ToString("x8");
            _elements.Add(element.Id.IntegerValue, element);
            return element;
        }

        public Element GetElement(ElementId id)
        {
            return _elements.TryGetValue(id.IntegerValue, out Element element) ? element : null;
        }

        public Element GetElement(string uniqueId)
        {
            return _elements.Values.FirstOrDefault(element => element.UniqueId == uniqueId);
        }
    }

    public class Category
    {
        public string Name { get; set; }
    }

    public enum BuiltInParameter { SYMBOL_FAMILY_AND_TYPE_NAMES_PARAM }

    public class Parameter
    {
        private readonly string _value;
        public Parameter(string value) { _value = value; }
        public string AsString() { return _value; }
    }

    public class Element
    {
        public Document Document { get; internal set; }
        public ElementId Id { get; internal set; }
        public string UniqueId { get; internal set; }
        public string Name { get; set; }
        public Category Category { get; set; }
        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;
        public Dictionary<BuiltInParameter, Parameter> Parameters { get; } = new Dictionary<BuiltInParameter, Parameter>();

        public ElementId GetTypeId() { return TypeId; }

        /// <summary>
        /// Only entries put into Parameters are found, so here an element gives null for
        /// SYMBOL_FAMILY_AND_TYPE_NAMES_PARAM unless it was added by hand, while a Revit element
        /// carries that parameter itself.
        /// </summary>
        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            return Parameters.TryGetValue(parameterId, out Parameter parameter) ? parameter : null;
        }
    }

    public class ElementType : Element { }

    public class Wall : Element { }

    public class FamilyInstance : Element { }

    public class View : Element
    {
        /// <summary>
        /// Integer ids of the elements hidden in this view.
        /// </summary>
        public HashSet<int> HiddenIds { get; } = new HashSet<int>();

        public void HideElementsTemporary(ICollection<ElementId> elementIds)
        {
            HiddenIds.UnionWith(elementIds.Select(id => id.IntegerValue));
        }

        public void UnhideElements(ICollection<ElementId> elementIds)
        {
            if (!Document.IsModifiable)
            {
                throw new InvalidOperationException("The view can't be changed outside a transaction.");
            }
            HiddenIds.ExceptWith(elementIds.Select(id => id.IntegerValue));
        }
    }

    public class Transaction : IDisposable
    {
        private readonly Document _document;

        public Transaction(Document document, string name) { _document = document; }

        public void Start() { _document.IsModifiable = true; }

        public void Commit() { _document.IsModifiable = false; }

        /// <summary>
        /// Dispose only clears IsModifiable and keeps every change, whereas Revit rolls back a
        /// started transaction that is disposed without Commit.
        /// </summary>
        public void Dispose() { _document.IsModifiable = false; }
    }

    public class Reference
    {
        public Reference(ElementId elementId) { ElementId = elementId; }
        public ElementId ElementId { get; }
    }

    public class ElementSet { }
}
