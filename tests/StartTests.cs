/*
 * Checks the add-in's entry points without Revit. The manifest copied beside the test assembly
 * must name a type in the listed assembly that implements IExternalApplication and has a public
 * parameterless constructor. EntryCommand, run with empty command data and no prior start-up, must
 * return Failed with a message rather than throw.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PickElementsByOrder;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void ManifestNamesAnApplicationRevitCanCreate()
        {
            XElement addIn = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "PickElementsByOrder.addin")).Root.Element("AddIn");
            Assembly assembly = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, addIn.Element("Assembly").Value));

            // Passing true makes a missing type throw and fail the test instead of giving null.
            Type type = assembly.GetType(addIn.Element("FullClassName").Value, true);

            Assert.True(typeof(IExternalApplication).IsAssignableFrom(type));
            Assert.NotNull(type.GetConstructor(Type.EmptyTypes));
        }

        [Fact]
        public void EntryCommandFailsWithMessageBeforeTheApplicationStarted()
        {
            string message = null;

            Result result = new EntryCommand().Execute(new ExternalCommandData(), ref message, new ElementSet());

            Assert.Equal(Result.Failed, result);
            Assert.False(string.IsNullOrEmpty(message));
        }
    }
}
