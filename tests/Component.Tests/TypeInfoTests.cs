using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using NUnit.Framework;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentProvider.TypeInfo;

namespace Component.Tests
{
    /// <summary>
    /// The type infos of part 020 as the loaders use them: registered with the items provider,
    /// found again by the view model type, carried in serialized form.
    /// </summary>
    [TestFixture]
    public class TypeInfoTests
    {
        [Test]
        public void RegisteredTypeIsFoundByItsViewModelType()
        {
            ItemsProvider provider = new ItemsProvider();
            provider.RegisterComponentType(new AutoResetTypeInfo());
            provider.RegisterComponentType(new CounterTypeInfo());

            IComponentTypeInfo info = provider.GetComponentInfoByModelViewType("Sydefen.ComponentProvider.ViewModelInvisible.Counter.CounterViewModel");

            Assert.That(info.ComponentTypeNamespace + "." + info.ComponentTypeName, Is.EqualTo("Sydefen.ComponentProvider.Components.Counter.CounterComponent"));
            Assert.That(info.Order, Is.EqualTo(1));
            Assert.That(provider.IsComponentAllowed("Sydefen.ComponentProvider.Components.Counter.CounterComponent"), Is.True);
        }

        [Test]
        public void TypeInfoKeepsItsValuesThroughSerialization()
        {
            CounterTypeInfo original = new CounterTypeInfo();
            original.Order = 5;

            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, original);
            stream.Position = 0;
            CounterTypeInfo copy = (CounterTypeInfo)formatter.Deserialize(stream);

            Assert.That(copy.ComponentTypeName, Is.EqualTo("CounterComponent"));
            Assert.That(copy.ControlTypeNamespace, Is.EqualTo(original.ControlTypeNamespace));
            Assert.That(copy.GroupID, Is.EqualTo(original.GroupID));
            Assert.That(copy.DefaultSize, Is.EqualTo(original.DefaultSize));
            Assert.That(copy.Order, Is.EqualTo(5));
        }
    }
}
