/*
 * Lets the data contract serializer handle runtime types that no known-type list covers.
 * ConfigureOperationDescription finds or adds an operation's
 * DataContractSerializerOperationBehavior and installs this resolver on it. TryResolveType writes
 * an unknown type as its assembly-qualified name under a marker namespace, and ResolveName turns
 * that name back into a Type. All other types go through the standard resolver.
 */
using System;
using System.Xml;
using System.ServiceModel.Description;
using System.Runtime.Serialization;

namespace Sydefen.WcfService.ServiceContracts
{
	public class DynamicDataContractResolver : System.Runtime.Serialization.DataContractResolver
	{
		public static void ConfigureOperationDescription(OperationDescription operationDesc)
		{
			DataContractSerializerOperationBehavior dataContractBehavior =
										operationDesc.Behaviors.Find<DataContractSerializerOperationBehavior>()
										as DataContractSerializerOperationBehavior;
			if (dataContractBehavior == null)
			{
				dataContractBehavior = new DataContractSerializerOperationBehavior(operationDesc);
				operationDesc.Behaviors.Add(dataContractBehavior);
			}
			dataContractBehavior.DataContractResolver = new DynamicDataContractResolver();
		}

		private const string ResolverNamespace = "http://dynamic/";

		public override Type ResolveName(
							string typeName,
							string typeNamespace,
							Type declaredType,
							DataContractResolver knownTypeResolver)
		{
			if (typeNamespace == ResolverNamespace)
			{
				Definitions.SimpleTrace.Error("===== DYNAMICDATACONTRACTRESOLEVER => " + typeName);
				// This needs an assembly-qualified name, which is what TryResolveType writes;
				// otherwise GetType may return null.
				return System.Type.GetType(typeName);
			}
			else
				return knownTypeResolver.ResolveName(typeName, typeNamespace, declaredType, knownTypeResolver);
		}

		public override bool TryResolveType(
			Type type,
			Type declaredType,
			System.Runtime.Serialization.DataContractResolver knownTypeResolver,
			out XmlDictionaryString typeName,
			out XmlDictionaryString typeNamespace)
		{
			if (!knownTypeResolver.TryResolveType(type, declaredType, knownTypeResolver, out typeName, out typeNamespace))
			{
				XmlDictionary dic = new XmlDictionary();
				typeName = dic.Add(type.AssemblyQualifiedName);
				typeNamespace = dic.Add(ResolverNamespace);
			}
			// This always returns true, so the serializer never rejects a type at this point.
			return true;
		}
	}
}
