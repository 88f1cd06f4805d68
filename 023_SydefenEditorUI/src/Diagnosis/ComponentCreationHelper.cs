/*
 * Builds C# and XAML source text for editor components and either shows it in a memo or writes it
 * to disk. On the first tab, the user picks three assemblies: component, view model and control.
 * Each pick loads the assembly by reflection and fills a combo box with type names. "Generate Code
 * Snippet" turns the chosen component name into a registration method and also writes a TypeInfo
 * file. On the second tab, a bare component name drives six file generators. Each generator writes
 * its file through SaveFileToDisk under a "Components" folder and logs the file name in the result
 * memo.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using System.IO;
using System.Text;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;

using Sydefen.Component.Definitions;
using Sydefen.DataPackets.Impl.View;
using Sydefen.Editor.DataPackets.View;
using Sydefen.Editors.Navigation;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Editors.General;

namespace Sydefen.Editor.UI.Diagnosis
{
  public partial class ComponentCreationHelper : XtraForm
  {
    /// <summary>
    /// Folder that holds the editor assembly. It is the starting folder of the file dialog and the
    /// base of the three default DLL paths. Generated files go under Application.StartupPath
    /// instead, which can be a different folder.
    /// </summary>
    private string _PathToExecutingAssembly = System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location );

    /// <summary>
    /// One indent level, two spaces. GetTabs repeats it, and some generated lines use it directly
    /// as a leading indent or as a line of their own.
    /// </summary>
    private const string TABINSPACES = "  ";

    /// <summary>
    /// Sets the three assembly paths after InitializeComponent. That way the EditValueChanged
    /// handlers wired there are already attached when the text changes, and the type lists can fill
    /// from the default DLLs.
    /// </summary>
    public ComponentCreationHelper()
    {
      InitializeComponent();
      // Each default is a fixed file name in the editor's own folder. If the file is absent, the
      // matching list loader returns an empty list.
      beDLLContainingComponent.Text = System.IO.Path.Combine( _PathToExecutingAssembly, "Sydefen.ComponentProvider.Components.dll" );
      beDLLContainingViewModel.Text = System.IO.Path.Combine( _PathToExecutingAssembly, "Sydefen.ComponentProvider.ViewModelVisible.dll" );
      beDLLContainingControl.Text = System.IO.Path.Combine( _PathToExecutingAssembly, "Sydefen.ComponentProvider.ControlsVisible.WPF.dll" );
    }

    /// <summary>
    /// One handler serves all three ButtonEdit controls. The cast on sender writes the chosen path
    /// back into whichever control was clicked. That text change then reloads that control's type
    /// list through its EditValueChanged handler.
    /// </summary>
    private void beDLLSelector_Clicked( object sender, EventArgs e )
    {
      using ( OpenFileDialog fd = new OpenFileDialog() )
      {
        // The filter shows DLLs first and offers "All files" as the second choice.
        fd.Filter = "Dynamic Link Libraries (*.dll)|*.dll|All files (*.*)|*.*";
        fd.InitialDirectory = _PathToExecutingAssembly;
        if ( fd.ShowDialog( this ) == DialogResult.OK )
        {
          // A cancelled dialog or an empty file name leaves the current path and type list
          // untouched.
          if ( !string.IsNullOrEmpty( fd.FileName ) )
          {
            ( (ButtonEdit)sender ).Text = fd.FileName;
          }
        }
      }
    }

    /// <summary>
    /// Reloads the component combo box whenever the component DLL path changes. Typed paths and
    /// picked paths both take this route.
    /// </summary>
    private void beDLLContainingComponent_EditValueChanged( object sender, EventArgs e )
    {
      // Only subclasses of SydefenComponent come back, as full names; a path to a missing file
      // gives an empty list.
      ArrayList Namespaces = GetComponentsFromDLL( beDLLContainingComponent.Text );
      cbNamespaceOfComponent.Properties.Items.Clear();
      cbNamespaceOfComponent.Properties.Items.AddRange( Namespaces );
      cbNamespaceOfComponent.SelectedIndex = 0;
    }

    /// <summary>
    /// Same as above for view-model types. The list contains only subclasses of
    /// SydefenComponentViewModel.
    /// </summary>
    private void beDLLContainingViewModel_EditValueChanged( object sender, EventArgs e )
    {
      ArrayList Namespaces = GetViewModelsFromDLL( beDLLContainingViewModel.Text );
      cbNamespaceOfViewModel.Properties.Items.Clear();
      cbNamespaceOfViewModel.Properties.Items.AddRange( Namespaces );
      cbNamespaceOfViewModel.SelectedIndex = 0;
    }

    /// <summary>
    /// Reloads the control combo box from the control DLL path. Unlike the other two lists, this
    /// one takes every type in the assembly.
    /// </summary>
    private void beDLLContainingControl_EditValueChanged( object sender, EventArgs e )
    {
      ArrayList Namespaces = GetControlsFromDLL( beDLLContainingControl.Text );
      cbNamespaceOfControl.Properties.Items.Clear();
      cbNamespaceOfControl.Properties.Items.AddRange( Namespaces );
      cbNamespaceOfControl.SelectedIndex = 0;
    }

    /// <summary>
    /// Collects the distinct namespaces of all types in an assembly. Types in the global namespace
    /// have a null Namespace and are skipped. Nothing in this class calls it.
    /// </summary>
    private ArrayList GetNamespacesFromDLL( string PathToDLL )
    {
      ArrayList arRet = new ArrayList();

      if ( File.Exists( PathToDLL ) )
      {
        Assembly Ass = Assembly.LoadFrom( PathToDLL );
        Type[] arTypes = Ass.GetTypes();
        foreach ( Type T in arTypes )
        {
          // The Contains check keeps the list free of duplicates. For example, ten types in "A.B"
          // add "A.B" once.
          if ( ( T.Namespace != null ) && ( !arRet.Contains( T.Namespace.ToString() ) ) )
          {
            arRet.Add( T.Namespace );
          }
        }
      }

      // ArrayList.Sort uses the default comparer, so the strings end up in culture-aware
      // alphabetical order.
      arRet.Sort();
      return arRet;
    }

    /// <summary>
    /// Full names of the types deriving from SydefenComponentViewModel, sorted and without
    /// duplicates. A missing file gives an empty list.
    /// </summary>
    private ArrayList GetViewModelsFromDLL( string PathToDLL )
    {
      ArrayList arRet = new ArrayList();

      if ( File.Exists( PathToDLL ) )
      {
        Assembly Ass = Assembly.LoadFrom( PathToDLL );
        Type[] arTypes = Ass.GetTypes();
        foreach ( Type T in arTypes )
        {
          // IsSubclassOf matches derived types only, never SydefenComponentViewModel itself.
          if ( ( T.IsSubclassOf( typeof( SydefenComponentViewModel ) ) ) && ( T.FullName != null ) && ( !arRet.Contains( T.FullName ) ) )
          {
            arRet.Add( T.FullName );
          }
        }
      }

      arRet.Sort();
      return arRet;
    }

    /// <summary>
    /// Lists the full name of every type in the assembly, with no base-class filter and no
    /// duplicate check. The list is sorted, and a missing file gives an empty list.
    /// </summary>
    private ArrayList GetControlsFromDLL( string PathToDLL )
    {
      ArrayList arRet = new ArrayList();

      if ( File.Exists( PathToDLL ) )
      {
        Assembly Ass = Assembly.LoadFrom( PathToDLL );
        Type[] arTypes = Ass.GetTypes();
        foreach ( Type T in arTypes )
        {
          arRet.Add( T.FullName );
        }
      }

      arRet.Sort();
      return arRet;
    }

    /// <summary>
    /// Full names of the types deriving from SydefenComponent, sorted. A missing file gives an
    /// empty list.
    /// </summary>
    private ArrayList GetComponentsFromDLL( string PathToDLL )
    {
      ArrayList arRet = new ArrayList();

      if ( File.Exists( PathToDLL ) )
      {
        Assembly Ass = Assembly.LoadFrom( PathToDLL );
        Type[] arTypes = Ass.GetTypes();
        foreach ( Type T in arTypes )
        {
          if ( ( T.IsSubclassOf( typeof( SydefenComponent ) ) ) && ( T.FullName != null ) && ( !arRet.Contains( T.FullName ) ) )
          {
            arRet.Add( T.FullName );
          }
        }
      }

      arRet.Sort();
      return arRet;
    }

    /// <summary>
    /// Creates the registration snippet for an existing component. Visible or invisible output is
    /// chosen by the control's namespace. A TypeInfo file is also written to disk.
    /// </summary>
    private void sbGenerateCode_Click( object sender, EventArgs e )
    {
      if ( ValidateEntriesOK() )
      {
        // Takes the short type name after the last dot. For example,
        // "Sydefen.ComponentProvider.Components.Lamp.LampComponent" gives "LampComponent".
        string s = cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 );
        // Cuts the text from the last "Component" onward to get the bare name. For example,
        // "LampComponent" gives "Lamp", which becomes the base name of the TypeInfo file and its
        // class.
        string sNew = s.Substring( 0, s.LastIndexOf( "Component" ) );
        // Invisible output is chosen only when the control's full name contains the invisible WPF
        // controls namespace. Every other control, including an empty selection, takes the visible
        // branch.
        if ( cbNamespaceOfControl.Text.Contains( "Sydefen.ComponentProvider.ControlsInvisible.WPF" ) )
        {
          meOutput.Text = GenerateRegistrationInvisible().ToString();
          // Besides filling meOutput, this writes LampTypeInfo.cs (for "Lamp") to disk. Its log
          // line goes to meOutputNewComp on the second tab, not to meOutput.
          GenerateNewComponentTypeInfo( sNew, false );
        }
        else
        {
          meOutput.Text = GenerateRegistrationVisible().ToString();
          GenerateNewComponentTypeInfo( sNew, true );
        }
      }
    }

    /// <summary>
    /// Writes a static Register method for a visible component. It registers an icon and the
    /// component's property descriptions under the short type name. Lines are indented four spaces.
    /// </summary>
    private StringBuilder GenerateRegistrationVisible()
    {
      StringBuilder sb = new StringBuilder();

      // The short name is the text after the last dot of the selected component.
      // "X.Y.LampComponent" gives "RegisterLampComponent" here and
      // "LampComponentPropertyDescriptions" below.
      sb.AppendLine( "    static void Register" + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "()" );
      sb.AppendLine( "    {" );
      sb.AppendLine( "      EditorItemsProvider.Singleton.RegisterIcon(\"" + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "\", Images.GetImage(\"16.png\"), Images.GetImage(\"48.png\"));" );
      sb.AppendLine( "" );
      sb.AppendLine( "      TypePropertyDescriptions cpd = new " + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "PropertyDescriptions();" );
      sb.AppendLine( "      cpd.InitPropertyDescriptions();" );
      sb.AppendLine( "      EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions(\"" + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "\", cpd.GetPropertyDescriptionBag());" );
      sb.AppendLine( "    }" );

      return sb;
    }

    /// <summary>
    /// Same as the visible registration, with three additions. It keeps the component name in a
    /// local sComponentName, declares the descriptions with their concrete type, and calls the
    /// static InitPropertyEditorInfos of a matching "...PropertyEditorInfos" type.
    /// </summary>
    private StringBuilder GenerateRegistrationInvisible()
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine( "    static void Register" + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "()" );
      sb.AppendLine( "    {" );
      // The emitted string literal and the emitted RegisterIcon key are both the short type name,
      // so the icon and the descriptions share the same key.
      sb.AppendLine( "      string sComponentName = \"" + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "\";" );
      sb.AppendLine( "" );
      sb.AppendLine( "      EditorItemsProvider.Singleton.RegisterIcon(\"" + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "\", Images.GetImage(\"16.png\"), Images.GetImage(\"48.png\"));" );
      sb.AppendLine( "" );
      sb.AppendLine( "      " + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "PropertyDescriptions pd = new " + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "PropertyDescriptions();" );
      sb.AppendLine( "      pd.InitPropertyDescriptions();" );
      sb.AppendLine( "      EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions(sComponentName, pd.GetPropertyDescriptionBag());" );
      sb.AppendLine( "" );
      sb.AppendLine( "      " + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "PropertyEditorInfos.InitPropertyEditorInfos();" );
      sb.AppendLine( "    }" );

      return sb;
    }

    /// <summary>
    /// Writes a full RegisterComponentType call for an invisible component. The component, view
    /// model and control names are each split into a type name and a namespace. The assembly file
    /// names come in as parameters of the generated method.
    /// </summary>
    private StringBuilder GenerateCodeSnippetInvisible()
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine( "static void Register" + cbNamespaceOfComponent.Text + "( byte GroupID, string sComponentDLL, string sViewModelDLL, string sControlDLL )" );
      sb.AppendLine( "{" );
      sb.AppendLine( "  string sComponentName = \"" + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "\";" );
      sb.AppendLine( "" );
      sb.AppendLine( "  EditorItemsProvider.Singleton.RegisterComponentType(" );
      sb.AppendLine( "    GroupID," );
      sb.AppendLine( "    UIElementTitle.REPLACE_ME_WITH_UI_ELEMENT_TITLE," );
      sb.AppendLine( "    sComponentName," );
      // Namespace part of a full name, up to but not including the last dot. For example,
      // "A.B.LampComponent" gives "A.B", while the line above it gives "LampComponent".
      sb.AppendLine( "    \"" + cbNamespaceOfComponent.Text.Substring( 0, cbNamespaceOfComponent.Text.LastIndexOf( "." ) ) + "\"," );
      sb.AppendLine( "    sComponentDLL," );
      sb.AppendLine( "    \"" + cbNamespaceOfViewModel.Text.Substring( cbNamespaceOfViewModel.Text.LastIndexOf( "." ) + 1 ) + "\"," );
      sb.AppendLine( "    \"" + cbNamespaceOfViewModel.Text.Substring( 0, cbNamespaceOfViewModel.Text.LastIndexOf( "." ) ) + "\"," );
      sb.AppendLine( "    sViewModelDLL," );
      sb.AppendLine( "    \"" + cbNamespaceOfControl.Text.Substring( cbNamespaceOfControl.Text.LastIndexOf( "." ) + 1 ) + "\"," );
      sb.AppendLine( "    \"" + cbNamespaceOfControl.Text.Substring( 0, cbNamespaceOfControl.Text.LastIndexOf( "." ) ) + "\"," );
      sb.AppendLine( "    sControlDLL," );
      sb.AppendLine( "    new Size( 50, 50 )," );
      sb.AppendLine( "    Images.GetImage( \"16IMAGE\" )," );
      sb.AppendLine( "    Images.GetImage( \"48IMAGE\" ) );" );
      sb.AppendLine( "" );
      sb.AppendLine( TABINSPACES + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "PropertyDescriptions pd = new " + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "PropertyDescriptions();" );
      sb.AppendLine( "  pd.InitPropertyDescriptions();" );
      sb.AppendLine( "  EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions( sComponentName, pd.GetPropertyDescriptionBag() );" );
      sb.AppendLine( "" );
      sb.AppendLine( TABINSPACES + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "PropertyEditorInfos.InitPropertyEditorInfos();" );
      sb.AppendLine( "}" );

      return sb;
    }

    /// <summary>
    /// Visible counterpart of the invisible snippet. It has the same RegisterComponentType argument
    /// order but no local name variable and no PropertyEditorInfos call.
    /// </summary>
    private StringBuilder GenerateCodeSnippet()
    {
      StringBuilder sb = new StringBuilder();
      // The method name comes from SelectedItem, while the arguments below use Text. The two agree
      // when the user picked an entry from the list.
      string s = cbNamespaceOfComponent.SelectedItem.ToString().Substring( cbNamespaceOfComponent.SelectedItem.ToString().LastIndexOf( "." ) + 1 );

      sb.AppendLine( "static void Register" + s + "( byte GroupID, string sComponentDLL, string sViewModelDLL, string sControlDLL )" );
      sb.AppendLine( "{" );
      sb.AppendLine( "  EditorItemsProvider.Singleton.RegisterComponentType(" );
      sb.AppendLine( "    GroupID," );
      sb.AppendLine( "    UIElementTitle.REPLACE_ME_WITH_UI_ELEMENT_TITLE," );
      sb.AppendLine( "    \"" + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "\"," );
      // The ordering is the same for all three types: the type name, then its namespace, then the
      // DLL parameter.
      sb.AppendLine( "    \"" + cbNamespaceOfComponent.Text.Substring( 0, cbNamespaceOfComponent.Text.LastIndexOf( "." ) ) + "\"," );
      sb.AppendLine( "    sComponentDLL," );
      sb.AppendLine( "    \"" + cbNamespaceOfViewModel.Text.Substring( cbNamespaceOfViewModel.Text.LastIndexOf( "." ) + 1 ) + "\"," );
      sb.AppendLine( "    \"" + cbNamespaceOfViewModel.Text.Substring( 0, cbNamespaceOfViewModel.Text.LastIndexOf( "." ) ) + "\"," );
      sb.AppendLine( "    sViewModelDLL," );
      sb.AppendLine( "    \"" + cbNamespaceOfControl.Text.Substring( cbNamespaceOfControl.Text.LastIndexOf( "." ) + 1 ) + "\"," );
      sb.AppendLine( "    \"" + cbNamespaceOfControl.Text.Substring( 0, cbNamespaceOfControl.Text.LastIndexOf( "." ) ) + "\"," );
      sb.AppendLine( "    sControlDLL," );
      sb.AppendLine( "    new Size( 50, 50 )," );
      sb.AppendLine( "    Images.GetImage( \"16IMAGE\" )," );
      sb.AppendLine( "    Images.GetImage( \"48IMAGE\" ) );" );
      sb.AppendLine( "  TypePropertyDescriptions cpd = new " + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "PropertyDescriptions();" );
      sb.AppendLine( "  cpd.InitPropertyDescriptions();" );
      sb.AppendLine( "  EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions( \"" + cbNamespaceOfComponent.Text.Substring( cbNamespaceOfComponent.Text.LastIndexOf( "." ) + 1 ) + "\", cpd.GetPropertyDescriptionBag() );" );
      sb.AppendLine( "}" );

      return sb;
    }

    /// <summary>
    /// Each empty field gets its own error mark, so all four fields are checked and flagged in one
    /// pass rather than stopping at the first. Only the two DLL paths and the component and control
    /// names are checked. The result is true when no mark is left.
    /// </summary>
    private bool ValidateEntriesOK()
    {
      dxErrorProvider1.ClearErrors();

      // IsNullOrEmpty passes a path that is only whitespace or names a missing file. Such a path
      // simply produced an empty type list earlier.
      if ( string.IsNullOrEmpty( beDLLContainingComponent.Text ) )
      {
        dxErrorProvider1.SetError( beDLLContainingComponent, "Invalid value" );
      }

      if ( string.IsNullOrEmpty( beDLLContainingControl.Text ) )
      {
        dxErrorProvider1.SetError( beDLLContainingControl, "Invalid value" );
      }

      if ( string.IsNullOrEmpty( cbNamespaceOfComponent.Text ) )
      {
        dxErrorProvider1.SetError( cbNamespaceOfComponent, "Invalid value" );
      }

      if ( string.IsNullOrEmpty( cbNamespaceOfControl.Text ) )
      {
        dxErrorProvider1.SetError( cbNamespaceOfControl, "Invalid value" );
      }

      // HasErrors reflects only the marks set since ClearErrors above, because the same provider
      // is shared with ValidateComponentNameOK.
      return !dxErrorProvider1.HasErrors;
    }

    /// <summary>
    /// Requires a non-empty component name on the second tab. Apart from that, the name is used
    /// exactly as typed in every file name, namespace and class name.
    /// </summary>
    private bool ValidateComponentNameOK()
    {
      // Clearing the shared provider also removes any marks left on the first tab's fields.
      dxErrorProvider1.ClearErrors();

      if ( string.IsNullOrEmpty( tbComponentName.Text ) )
      {
        dxErrorProvider1.SetError( tbComponentName, "Invalid value" );
      }

      return !dxErrorProvider1.HasErrors;
    }

    /// <summary>
    /// Copies the first tab's snippet only. The second tab's log has no copy button.
    /// </summary>
    private void sbCopy_Click( object sender, EventArgs e )
    {
      // Clipboard.SetText throws on a null or empty string, so an empty memo is skipped.
      if ( !string.IsNullOrEmpty( meOutput.Text ) )
      {
        Clipboard.SetText( meOutput.Text );
      }
    }

    /// <summary>
    /// The designer also gives this button DialogResult.OK, so a caller that used ShowDialog sees
    /// OK.
    /// </summary>
    private void sbClose_Click( object sender, EventArgs e )
    {
      this.Close();
    }

    /// <summary>
    /// Clears only the first tab's snippet. The second tab's log keeps growing, because every saved
    /// file appends to it.
    /// </summary>
    private void sbClear_Click( object sender, EventArgs e )
    {
      meOutput.Text = string.Empty;
    }

    /// <summary>
    /// Writes a generated file under StartupPath\Components, never overwriting an existing file. It
    /// then appends the saved file name to the second tab's log.
    /// </summary>
    private void SaveFileToDisk( StringBuilder SB, string ComponentName, string Suffix )
    {
      // ComponentName here is a file base name such as "LampControl", and Suffix carries the whole
      // extension, such as ".xaml.cs".
      string sSavePath = Path.Combine( Application.StartupPath, "Components", ComponentName );
      Directory.CreateDirectory( Path.Combine( Application.StartupPath, "Components" ) );

      string tmp = sSavePath;
      int nCntr = 0;
      // On a name clash, a three-digit counter goes between the base name and the suffix. For
      // example, if LampTypeInfo.cs exists, the next try is LampTypeInfo000.cs, then
      // LampTypeInfo001.cs, and so on. The counter starts at 0 and goes up by one per taken name.
      while ( File.Exists( tmp + Suffix ) )
      {
        tmp = sSavePath + nCntr.ToString( "000" );
        nCntr++;
      }
      sSavePath = tmp + Suffix;

      // The append flag false creates or truncates the file. Encoding.Default is the system's ANSI
      // code page on .NET Framework.
      using ( StreamWriter wr = new StreamWriter( sSavePath, false, Encoding.Default ) )
      {
        wr.Write( SB.ToString() );
        wr.Close();
      }

      // Logs only the file name, the part after the last backslash. For example,
      // "...\Components\LampControl000.xaml" logs "Generated LampControl000.xaml".
      meOutputNewComp.Text += "Generated " + sSavePath.Substring( sSavePath.LastIndexOf( @"\" ) + 1 ) + Environment.NewLine;
      meOutputNewComp.Text += Environment.NewLine;
    }

    /// <summary>
    /// Writes the full set of six source files for a new component named as typed. For "Lamp" these
    /// are LampComponent.cs, LampComponentPropertyDescriptions.cs, LampTypeInfo.cs,
    /// LampViewModel.cs, LampControl.xaml.cs and LampControl.xaml.
    /// </summary>
    private void btnGenerateNewCompSnippets_Click( object sender, EventArgs e )
    {
      if ( ValidateComponentNameOK() )
      {
        // CreateDirectory returns the existing folder when it is already there. This line only
        // serves to log the target path; SaveFileToDisk creates the folder again on its own.
        DirectoryInfo dir = Directory.CreateDirectory( Path.Combine( Application.StartupPath, "Components" ) );
        meOutputNewComp.Text += "Target folder: " + dir.FullName + Environment.NewLine;

        // Each generator numbers its own file independently. If LampControl.xaml.cs already exists
        // but LampControl.xaml does not, the pair is saved as LampControl000.xaml.cs and
        // LampControl.xaml.
        GenerateNewComponentStringBuilder( tbComponentName.Text, cbIsVisible.Checked );
        GenerateNewComponentPropDescriptionsStringBuilder( tbComponentName.Text, cbIsVisible.Checked );
        GenerateNewComponentTypeInfo( tbComponentName.Text, cbIsVisible.Checked );
        GenerateNewComponentViewModel( tbComponentName.Text, cbIsVisible.Checked );
        GenerateNewComponentXAMLCS( tbComponentName.Text, cbIsVisible.Checked );
        GenerateNewComponentXAML( tbComponentName.Text, cbIsVisible.Checked );
      }
    }

    /// <summary>
    /// Writes an empty WPF SydefenControl with a single Grid. Only the namespace prefix differs
    /// between visible and invisible components.
    /// </summary>
    private void GenerateNewComponentXAML( string ComponentName, bool bVisibleComponent )
    {
      StringBuilder sb = new StringBuilder();
      if ( bVisibleComponent )
      {
        // The x:Class value must name the partial class that GenerateNewComponentXAMLCS writes.
        // For "Lamp" that class is "...ControlsVisible.WPF.Lamp.LampControl". WPF joins the XAML
        // and the code-behind on that name.
        sb.AppendLine( "<s:SydefenControl x:Class=\"Sydefen.ComponentProvider.ControlsVisible.WPF." + ComponentName + "." + ComponentName + "Control\"" );
        sb.AppendLine( "           xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"" );
        sb.AppendLine( "           xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"" );
        sb.AppendLine( "           xmlns:mc=\"http://schemas.openxmlformats.org/markup-compatibility/2006\"" );
        sb.AppendLine( "           xmlns:d=\"http://schemas.microsoft.com/expression/blend/2008\"" );
        sb.AppendLine( "           xmlns:s=\"clr-namespace:Sydefen.ComponentProvider.ControlsVisible.WPF\"" );
        sb.AppendLine( "           xmlns:u=\"clr-namespace:Sydefen.Utils.WpfUtils;assembly=Sydefen.Utils\"" );
        sb.AppendLine( "           mc:Ignorable=\"d\"" );
        sb.AppendLine( "           d:DesignHeight=\"50\" d:DesignWidth=\"50\">" );
        sb.AppendLine( " <Grid>" );
        sb.AppendLine( " </Grid>" );
        sb.AppendLine( "</s:SydefenControl>" );
      }
      else
      {
        sb.AppendLine( "<s:SydefenControl x:Class=\"Sydefen.ComponentProvider.ControlsInvisible.WPF." + ComponentName + "." + ComponentName + "Control\"" );
        sb.AppendLine( "           xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"" );
        sb.AppendLine( "           xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"" );
        sb.AppendLine( "           xmlns:mc=\"http://schemas.openxmlformats.org/markup-compatibility/2006\"" );
        sb.AppendLine( "           xmlns:d=\"http://schemas.microsoft.com/expression/blend/2008\"" );
        sb.AppendLine( "           xmlns:s=\"clr-namespace:Sydefen.ComponentProvider.ControlsInvisible.WPF\"" );
        sb.AppendLine( "           xmlns:u=\"clr-namespace:Sydefen.Utils.WpfUtils;assembly=Sydefen.Utils\"" );
        sb.AppendLine( "           mc:Ignorable=\"d\"" );
        sb.AppendLine( "           d:DesignHeight=\"50\" d:DesignWidth=\"50\">" );
        sb.AppendLine( " <Grid>" );
        sb.AppendLine( " </Grid>" );
        sb.AppendLine( "</s:SydefenControl>" );
      }

      SaveFileToDisk( sb, ComponentName + "Control", ".xaml" );

    }

    /// <summary>
    /// Writes the code-behind for the XAML file. The constructor passes the view model to the base
    /// and runs InitializeComponent before base.Initialize. Dispose calls base.Dispose and then
    /// SydefenComponentControlTemplate.Dispose.
    /// </summary>
    private void GenerateNewComponentXAMLCS( string ComponentName, bool bVisibleComponent )
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine( "using System;");
      sb.AppendLine( "using System.Collections.Generic;");
      sb.AppendLine( "using System.Linq;");
      sb.AppendLine( "using System.Text;");
      sb.AppendLine( "using Sydefen.Component.Definitions.TypeInfo;");
      sb.AppendLine( "using System.Drawing;");
      sb.AppendLine( "using Sydefen.Definitions;");
      sb.AppendLine( "using System.Runtime.Serialization;");
      sb.AppendLine( "" );

      if ( bVisibleComponent )
      {
        sb.AppendLine( "namespace Sydefen.ComponentProvider.ControlsVisible.WPF." + ComponentName ); 
      }
      else
      {
        sb.AppendLine( "namespace Sydefen.ComponentProvider.ControlsInvisible.WPF." + ComponentName );
      }
      sb.AppendLine( "{" );
      // The class is partial so that it can merge with the class WPF generates from the matching
      // XAML file.
      sb.AppendLine( "  public partial class " + ComponentName + "Control : SydefenControl" );
      sb.AppendLine( "  {" );
      sb.AppendLine( "    public " + ComponentName + "Control( SydefenComponentViewModel ecvm ) : base(ecvm)" );
      sb.AppendLine( "    {" );
      sb.AppendLine( "      InitializeComponent();" );
      sb.AppendLine( "      base.Initialize();" );
      sb.AppendLine( "    }" );
      sb.AppendLine( "    public override void Dispose()" );
      sb.AppendLine( "    {" );
      sb.AppendLine( "      base.Dispose();" );
      sb.AppendLine( "      SydefenComponentControlTemplate.Dispose();" );
      sb.AppendLine( "    }" );
      sb.AppendLine( "  }" );
      sb.AppendLine( "}" );

      SaveFileToDisk( sb, ComponentName + "Control", ".xaml.cs" );
    }

    /// <summary>
    /// Writes a serializable ComponentTypeInfo subclass. It names the component, view-model and
    /// control types, their namespaces and their DLL constants. Keep these strings in step with the
    /// generators that write those classes when either side changes.
    /// </summary>
    private void GenerateNewComponentTypeInfo( string ComponentName, bool bVisibleComponent )
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine( "using System;" );
      sb.AppendLine( "using System.Collections.Generic;" );
      sb.AppendLine( "using System.Linq;" );
      sb.AppendLine( "using System.Text;" );
      sb.AppendLine( "using Sydefen.Component.Definitions.TypeInfo;" );
      sb.AppendLine( "using System.Drawing;" );
      sb.AppendLine( "using Sydefen.Definitions;" );
      sb.AppendLine( "using System.Runtime.Serialization;" );
      sb.AppendLine( "" );
      sb.AppendLine( "namespace Sydefen.ComponentProvider.TypeInfo" );
      sb.AppendLine( "{" );
      sb.AppendLine( "  [Serializable]" );
      sb.AppendLine( "  public class " + ComponentName + "TypeInfo : ComponentTypeInfo" );
      sb.AppendLine( "  {" );
      sb.AppendLine( "    public " + ComponentName + "TypeInfo()" );
      sb.AppendLine( "    {" );
      sb.AppendLine( "      GroupID = EditorGroupDef.COMPONENTS_GROUP_FUNCTIONS_ID;" );
      sb.AppendLine( "" );
      // The title constant name uses the upper-cased component name. For example, "Lamp" gives
      // COMPONENTS_COMPONENT_LAMP_TITLE.
      sb.AppendLine( "      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_" + ComponentName.ToUpper() + "_TITLE;" );
      // "Lamp" gives "LampComponent" in namespace "Sydefen.ComponentProvider.Components.Lamp".
      // That is the class and namespace GenerateNewComponentStringBuilder writes.
      sb.AppendLine( "      ComponentTypeName = \"" + ComponentName + "Component\";" );
      sb.AppendLine( "      ComponentTypeNamespace = \"Sydefen.ComponentProvider.Components." + ComponentName + "\";" );
      sb.AppendLine( "      ComponentTypeAssemblyFile = DLLDef.COMPONENTS_DLL_NAME;" );
      sb.AppendLine( "" );
      sb.AppendLine( "      ViewModelTypeName = \"" + ComponentName + "ViewModel\";" );
      if ( bVisibleComponent )
      {
        sb.AppendLine( "      ViewModelTypeNamespace = \"Sydefen.ComponentProvider.ViewModelVisible." + ComponentName + "\";" );
        sb.AppendLine( "      ViewModelTypeAssemblyFile = DLLDef.VIEW_MODEL_VISIBLE_DLL_NAME;" );
      }
      else
      {
        sb.AppendLine( "      ViewModelTypeNamespace = \"Sydefen.ComponentProvider.ViewModelInvisible\";" );
        sb.AppendLine( "      ViewModelTypeAssemblyFile = DLLDef.VIEW_MODEL_INVISIBLE_DLL_NAME;" );
      }
      sb.AppendLine( "" );
      sb.AppendLine( "      ControlTypeName = \"" + ComponentName + "Control\";" );

      if ( bVisibleComponent )
      {
        sb.AppendLine( "      ControlTypeNamespace = \"Sydefen.ComponentProvider.ControlsVisible.WPF." + ComponentName + "\";" );
        sb.AppendLine( "      ControlTypeAssemblyFile = DLLDef.CONTROLS_VISIBLE_DLL_NAME;" );
      }
      else
      {
        sb.AppendLine( "      ControlTypeNamespace = \"Sydefen.ComponentProvider.ControlsInvisible.WPF.Invisible.CommonControl\";" );
        sb.AppendLine( "      ControlTypeAssemblyFile = DLLDef.CONTROLS_INVISIBLE_DLL_NAME;" );
      }
      sb.AppendLine( "" );
      sb.AppendLine( "      DefaultSize = new Size( 50, 50 );" );
      sb.AppendLine( "    }" );
      sb.AppendLine( "" );
      // The generated class has the serialization constructor, which the runtime calls when
      // deserializing a type that provides GetObjectData.
      sb.AppendLine( "    public " + ComponentName + "TypeInfo( SerializationInfo info, StreamingContext context )" );
      sb.AppendLine( "      : base( info, context )" );
      sb.AppendLine( "    {" );
      sb.AppendLine( "    }" );
      sb.AppendLine( "" );
      // The generated GetObjectData only forwards to the base, so no fields of its own are
      // serialized.
      sb.AppendLine( "    public override void GetObjectData( SerializationInfo info, StreamingContext context )" );
      sb.AppendLine( "    {" );
      sb.AppendLine( "      base.GetObjectData( info, context );" );
      sb.AppendLine( "    }" );
      sb.AppendLine( "  }" );
      sb.AppendLine( "}" );

      SaveFileToDisk( sb, ComponentName + "TypeInfo", ".cs" );
    }

    /// <summary>
    /// Writes the view model. An invisible component gets an empty InvisibleComponentViewModel
    /// subclass. A visible one gets the translation lookup, the command and property hooks, and a
    /// Container property backed by the "ViewModelContainer" value.
    /// </summary>
    private void GenerateNewComponentViewModel( string ComponentName, bool IsVisibleComponent )
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine( "using System;" );
      sb.AppendLine( "using System.Collections.Generic;" );
      sb.AppendLine( "using System.Linq;" );
      sb.AppendLine( "using Sydefen.Component.Definitions;" );
      sb.AppendLine( "using Sydefen.Components.Resources;" );
      sb.AppendLine( "using System.Windows.Media;" );
      sb.AppendLine( "using Sydefen.Definitions.Graphic;" );
      if ( IsVisibleComponent )
      {
        sb.AppendLine("namespace Sydefen.ComponentProvider.ViewModelVisible." + ComponentName);
      }
      else
      {
        sb.AppendLine("namespace Sydefen.ComponentProvider.ViewModelInvisible");
      }
      sb.AppendLine( "{" );
      if ( IsVisibleComponent )
      {
        sb.AppendLine( "  public class " + ComponentName + "ViewModel : SydefenVisibleComponentViewModel, IViewModelContainer" );
      }
      else
      {
        sb.AppendLine( "  public class " + ComponentName + "ViewModel : InvisibleComponentViewModel" );
      }
      sb.AppendLine( "  {" );
      // Only visible view models get a body. The invisible branch writes the opening and closing
      // braces and nothing between them.
      if ( IsVisibleComponent )
      {
        sb.AppendLine( TABINSPACES );
        sb.AppendLine( "    private static Dictionary<string, string> _LanguageDictionary = null;" );
        sb.AppendLine( TABINSPACES );
        sb.AppendLine( "    public " + ComponentName + "ViewModel()" );
        sb.AppendLine( "    {" );
        // The translation key is the upper-cased component name, for example "LAMP". The same call
        // runs again on each language change.
        sb.AppendLine( "      _LanguageDictionary = ResourceCache.Instance.GetTranslationDictionary(\"" + ComponentName.ToUpper() + "\");" );
        sb.AppendLine( "      TranslatorDictionary.OnLanguageChanged += " + ComponentName + "ViewModel_LanguageChanged;" );
        sb.AppendLine( "    }" );
        sb.AppendLine( "" );
        sb.AppendLine( "    private void " + ComponentName + "ViewModel_LanguageChanged(string CurrentCultureCode)" );
        sb.AppendLine( "    {" );
        sb.AppendLine( "      _LanguageDictionary = null;" );
        sb.AppendLine( "      _LanguageDictionary = ResourceCache.Instance.GetTranslationDictionary(\"" + ComponentName.ToUpper() + "\");" );
        sb.AppendLine( "    }" );
        sb.AppendLine( "" );
        sb.AppendLine( "    public override void Dispose()" );
        sb.AppendLine( "    {" );
        sb.AppendLine( "      base.Dispose();" );
        // Dispose removes the handler that the constructor added to
        // TranslatorDictionary.OnLanguageChanged. This keeps the pair balanced for each view
        // model.
        sb.AppendLine( "      TranslatorDictionary.OnLanguageChanged -= " + ComponentName + "ViewModel_LanguageChanged;" );
        sb.AppendLine( "    }" );
        sb.AppendLine( "" );
        sb.AppendLine( "    public override void InitCommands()" );
        sb.AppendLine( "    {" );
        sb.AppendLine( "      base.InitCommands();" );
        sb.AppendLine( "    }" );
        sb.AppendLine( "" );
        sb.AppendLine( "    public override void InitStaticProperties()" );
        sb.AppendLine( "    {" );
        sb.AppendLine( "      base.InitStaticProperties();" );
        sb.AppendLine( "" );
        sb.AppendLine( "      // Static properties" );
        sb.AppendLine( "      AddProperty( \"ViewModelContainer\", typeof( ViewModelContainer ), 0, new ViewModelContainer() );" );
        sb.AppendLine( "" );
        sb.AppendLine( "      BackgroundBrush = GraphicInfo.Create(Bruishes.Beige);" );
        sb.AppendLine( "" );
        sb.AppendLine( "    }" );
        sb.AppendLine( "" );
        sb.AppendLine( "    public override bool TriggerValue( string sInternalPropertyName, object Value, ref string ErrorMessage )" );
        sb.AppendLine( "    {" );
        sb.AppendLine( "      return base.TriggerValue( sInternalPropertyName, Value, ref ErrorMessage );" );
        sb.AppendLine( "    }" );
        sb.AppendLine( "    public ViewModelContainer Container" );
        sb.AppendLine( "    {" );
        sb.AppendLine( "      get" );
        sb.AppendLine( "      {" );
        sb.AppendLine( "        return (ViewModelContainer)GetValue( \"ViewModelContainer\" );" );
        sb.AppendLine( "      }" );
        sb.AppendLine( "      set" );
        sb.AppendLine( "      {" );
        sb.AppendLine( "        SetValue( \"ViewModelContainer\", value );" );
        sb.AppendLine( "      }" );
        sb.AppendLine( "    }" );
      }
      sb.AppendLine( "  }" );
      sb.AppendLine( "}" );

      SaveFileToDisk( sb, ComponentName + "ViewModel", ".cs" );

    }

    /// <summary>
    /// Writes a ComponentTypePropertyDescriptions subclass. Its InitPropertyDescriptions calls the
    /// base first and then adds the basic properties.
    /// </summary>
    private void GenerateNewComponentPropDescriptionsStringBuilder( string ComponentName, bool IsVisibleComponent )
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine( "using System;" );
      sb.AppendLine( "using System.Collections.Generic;" );
      sb.AppendLine( "using System.Linq;" );
      sb.AppendLine( "using System.Text;" );
      sb.AppendLine( "using Sydefen.Component.Definitions.TypeInfo;" );
      sb.AppendLine( "using Sydefen.Resources.PropertyGroup;" );
      sb.AppendLine( "using Sydefen.Component.Definitions;" );
      sb.AppendLine( "using Sydefen.Definitions.Property;");
      sb.AppendLine( "" );
      sb.AppendLine( "namespace Sydefen.ComponentProvider.Descriptions." + ComponentName );
      sb.AppendLine( "{" );
      // For "Lamp" this is LampComponentPropertyDescriptions. That is the type the registration
      // snippets create from the short name "LampComponent".
      sb.AppendLine( "  public class " + ComponentName + "ComponentPropertyDescriptions : ComponentTypePropertyDescriptions" );
      sb.AppendLine( "  {" );
      sb.AppendLine( TABINSPACES );
      sb.AppendLine( "    public override void InitPropertyDescriptions()" );
      sb.AppendLine( "    {" );
      sb.AppendLine( "      base.InitPropertyDescriptions();" );
      sb.AppendLine( "      SortProperties();" );
      sb.AppendLine( "    }" );
      sb.AppendLine( "    void SortProperties()" );
      sb.AppendLine( "    {" );
      sb.AppendLine( "      AddBasicProperties();" );
      sb.AppendLine( "    }" );
      sb.AppendLine( "  }" );
      sb.AppendLine( "}" );

      SaveFileToDisk( sb, ComponentName + "ComponentPropertyDescriptions", ".cs" );

    }

    /// <summary>
    /// Component skeleton. Visible components derive from SydefenVisibleComponent, others from
    /// SydefenComponent. Members are written at indent level 2, four spaces.
    /// </summary>
    private void GenerateNewComponentStringBuilder( string ComponentName, bool IsVisibleComponent )
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine( "using System;" );
      sb.AppendLine( "using System.Collections.Generic;" );
      sb.AppendLine( "using System.Linq;" );
      sb.AppendLine( "using System.Text;" );
      sb.AppendLine( "using Sydefen.Definitions;" );
      sb.AppendLine( "using Sydefen.Component.Definitions;" );
      sb.AppendLine( "" );
      sb.AppendLine( "namespace Sydefen.ComponentProvider.Components." + ComponentName );
      sb.AppendLine( "{" );
      if ( IsVisibleComponent )
      {
        sb.AppendLine( "  public class " + ComponentName + "Component : SydefenVisibleComponent" );
      }
      else
      {
        sb.AppendLine( "  public class " + ComponentName + "Component : SydefenComponent" );
      }
      sb.AppendLine( "  {" );
      // Each helper returns text that ends in a newline, and AppendLine adds another one. Together
      // with the bare AppendLine that follows, two blank lines separate each generated member.
      sb.AppendLine( GenerateInitStaticProperties( 2 ) );
      sb.AppendLine();
      sb.AppendLine( GenerateProperty( 2 ) );
      sb.AppendLine();
      sb.AppendLine( GenerateTriggerValue( 2 ) );
      sb.AppendLine();
      sb.AppendLine( GenerateTriggerPropertyName( 2 ) );
      sb.AppendLine();
      sb.AppendLine( GenerateAfterLoad( 2 ) );
      sb.AppendLine();
      sb.AppendLine( GenerateTurnOn( 2 ) );
      sb.AppendLine();
      sb.AppendLine( GenerateDispose( 2 ) );
      sb.AppendLine( "  }" );
      sb.AppendLine( "}" );

      SaveFileToDisk( sb, ComponentName + "Component", ".cs" );
    }

    /// <summary>
    /// Emits an InitStaticProperties override that calls the base and then adds one sample int
    /// property. Member lines sit at the given level and body lines one level deeper.
    /// </summary>
    private string GenerateInitStaticProperties( int nIndentLevel )
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine( GetTabs( nIndentLevel ) + "public override void InitStaticProperties()" );
      sb.AppendLine( GetTabs( nIndentLevel ) + "{" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "base.InitStaticProperties();" );
      sb.AppendLine();
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "// Static properties" );
      // "PropertyName" must match the GetValue and SetValue key from GenerateProperty and the case
      // label in GenerateTriggerValue. A rename has to touch all three.
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "AddProperty( \"PropertyName\", typeof( int ), 0, 4711 );" );
      sb.AppendLine();
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "// static shared properties" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "// TODO" );
      sb.AppendLine( GetTabs( nIndentLevel ) + "}" );

      return sb.ToString();
    }

    /// <summary>
    /// Emits an int property whose getter and setter go through GetValue and SetValue under the key
    /// "PropertyName". The getter casts the stored value to int.
    /// </summary>
    private string GenerateProperty( int nIndentLevel )
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine( GetTabs( nIndentLevel ) + "public int PropertyName" );
      sb.AppendLine( GetTabs( nIndentLevel ) + "{" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "get" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "{" );
      sb.AppendLine( GetTabs( nIndentLevel + 2 ) + "return (int)GetValue( \"PropertyName\" );" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "}" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "set" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "{" );
      sb.AppendLine( GetTabs( nIndentLevel + 2 ) + "SetValue( \"PropertyName\", value );" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "}" );
      sb.AppendLine( GetTabs( nIndentLevel ) + "}" );

      return sb.ToString();
    }

    /// <summary>
    /// Emits a TriggerValue override in which the base gets the first chance. Only when the base
    /// returns false does the switch route "PropertyName" to TriggerPropertyName. Any other name
    /// returns the base's false.
    /// </summary>
    private string GenerateTriggerValue( int nIndentLevel )
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine( GetTabs( nIndentLevel ) + "public override bool TriggerValue( string sInternalPropertyName, object Value, ref string ErrorMessage )" );
      sb.AppendLine( GetTabs( nIndentLevel ) + "{" );
      // bRet holds the base result, so a property the base accepts never reaches the switch.
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "bool bRet = base.TriggerValue( sInternalPropertyName, Value, ref ErrorMessage );" );
      sb.AppendLine();
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "if ( !bRet )" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "{" );
      sb.AppendLine( GetTabs( nIndentLevel + 2 ) + "switch ( sInternalPropertyName )" );
      sb.AppendLine( GetTabs( nIndentLevel + 2 ) + "{" );
      sb.AppendLine( GetTabs( nIndentLevel + 3 ) + "case \"PropertyName\":" );
      sb.AppendLine( GetTabs( nIndentLevel + 3 ) + "{" );
      sb.AppendLine( GetTabs( nIndentLevel + 4 ) + "bRet = TriggerPropertyName( Value, ref ErrorMessage );" );
      sb.AppendLine( GetTabs( nIndentLevel + 4 ) + "break;" );
      sb.AppendLine( GetTabs( nIndentLevel + 3 ) + "}" );
      sb.AppendLine( GetTabs( nIndentLevel + 2 ) + "}" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "}" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "return bRet;" );
      sb.AppendLine( GetTabs( nIndentLevel ) + "}" );

      return sb.ToString();
    }

    /// <summary>
    /// Emits the per-property setter that TriggerValue calls. It returns true when the value
    /// converts to int and is stored.
    /// </summary>
    private string GenerateTriggerPropertyName( int nIndentLevel )
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine( GetTabs( nIndentLevel ) + "public bool TriggerPropertyName( object Value, ref string ErrorMessage )" );
      sb.AppendLine( GetTabs( nIndentLevel ) + "{" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "bool bRet = false;" );
      sb.AppendLine();
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "try" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "{" );
      // Convert.ToInt32 throws on input it cannot convert. The generated catch logs the exception,
      // copies its message into ErrorMessage and leaves bRet false.
      sb.AppendLine( GetTabs( nIndentLevel + 2 ) + "PropertyName = Convert.ToInt32( Value );" );
      sb.AppendLine( GetTabs( nIndentLevel + 2 ) + "bRet = true;" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "}" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "catch ( Exception fe )" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "{" );
      sb.AppendLine( GetTabs( nIndentLevel + 2 ) + "SimpleTrace.Error( fe.ToString() );" );
      sb.AppendLine( GetTabs( nIndentLevel + 2 ) + "ErrorMessage = fe.Message;" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "}" );
      sb.AppendLine();
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "return bRet;" );
      sb.AppendLine( GetTabs( nIndentLevel ) + "}" );

      return sb.ToString();
    }

    /// <summary>
    /// Emits an AfterLoad override that calls the base, followed by one blank line inside the body.
    /// </summary>
    private string GenerateAfterLoad( int nIndentLevel )
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine( GetTabs( nIndentLevel ) + "public override void AfterLoad()" );
      sb.AppendLine( GetTabs( nIndentLevel ) + "{" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "base.AfterLoad();" );
      sb.AppendLine();
      sb.AppendLine( GetTabs( nIndentLevel ) + "}" );

      return sb.ToString();
    }

    /// <summary>
    /// Emits a TurnOn override in the same shape: a base call followed by a blank line.
    /// </summary>
    private string GenerateTurnOn( int nIndentLevel )
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine( GetTabs( nIndentLevel ) + "public override void TurnOn()" );
      sb.AppendLine( GetTabs( nIndentLevel ) + "{" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "base.TurnOn();" );
      sb.AppendLine();
      sb.AppendLine( GetTabs( nIndentLevel ) + "}" );

      return sb.ToString();
    }

    /// <summary>
    /// Emits a Dispose override in the same shape. It is the last member in the component class.
    /// </summary>
    private string GenerateDispose( int nIndentLevel )
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendLine( GetTabs( nIndentLevel ) + "public override void Dispose()" );
      sb.AppendLine( GetTabs( nIndentLevel ) + "{" );
      sb.AppendLine( GetTabs( nIndentLevel + 1 ) + "base.Dispose();" );
      sb.AppendLine();
      sb.AppendLine( GetTabs( nIndentLevel ) + "}" );

      return sb.ToString();
    }

    /// <summary>
    /// Returns nIndentCount copies of TABINSPACES. For example, 2 gives four spaces and 4 gives
    /// eight. Zero or a negative count gives an empty string, because the loop does not run.
    /// </summary>
    private string GetTabs( int nIndentCount )
    {
      StringBuilder sb = new StringBuilder();
      for ( int i = 0; i < nIndentCount; i++ )
      {
        sb.Append( TABINSPACES );
      }

      return sb.ToString();
    }
  }
}
