/*
 * Holds a fixed list of sample people: the constructor fills UpdataPerson with six PersonModel
 * entries, each with identical id, names and age.
 */
using System.Collections.Generic;
using PickElementsByOrder.Models;

namespace PickElementsByOrder.ModelView
{
    class Methods
    {
        public List<PersonModel> UpdataPerson { get; set; }
        public Methods()
        {
            UpdataPerson = new List<PersonModel>();


            // Six passes, each adding a fresh object.
            for (int i = 0; i < 6; i++)
            {
                PersonModel Person = new PersonModel();
                Person.PersonId = 1;
                Person.FirstName = "Sam";
                Person.LastName = "Test";
                Person.Age = 30;
                UpdataPerson.Add(Person);
            }

        }

    }

}
