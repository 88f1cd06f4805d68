/*
 * Looks up localized display strings for properties and property categories in a resource set
 * embedded in the executing assembly. A ResourceManager created on first use is shared by all
 * static members and serves every lookup. Property names and descriptions are found by adding
 * ".Name" or ".Description" to the internal name. Each category property reads the key equal to
 * its own name.
 */
using System.Resources;
using System.Reflection;

namespace Sydefen.Resources.PropertyGroup {
public class PropertyGroupRes
{
	private static ResourceManager _PPDRes = null;
	
	public PropertyGroupRes() {}
	
	private static ResourceManager Singleton
	{
		get
		{
			if (_PPDRes == null)
			{
				Assembly assemb = Assembly.GetExecutingAssembly();
				_PPDRes = new ResourceManager("Sydefen.Resources.PropertyGroup.PropertyGroupRes",assemb);
			}
			return _PPDRes;
		}
	}
	
	public static string GetPropertyName(string sPropertyInternalName)
	{
		// For the internal name "Width" the key looked up is "Width.Name"; a key missing from the
		// resources gives null.
		string sResIndex = sPropertyInternalName + ".Name";
		return Singleton.GetString(sResIndex);
	}
	
	public static string GetPropertyDescription(string sPropertyInternalName)
	{
		string sResIndex = sPropertyInternalName + ".Description";
		return Singleton.GetString(sResIndex);
	}
	
	public static string ALIGNMENT_CATEGORY_NAME
	{
		get {return Singleton.GetString("ALIGNMENT_CATEGORY_NAME");}
	}
	
	public static string LOOK_CATEGORY_NAME
	{
		get {return Singleton.GetString("LOOK_CATEGORY_NAME");}
	}
	
	public static string COMPONENT_CATEGORY_NAME
	{
		get {return Singleton.GetString("COMPONENT_CATEGORY_NAME");}
	}
	
	public static string PAGE_CATEGORY_NAME
	{
		get {return Singleton.GetString("PAGE_CATEGORY_NAME");}
	}
	
	public static string SETTINGS_CATEGORY_NAME
	{
		get {return Singleton.GetString("SETTINGS_CATEGORY_NAME");}
	}
	
	public static string RIGHTS_CATEGORY_NAME
	{
		get {return Singleton.GetString("RIGHTS_CATEGORY_NAME");}
	}
} //class PropertyGroupRes
} //namespace Sydefen.Resources.PropertyGroup
