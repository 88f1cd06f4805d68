using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NUnit.Framework;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentProvider.TypeInfo;

namespace Component.Tests
{
    /// <summary>
    /// The view models of the invisible components as the editor and the client reach them: the
    /// type info names assembly file, namespace and type of the view model; the view model made
    /// from those names finds its type info again through the items provider.
    /// </summary>
    [TestFixture]
    public class ViewModelTests
    {
        private const string VIEW_MODEL_INVISIBLE_DLL = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

        [Test]
        public void EveryInvisibleTypeInfoNamesAViewModelThatLeadsBackToIt()
        {
            Assembly typeInfos = typeof(ItemsProvider).Assembly;
            ItemsProvider provider = new ItemsProvider();
            List<IComponentTypeInfo> infos = new List<IComponentTypeInfo>();
            foreach (Type type in typeInfos.GetTypes())
            {
                if (type.IsSubclassOf(typeof(ComponentTypeInfo)) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    IComponentTypeInfo info = (IComponentTypeInfo)Activator.CreateInstance(type);
                    if (info.ViewModelTypeAssemblyFile == VIEW_MODEL_INVISIBLE_DLL)
                    {
                        provider.RegisterComponentType(info);
                        infos.Add(info);
                    }
                }
            }
            Assert.That(infos.Count, Is.EqualTo(162));

            List<string> failed = new List<string>();
            foreach (IComponentTypeInfo info in infos)
            {
                Assembly viewModels = Assembly.LoadFile(Path.Combine(Path.GetDirectoryName(typeInfos.Location), info.ViewModelTypeAssemblyFile));
                Type vmType = viewModels.GetType(info.ViewModelTypeNamespace + "." + info.ViewModelTypeName);
                if (vmType == null)
                {
                    failed.Add(info.ViewModelTypeNamespace + "." + info.ViewModelTypeName + ": not in the assembly");
                    continue;
                }
                SydefenComponentViewModel vm = (SydefenComponentViewModel)Activator.CreateInstance(vmType);
                vm.InitStaticProperties();
                vm.AfterLoad();
                if (!ReferenceEquals(provider.GetComponentInfoByModelViewType(vm.GetType().ToString()), info))
                {
                    failed.Add(vmType.FullName + ": found another type info");
                }
                vm.Dispose();
            }
            Assert.That(failed, Is.Empty);
        }
    }
}
