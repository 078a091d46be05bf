namespace PickElementsByOrder.Models
{
    /// <summary>
    /// One person entry of the sample list that Methods fills.
    /// </summary>
    public class PersonModel
    {
        public int PersonId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int Age { get; set; }

    }
}
