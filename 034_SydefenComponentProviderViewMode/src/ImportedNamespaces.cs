// Namespaces that the view models only import: nothing of them is used. A namespace without types is
// not visible outside its own assembly, so they are declared here, where they are imported.

namespace Sydefen.Component.Common { }
namespace Sydefen.Component.Communication.Facade { }
namespace Sydefen.Component.Definitions.HandAutomaticSwitch { }
namespace Sydefen.Component.Platform { }
namespace Sydefen.ComponentModel.Component.Editor { }
namespace Sydefen.ComponentModel.DataSource { }
namespace Sydefen.ComponentModel.DataSource.Parameter { }
namespace Sydefen.ComponentModel.Default { }
namespace Sydefen.ComponentModel.Expression { }
namespace Sydefen.ComponentModel.Multiconverter { }
namespace Sydefen.ComponentModel.Mvvm { }
namespace Sydefen.ComponentProvider.HeatingClimateSwitch { }
namespace Sydefen.ComponentProvider.LightSceneActivation { }
namespace Sydefen.ComponentProvider.ViewModelVisible.GraphicTrends { }
namespace Sydefen.DataModel.Interface { }
namespace Sydefen.DataPackets.Data { }
namespace Sydefen.DataPackets.Default { }
namespace Sydefen.DataPackets.Graphic.Display { }
namespace Sydefen.DataPackets.GraphicTrends { }
namespace Sydefen.Definitions.Shared.Function { }
namespace Sydefen.Editor.Definitions.Graphic.Display.Editable.ValueRange { }
namespace Sydefen.Editor.ProxyControls.Communication { }
namespace Sydefen.Editor.WpfControls { }
namespace Sydefen.Editor.WpfControls.ConsumptionValueChannelEditor { }
namespace Sydefen.Editors.ColorEditor { }
namespace Sydefen.Editors.Components { }
namespace Sydefen.Editors.MultiColorsEditor { }
namespace Sydefen.Editors.ShapeEditor { }
namespace Sydefen.Editors.WpfControl.ShapeControl { }
namespace Sydefen.Editors.WpfControl.VisibleControl { }
namespace Sydefen.Facade.Command { }
namespace Sydefen.Facade.Driver { }
namespace Sydefen.Facades { }
namespace Sydefen.GraphicModel { }
namespace Sydefen.GraphicModel.WpfControls.Labels { }
namespace Sydefen.GroupExecution { }
namespace Sydefen.GroupExecution.Interfaces { }
namespace Sydefen.Resources.FaultManagerDisplayResources { }
namespace Sydefen.ShortcutHandler { }
namespace Sydefen.Translator { }
namespace Sydefen.Utils.Dispatcher.DispatcherUtils { }
namespace Sydefen.Utils.Extensions { }
namespace Sydefen.Utils.File { }
namespace Sydefen.Utils.HardwareMonitor { }
namespace Sydefen.Utils.IdObjWrapper { }
namespace Sydefen.Utils.Languages { }
namespace Sydefen.Utils.StringHandlerringHelper { }
namespace Sydefen.Utils.Text { }
namespace Sydefen.Utils.XmlUtils { }
namespace Sydefen.ComponentProvider.ViewModelVisible.Properties { }

// Imported by the visible components' controls (013), from another assembly: a type makes it visible there.
namespace Sydefen.ComponentProvider.ViewModelVisible.Controler { internal static class NamespaceMarker { } }
