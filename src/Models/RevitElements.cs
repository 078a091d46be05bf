/*
 * One picked element as a grid row; all five fields are strings, the id included.
 */
namespace PickElementsByOrder.Models
{
    public class RevitElements
    {
        public string PickedNum { get; set; }
        public string ElementId { get; set; }
        public string FamilyName { get; set; }
        public string FamilyType { get; set; }
        public string ElementGUID { get; set; }
      
    }
}
