/*
 * Compiles user-supplied Visual Basic or C# converter code at run time into an in-memory assembly
 * and hands back an instance of it as a ConverterParser. GenerateCode wraps the user text as the
 * body of a class named CustomConverterParser that derives from ConverterParser, and references
 * every file-backed assembly loaded in the current domain. It then compiles the text and either
 * appends the compiler errors to the caller's message or creates the instance. Callers then call
 * Parse on that instance with their input and output hashtables. SpecialFunctions.Matrix copies
 * one input value to each output whose row suffix matches a pressed matrix button.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using System.Text;
using System.Collections;
using Sydefen.Definitions.DataPoint;

using System.Security.Cryptography;
using System.Windows.Forms;
using Sydefen.Definitions.Multiconverter;

namespace Sydefen.ComponentProvider.Components.Multiconverter
{
	public class SpecialFunctions
	{	
		/// <summary>
		/// Does nothing unless spName is a key of InputValues. The first and last underscore parts
		/// of spName select a button panel, and each pressed button's second-to-last name part is
		/// taken as a row. The first output name ending in that row receives the input value. Any
		/// exception, including the one FirstOrDefault throws when OutputNames is null, is logged
		/// and swallowed, so ht may already hold some of the values.
		/// </summary>
		public void Matrix( string spName, Hashtable InputValues, Hashtable ht, List<string> OutputNames = null )
		{
			try
			{
				if( InputValues.Contains( spName ) )
				{
					object value = InputValues[ spName ];
					// Null when spName contains no underscore, which skips the whole lookup.
					string[] idx = GetIndexFromName( spName );
					if( idx != null && idx.Length > 1 )
					{
						// Get all button states
						Dictionary<string, object>  btpanel = Sydefen.ComponentModel.Facade.ComponentModelFacade.Singleton.GetMatrixButtonState( idx[ 0 ], idx[ 1 ] );
						foreach( object o in btpanel.Values )
						{
							if( o is Sydefen.ComponentProvider.Components.Button.ButtonComponent )
							{
								Sydefen.ComponentProvider.Components.Button.ButtonComponent bt = o as Sydefen.ComponentProvider.Components.Button.ButtonComponent;
								string[] nameParts = bt.Name.Split( '_' );
								// At least two parts are needed so that index Length - 2 exists.
								if( nameParts.Length > 1 )
								{
									string rowIndex = nameParts[ nameParts.Length - 2 ];
									// The character before the suffix must not be a digit. With
									// rowIndex "2", "Out2" matches, "Out12" does not because '1'
									// precedes it, and "2" matches through the length check.
									string outputName = System.Linq.Enumerable.FirstOrDefault( OutputNames, ( x ) => x.EndsWith( rowIndex ) && ( x.Length == rowIndex.Length || !char.IsDigit( x[ x.Length - rowIndex.Length - 1 ] ) ) );
									if( outputName != null && bt.State == Sydefen.Definitions.ButtonState.Pressed )
									{
										ht[ outputName ] = value;
									}
								}
							}
						}
					}
				}
			}
			catch( Exception ex )
			{
				Sydefen.Definitions.SimpleTrace.Error( ex.ToString() );
			}
		}

		/// <summary>
		/// Keeps only the first and last underscore parts, so "A_B_C" gives ["A","C"] and the
		/// middle parts are dropped. A name without an underscore gives null, and a null name
		/// throws inside the try, is logged, and also gives null.
		/// </summary>
		private string[] GetIndexFromName( string Name )
		{
			string[] result = null;
			try
			{
				string[] arr = Name.Split( '_' );
				if( arr.Length > 1 )
				{
					result = new string[ 2 ];
					result[ 0 ] = arr[ 0 ];
					result[ 1 ] = arr [ arr.Length - 1 ];
				}
			}
			catch( Exception ex )
			{
				Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString() );
			}

			return result;
		}
	}
			
	public class ConverterCodeGenerator
	{
		public ConverterCodeGenerator()
		{
		}
		
		/// <summary>
		/// Both branches follow the same steps: collect references, build the wrapped source,
		/// compile in memory, and then instantiate CustomConverterParser. The method returns null
		/// on compile errors, when no compiled assembly is produced, or when the type is not found.
		/// ExceptionMessage is only appended to, never cleared, and the entries have no separator
		/// between them.
		/// </summary>
		public static ConverterParser GenerateCode( Sydefen.Definitions.Multiconverter.MulticonverterCodeData cd, ref string ExceptionMessage )
		{			
			if( cd.VisualBasic )
			{
				//create assembly
				VBCodeProvider provider = new VBCodeProvider();
				System.CodeDom.Compiler.ICodeCompiler cicompiler = provider.CreateCompiler();
				System.CodeDom.Compiler.CompilerParameters cp = new System.CodeDom.Compiler.CompilerParameters();
				
				cp.GenerateInMemory = true;
				cp.GenerateExecutable = false;
	
				// Add every loaded assembly as a reference, so that the VB code will be able
				// to do anything the already compiled assemblies can.
				// This concerns ALL references (also Microsoft) as well as ALL custom references.
				Assembly[] oAssemblies;
				oAssemblies = AppDomain.CurrentDomain.GetAssemblies();

				// Storing assemblies that are already added to avoid adding again and again
				List<string> AddedAssemblies = new List<string>(); 

				for( int i = 0; i < oAssemblies.GetLength( 0 ); i++ )
				{
					// Dynamic assemblies have no file on disk that could be passed to the
					// compiler.
					if( !( oAssemblies[ i ] is System.Reflection.Emit.AssemblyBuilder ) )
					{
						string s1 = oAssemblies[ i ].GetName().Name;
						try
						{						
							// Location is empty for assemblies loaded from a byte array, and the
							// compiler can only reference file paths.
							if( oAssemblies[ i ].Location != "" )	//obtain only pathes from 'real' DLLs/Executables
							{
								// get name and store in list in order to check add access later
								string a = oAssemblies[ i ].GetName().Name;
								
								// Duplicates are detected by the lower-cased simple name, so when
								// two copies of one assembly are loaded only the first one found
								// is referenced.
								if( oAssemblies[ i ].GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder" && !AddedAssemblies.Contains(a.ToLower()))
								{
									cp.ReferencedAssemblies.Add( oAssemblies[ i ].Location );
									AddedAssemblies.Add(a.ToLower());
								}
							}
						}
						catch( NotSupportedException ex )
						{
							Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString() );
						}
						catch
						{
							throw;
						}
					}
				}

				// Add some default imports which can be used by the VB code
				StringBuilder sourceScript = new StringBuilder();
				sourceScript.Append( "Imports System\r\n" );
				sourceScript.Append( "Imports System.Collections\r\n" );
				sourceScript.Append( "Imports Sydefen.Core\r\n" );
				sourceScript.Append( "Imports Sydefen.Components\r\n" );
				sourceScript.Append( "Imports Sydefen.Definitions.DataPoint\r\n" );
				sourceScript.Append( "Imports Sydefen.Utils.Conversion\r\n" );
				sourceScript.Append( "Imports Sydefen.Utils\r\n" );
				sourceScript.Append( "Imports System.Collections.Generic\r\n" );
				sourceScript.Append( "Imports System.Linq\r\n" );
				sourceScript.Append( "Imports System.Text\r\n" );
				sourceScript.Append( "Imports System.Threading.Tasks\r\n" );
				sourceScript.Append( "Imports System.Xml.Linq\r\n" );
				sourceScript.Append( "Imports System.Net\r\n" );
				sourceScript.Append( "Imports System.Security.Cryptography\r\n" );
				sourceScript.Append( "Imports System.IO\r\n" );
				sourceScript.Append( "\r\n" );
				// The class name must match the GetType lookup after compilation, and it carries
				// no namespace so that the plain name is enough.
				sourceScript.Append( "Public Class CustomConverterParser\r\n" );
				sourceScript.Append( "Inherits Sydefen.ComponentProvider.Components.Multiconverter.ConverterParser\r\n" );
				sourceScript.Append( "\r\n" );
	
				// The user text becomes the class body, so it has to consist of member
				// declarations such as a Parse override.
				sourceScript.Append( cd.VBCode );
				
				sourceScript.Append( "\r\n" );
				sourceScript.Append( "End Class\r\n" );
				System.CodeDom.Compiler.CompilerResults cr = cicompiler.CompileAssemblyFromSource( cp, sourceScript.ToString() );
				
				if ( cr.Errors.Count > 0 )
				{
					//assembly could not be created, show error to user
					foreach ( System.CodeDom.Compiler.CompilerError ce in cr.Errors )
					{
						ExceptionMessage += "(" + ce.Line.ToString() + "," + ce.Column.ToString() + ") " + ce.ErrorText;
					}

					Sydefen.Definitions.SimpleTrace.Error( "ConverterCodeGenerator: " + ExceptionMessage ); 
					return null;
				}
				else
				{
					//assembly created, create instance of class CustomConverterParser
					if(cr.CompiledAssembly != null)
					{
						Type classtype = cr.CompiledAssembly.GetType( "CustomConverterParser" );
						if( classtype != null )
						{
							// Requires a public parameterless constructor: VB supplies one
							// implicitly, and the C# wrapper declares one.
							return (ConverterParser) Activator.CreateInstance( classtype );
						}
						else
						{
							Sydefen.Definitions.SimpleTrace.Error( "CustomConverterParser type not found." );
						}
					}
				}	
			}
			else
			{
				//create csharp assembly
				CSharpCodeProvider provider = new CSharpCodeProvider();
				System.CodeDom.Compiler.ICodeCompiler cicompiler = provider.CreateCompiler();
				System.CodeDom.Compiler.CompilerParameters cp = new System.CodeDom.Compiler.CompilerParameters();
				cp.GenerateInMemory = true;
				cp.GenerateExecutable = false;

				// Add every loaded assembly as a reference, so that the C# code will be able
				// to do anything the already compiled assemblies can.
				// This concerns ALL references (also Microsoft) as well as ALL custom references.
				Assembly[] oAssemblies;
				oAssemblies = AppDomain.CurrentDomain.GetAssemblies();
				List<string> AddedAssemblies = new List<string>();
				for( int i = 0; i < oAssemblies.GetLength( 0 ); i++ )
				{
					// Like the VB branch, this skips assemblies with an empty location and
					// adds each assembly name only once.
					if( !( oAssemblies[ i ] is System.Reflection.Emit.AssemblyBuilder ) && oAssemblies[ i ].GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder" && oAssemblies[ i ].Location != "" && !AddedAssemblies.Contains( oAssemblies[ i ].GetName().Name.ToLower() ) )
					{
						cp.ReferencedAssemblies.Add( oAssemblies[ i ].Location );
						AddedAssemblies.Add( oAssemblies[ i ].GetName().Name.ToLower() );
					}
				}

				// Add some default usings which can be used by the C# code
				StringBuilder sourceScript = new StringBuilder( "" );
				sourceScript.Append( "using System;\r\n" );
				sourceScript.Append( "using System.Collections;\r\n" );
				sourceScript.Append( "using Sydefen.Core;\r\n" );
				sourceScript.Append( "using Sydefen.Definitions.DataPoint;\r\n" );
				sourceScript.Append( "using Sydefen.Utils.Conversion;\r\n" );
				sourceScript.Append( "using System.Windows.Forms;\r\n" );
				sourceScript.Append( "using Sydefen.Utils;\r\n" );
				sourceScript.Append( "using System.Threading;\r\n" );
				sourceScript.Append( "using Sydefen.ComponentProvider.Components.Multiconverter;\r\n" );
				sourceScript.Append( "using System.Collections.Generic;\r\n" );
				sourceScript.Append( "using System.Linq;\r\n" );
				sourceScript.Append( "using System.Text;\r\n" );
				sourceScript.Append( "using System.Threading.Tasks;\r\n" );
				sourceScript.Append( "using System.Xml.Linq;\r\n" );
				sourceScript.Append( "using System.Net;\r\n" );
				sourceScript.Append( "using System.Security.Cryptography;\r\n" );
				sourceScript.Append( "using System.IO;\r\n" );
				sourceScript.Append( "class CustomConverterParser : Sydefen.ComponentProvider.Components.Multiconverter.ConverterParser\r\n" );
				sourceScript.Append( "{\r\n" );
				sourceScript.Append( "public CustomConverterParser(){}" );

				sourceScript.Append( cd.CSharpCode );
				sourceScript.Append( "}\r\n" );

				// The compile step runs in the same process, and because GenerateInMemory is set
				// the result is loaded straight into the current domain.
				System.CodeDom.Compiler.CompilerResults cr = cicompiler.CompileAssemblyFromSource( cp, sourceScript.ToString() );
				if( cr.Errors.Count > 0 )
				{
					//assembly could not be created, show error to user
					foreach( System.CodeDom.Compiler.CompilerError ce in cr.Errors )
					{
						ExceptionMessage += "(" + ce.Line.ToString() + "," + ce.Column.ToString() + ") " + ce.ErrorText;
					}
					
					Sydefen.Definitions.SimpleTrace.Error( "ConverterCodeGenerator: " + ExceptionMessage );
					return null;
				}
				else
				{
					//assembly created, create instance of class CustomConverterParser
					if( cr.CompiledAssembly != null )
					{
						Type classtype = cr.CompiledAssembly.GetType( "CustomConverterParser" );
						if( classtype != null )
						{
							return (ConverterParser) Activator.CreateInstance( classtype );
						}
						else
						{
							Sydefen.Definitions.SimpleTrace.Error( "CustomConverterParser type not found." );
						}
					}
				}	
			}

			return null;
		}
		public void Matrix( string spName, Hashtable InputValues, Hashtable ht )
		{

		}
	}

	public class ConverterParser
	{
		/// <summary>
		/// Source text of an empty Parse override that matches the virtual signature below. Used as
		/// the user text, it compiles into a parser that leaves the output table untouched.
		/// </summary>
		public const string CONVERTERPARSER_OVERRIDE_CSHARP_PARSE_METHOD = "public override void Parse( string sInputName, Hashtable htInputValues, Hashtable htOutputValues, System.Collections.Generic.List<string> OutputNames = null )\r\n" +
			"{\r\n" +
			"}\r\n";

		public const string CONVERTERPARSER_OVERRIDE_VB_PARSE_METHOD = "Public Overrides Sub Parse(ByVal sInputName As String, ByVal htInputValues As Hashtable, ByVal htOutputValues As Hashtable, Optional ByVal OutputNames As System.Collections.Generic.List(Of String) = Nothing)\r\n" +
			"\r\n" +
			"End Sub\r\n";

		
		public ConverterParser()
		{
		}
		
		/// <summary>
		/// Does nothing here. The behaviour comes from the override in the generated
		/// CustomConverterParser class.
		/// </summary>
		public virtual void Parse( string sInputName, Hashtable htInputValues, Hashtable htOutputValues, System.Collections.Generic.List<string> OutputNames = null )
		{	
		}
	}
}
