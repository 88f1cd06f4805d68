using System;

using System.Reflection;
using System.Diagnostics;

namespace Sydefen.Utils.AssemblyTools
{
    public static class AssemblyInfo
    {
		/// <summary>
		/// Gets the title.
		/// </summary>
		/// <value>The title.</value>
		public static string Title
		{
			get
			{
				string ret = string.Empty;
				Assembly oAssembli = Assembly.GetExecutingAssembly();
				if (oAssembli != null)
				{
					object[] attributes = oAssembli.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
					if ((attributes != null) && (attributes.Length > 0))
					{
						AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
						ret = titleAttribute.Title;
					}
				}
				return ret; 
			}
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		public static string Description
		{
			get
			{
				string ret = string.Empty;
				Assembly oAssembli = Assembly.GetExecutingAssembly();
				if (oAssembli != null)
				{
					object[] attributes = oAssembli.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
					if ((attributes != null) && (attributes.Length > 0))
					{
						AssemblyDescriptionAttribute descriptionAttributes = (AssemblyDescriptionAttribute)attributes[0];
						ret = descriptionAttributes.Description;
					}
				}
				return ret;
			}
		}

		/// <summary>
		/// Gets the company.
		/// </summary>
		/// <value>The company.</value>
		public static string Company
		{
			get
			{
				string ret = string.Empty;
				Assembly oAssembli = Assembly.GetExecutingAssembly();
				if (oAssembli != null)
				{
					object[] attributes = oAssembli.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
					if ((attributes != null) && (attributes.Length > 0))
					{
						AssemblyCompanyAttribute companyAttribute = (AssemblyCompanyAttribute)attributes[0];
						ret = companyAttribute.Company;
					}
				}
				return ret;
			}
		}

		/// <summary>
		/// Gets the product.
		/// </summary>
		/// <value>The product.</value>
		public static string Product
		{
			get
			{
				string ret = string.Empty;
				Assembly oAssembli = Assembly.GetExecutingAssembly();
				if (oAssembli != null)
				{
					// Get all Product attributes on this assembly
					object[] attributes = oAssembli.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
					// If there aren't any Product attributes, return an empty string
					if ((attributes != null) && (attributes.Length > 0))
					{
						AssemblyProductAttribute productAttribute = (AssemblyProductAttribute)attributes[0];
						ret = productAttribute.Product;
					}
				}
				return ret;
			}
		}

		/// <summary>
		/// Gets the copy right.
		/// </summary>
		/// <value>The copy right.</value>
		public static string Copyright
		{
			get
			{
				string ret = string.Empty;
				Assembly oAssembli = Assembly.GetExecutingAssembly();
				if (oAssembli != null)
				{
					// Get all Copyright attributes on this assembly
					object[] attributes = oAssembli.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
					// If there aren't any Copyright attributes, return an empty string
					if ((attributes != null) && (attributes.Length > 0))
					{
						AssemblyCopyrightAttribute copyrightAttribute = (AssemblyCopyrightAttribute)attributes[0];
						ret = copyrightAttribute.Copyright;
					}
				}
				return ret;
			}
		}

		/// <summary>
		/// Gets the trade mark.
		/// </summary>
		/// <value>The trade mark.</value>
		public static string Trademark
		{
			get
			{
				string ret = string.Empty;
				Assembly oAssembli = Assembly.GetExecutingAssembly();
				if (oAssembli != null)
				{
					// Get all Trademark attributes on this assembly
					object[] attributes = oAssembli.GetCustomAttributes(typeof(AssemblyTrademarkAttribute), false);
					// If there aren't any Trademark attributes, return an empty string
					if ((attributes != null) && (attributes.Length > 0))
					{
						AssemblyTrademarkAttribute trademarkAttribute = (AssemblyTrademarkAttribute)attributes[0];
						ret = trademarkAttribute.Trademark;
					}
				}
				return ret;
			}
		}
		
		/// <summary>
		/// Gets the assembly version.
		/// </summary>
		/// <value>The assembly version.</value>
		public static string AssemblyVersion
		{
			get
			{
				Assembly oAssembli = Assembly.GetExecutingAssembly();
				return oAssembli.GetName().Version.ToString();
			}
		}

		/// <summary>
		/// Gets the file version.
		/// </summary>
		/// <value>The file version.</value>
		public static string FileVersion
		{
			get
			{
				Assembly oAssembli = Assembly.GetExecutingAssembly();
				FileVersionInfo vi = FileVersionInfo.GetVersionInfo(oAssembli.Location);
				return vi.FileVersion;
			}
		}
		
		/// <summary>
		/// Gets the GUID.
		/// </summary>
		/// <value>The GUID.</value>
		public static string Guid
		{
			get
			{
				string ret = string.Empty; 
				Assembly oAssembli = Assembly.GetExecutingAssembly();
				if (oAssembli != null)
				{
					// Get all Guid attributes on this assembly
					object[] attributes = oAssembli.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), false);
					// If there aren't any Guid attributes, return an empty string
					if ((attributes != null) && (attributes.Length > 0))
					{
						System.Runtime.InteropServices.GuidAttribute guidAttribute = (System.Runtime.InteropServices.GuidAttribute)attributes[0];
						ret = guidAttribute.Value;
					}
				}
				return ret;
			}
		}

        public static string FileName
        {
            get
            {
                Assembly oAssembli = Assembly.GetExecutingAssembly();
                FileVersionInfo vi = FileVersionInfo.GetVersionInfo(oAssembli.Location);
                return vi.OriginalFilename;
            }
        }

        public static string FilePath
        {
            get
            {
                Assembly oAssembli = Assembly.GetExecutingAssembly();
                FileVersionInfo vi = FileVersionInfo.GetVersionInfo(oAssembli.Location);
                return vi.FileName;
            }
        }
    }
}
