using System;
using System.Collections;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml;
using Sydefen.Client.UI.Pages;
using Sydefen.Client.Controls.WPF;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Definitions;
using Sydefen.Utils.AssemblyTools;

namespace Sydefen.Client.UI.Pages
{
    // http://www.codeproject.com/Articles/3537/Faster-Constructor-Invocation-Using-IL

    /// <summary>
    /// Klasse, die aus einem ComponentViewModel und einem ComponentControl ein Control erstellt
    /// und jenes in das vom EditorWrapperControl bereitgestellte ContentControl legt.
    /// </summary>
    public class ComponentViewModelControlCreator
    {
        private static Hashtable _CachingTypes = new Hashtable();

        private delegate object CreateCtor(object[] args);
        private delegate object ObjectActivatorDelegate(params object[] args);

        /// <summary>
        /// Löscht ein SydefenComponentViewModel, einschließlich dessen Instanz des ControlTypes 
        /// aus der MasterPage und gibt den Speicher der Instanz des ControlType frei.
        /// </summary>
        /// <param name="cpf">Master Client CustomPageFrame</param>
        /// <param name="ecvm">ViewModel </param>
        public static void DisposeComponentView(IEditorPageView cpf, SydefenComponentViewModel ecvm)
        {
            // On a master page the component is always removed with the master page flag false; on
            // other pages the component's own flag decides.
            if (cpf.IsMasterPage)
            {
                cpf.RemoveControl(ecvm.Parent, ecvm.Ctrl, false);
            }
            else
            {
                cpf.RemoveControl(ecvm.Parent, ecvm.Ctrl, ecvm.IsMasterPageComponent);
            }
            // Remove runs first with the old reference, then the wrapper is disposed and the
            // reference cleared, so a second call only logs a warning.
            if (ecvm.Ctrl != null)
            {
                ((EditorWrapperControl)ecvm.Ctrl).Dispose();
                ecvm.Ctrl = null;
            }
            else
            {
                SimpleTrace.Warning("CVC ecvm.Ctrl is null. ID: " + ecvm.ID);
            }
        }

        /// <summary>
        /// Erstellt und initialisiert ein Control an Hand der TypeInfos von Komponente und Control,
        /// Verpackt dieses Control in einem WrapperControl,
        /// Das dann in die Plattform eingefügt werden kann.
        /// </summary>
        /// <param name="ctpi">ClientTypeInfo Controlinformationen</param>
        /// <param name="ecvm">ComponentViewModel der Componente, die dargestellt werden soll</param>
        public static Control CreateControlForClient(IComponentTypeInfo ctpi, SydefenComponentViewModel ecvm)
        {
            // CreateControl can return null, in which case setting ctrl.Tag below throws
            // NullReferenceException after ecvm.Ctrl has already been replaced.
            Control ctrl = CreateControl(ctpi, ecvm);
            bool bNewContent = true;

            EditorWrapperControl editorWrapperControl = new EditorWrapperControl(ecvm, ctrl, bNewContent);
            // FindComponent compares against this Tag, so it must be the component ID.
            editorWrapperControl.Tag = ecvm.ID;

            ecvm.Ctrl = editorWrapperControl;

            ctrl.Tag = ecvm.ID;

            return editorWrapperControl;
        }

        /// <summary>
        /// Function to dynamically load the given markup and create a component view.
        /// By using WPF Dynamic loading create the component view using the XAML Markup.
        /// <para>Also wrap the component in a EditorWrapperControl to get Layout and binding straightened.</para>
        /// <para>This is essentially C# rendition of XamlReader.Parse method</para>
        /// </summary>
        /// <param name="sXamlRep">XML Snippet of the Control</param>
        /// <param name="ecvm">ComponentViewModel that relates to control</param>
        public static Control CreateComponentView(string sXamlRep, SydefenComponentViewModel ecvm)
        {
            SimpleTrace.Verbose("Adding Button: " + ecvm.Name);

            StringReader stringReader = new StringReader(sXamlRep);
            XmlTextReader xmlReader = new XmlTextReader(stringReader);
            // The markup root must be a Control; any other root element makes this cast throw.
            Control ctrl = (Control)XamlReader.Load(xmlReader);
            ctrl.DataContext = ecvm;
            ctrl.Tag = ecvm.ID;

            EditorWrapperControl editorWrapperControl = new EditorWrapperControl(ecvm, ctrl, true);
            if (editorWrapperControl != null)
            {
                editorWrapperControl.Tag = ecvm.ID;
                editorWrapperControl.ParentID = ecvm.Parent;
                editorWrapperControl.DataContext = ecvm;
                editorWrapperControl.IsMasterPageControl = ecvm.IsMasterPageComponent;

                // The wrapper must be assigned before triggering, so handlers reached from the
                // trigger see the new control.
                ecvm.Ctrl = editorWrapperControl;

                // Trigger all Visible Properties
                ecvm.TriggerVisiblePropertyValues();
            }

            return editorWrapperControl;
        }

