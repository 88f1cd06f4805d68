/*
 * Login dialog that binds to itself: DataContext is set before InitializeComponent so the XAML
 * bindings resolve against UserName. Setting UserName raises PropertyChanged, and the OK and
 * Cancel handlers set DialogResult, which closes a window shown with ShowDialog. GetPassword
 * converts the pbPassword content through UMUtils.ToDataExPackage.
 */
using System.ComponentModel;
using System.Windows;

namespace Sydefen.UI.InputDialogs
{
  /// <summary>
  /// Interaktionslogik für LoginWindow.xaml
  /// </summary>
  public partial class LoginWindow : Window, INotifyPropertyChanged
  {
    #region Members

    private string _UserName = string.Empty;

    #endregion

    public event PropertyChangedEventHandler PropertyChanged;

    #region constructor

    public LoginWindow()
    {
      DataContext = this;

      InitializeComponent();
    }

    #endregion

    #region public properties

    public string UserName
    {
      get { return _UserName; }
      set
      {
        _UserName = value;
        // Raising the event lets bound controls refresh when code assigns UserName.
        OnPropertyChanged("UserName");
      }
    }

    #endregion

    #region public methodes

    /// <summary>
    /// An empty pbPassword yields an empty string and is never passed to the conversion.
    /// </summary>
    public string GetPassword()
    {
      if (!string.IsNullOrEmpty(pbPassword.Password))
      {
        return Sydefen.Utils.UserManagement.UMUtils.ToDataExPackage(pbPassword.Password);
      }

      return string.Empty;
    }

    #endregion

    #region private methodes

    protected void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = true;
    }

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
    }

    private void Translate()
    {

    }

    #endregion
  }
}