        /// <summary>
        /// Instanziert ein Control (UserControl oder Button) auf Basis der angegebenen ComponentTypeInfon Daten.
        /// Die Instanzierung wird ganz bewusst ohne den WPF Dispatcher localaisiert.
        /// Zu beachten ist da die Control vom UI Thread genutzt wird.
        /// </summary>
        /// <param name="ctp">TypeInfo des zu erstellenden Controls</param>
        /// <param name="ecvm">ViewModel des zub erstellenden Controls</param>
        /// <returns>erzeugte Control</returns>
        private static Control CreateControl(IComponentTypeInfo ctp, SydefenComponentViewModel ecvm)
        {
            Control ctrl = null;
            // The cache is keyed by type name only, so two types with the same name from different
            // assemblies or namespaces share one entry.
            Type tp = (Type)_CachingTypes[ctp.ControlTypeName];
            if (tp == null)
            {
                tp = Sydefen.Utils.AssemblyTools.AssemblyFunctions.GetTypeFromAssembly(ctp.ControlTypeAssemblyFile, ctp.ControlTypeNamespace,
                                                                  ctp.ControlTypeName);
                // A null lookup result is stored too, so a failed lookup is retried on every call.
                _CachingTypes[ctp.ControlTypeName] = tp;
            }
            try
            {
                // The created instance must derive from UserControl and have a constructor taking
                // the view model; otherwise the error is traced and null is returned.
                ctrl = (UserControl)Activator.CreateInstance(tp, ecvm);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return ctrl;
        }

        // HINT: (Getestet funktioniert, ist aber recht langsam):
        private static object CreateInstance(ConstructorInfo ctor, Type tp, object[] args)
        {
            // Reflection based object instantiation
            object obj = FormatterServices.GetUninitializedObject(tp);
            // The constructor runs on the already allocated uninitialized object; the returned
            // value is not used.
            object verify = ctor.Invoke(obj, args);

            return obj;
        }

        // HINT: (Getestet funktioniert, ist aber recht langsam):
        private static object CreateInstanceWithLinq(ConstructorInfo ctor, Type tp, object[] args)
        {
            // Reflection based object instantiation
            ParameterInfo[] paramsInfo = ctor.GetParameters();

            //create a single param of type object[]
            ParameterExpression param =
                Expression.Parameter(typeof(Object[]), "args");

            // One typed expression per constructor parameter; each args[i] is converted to the
            // parameter's declared type.
            Expression[] argsExp =
                new Expression[paramsInfo.Length];

            //pick each arg from the params array
            //and create a typed expression of them
            for (int i = 0; i < paramsInfo.Length; i++)
            {
                Expression index = Expression.Constant(i);
                Type paramType = paramsInfo[i].ParameterType;

                Expression paramAccessorExp =
                    Expression.ArrayIndex(param, index);

                Expression paramCastExp =
                    Expression.Convert(paramAccessorExp, paramType);

                argsExp[i] = paramCastExp;
            }

            //make a NewExpression that calls the
            //ctor with the args we just created
            NewExpression newExp = Expression.New(ctor, argsExp);

            //create a lambda with the New
            //Expression as body and our param object[] as arg
            LambdaExpression lambda =
                Expression.Lambda(typeof(ObjectActivatorDelegate), newExp, param);

            //compile it
            ObjectActivatorDelegate compiled = (ObjectActivatorDelegate)lambda.Compile();

            // This returns the compiled delegate itself, not an instance created from args.
            return compiled;
        }

        private static CreateCtor GetConstructor(ConstructorInfo ctor, Type tp)
        {
            // The emitted code fits only a constructor taking (int, string): args[0] is unboxed to
            // int and args[1] cast to string.
            var dynamic = new DynamicMethod("CreateInstance", tp, new[] { typeof(object[]) });
            ILGenerator il = dynamic.GetILGenerator();

            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldc_I4_0);
            il.Emit(OpCodes.Ldelem_Ref);
            il.Emit(OpCodes.Unbox_Any, typeof(int));

            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldc_I4_1);
            il.Emit(OpCodes.Ldelem_Ref);
            il.Emit(OpCodes.Castclass, typeof(string));

            il.Emit(OpCodes.Newobj, ctor);

            il.Emit(OpCodes.Ret);

            return (CreateCtor)dynamic.CreateDelegate(typeof(CreateCtor));
        }

        /// <summary>
        /// https://stackoverflow.com/a/11645492/1329977
        /// </summary>
        /// <param name="cpf"></param>
        /// <param name="ecvm"></param>
        public static void DestroyControl(IEditorPageView cpf, SydefenComponentViewModel ecvm)
        {
            // Unlike DisposeComponentView, this neither disposes the wrapper nor clears ecvm.Ctrl.
            cpf.RemoveControl(ecvm.Parent, ecvm.Ctrl, ecvm.IsMasterPageComponent);
        }

        public static void AddComponentViewModelToView(IClientPageView ep, SydefenComponentViewModel ecvm)
        {
            ep.AddControl(ecvm.Parent, ecvm.Ctrl);
        }

        /// <summary>
        /// HINT: With masterpage flags defined which masterpage the column belongs to and the properties will be constructed
        /// </summary>
        public static void AddComponentViewModelToView(IEditorPageView ep, SydefenComponentViewModel ecvm, bool MasterPagePart)
        {
            // Every branch passes MasterPagePart unchanged, so the call is the same whatever the
            // component's own flag.
            if (!MasterPagePart)
            {
                // message => can´t remove or add stuff to master page after association to a new editor page !
                if (ecvm.IsMasterPageComponent)
                {
                    ep.AddControl(ecvm.Parent, ecvm.Ctrl, MasterPagePart);
                }
                else
                {
                    ep.AddControl(ecvm.Parent, ecvm.Ctrl, MasterPagePart);
                }
            }
            else
            {
                ep.AddControl(ecvm.Parent, ecvm.Ctrl, MasterPagePart);
            }
        }
    }
}
