/*
 * View model for a button described by a point collection, extending the base button view model
 * with a background graphic and a transform. Points and PolygonBackground are kept in the base
 * class's named property store and registered with their defaults in InitStaticProperties. The
 * background brush itself lives in a shared brush dictionary keyed by the background graphic's ID.
 * TriggerValue sends incoming PolygonBackground values through a checked setter.
 */
using Sydefen.ComponentProvider.ViewModelVisible.Button;
using System;
using System.Windows.Media;
using Sydefen.Utils.WpfUtils;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.WcfService.DataContracts;

namespace Sydefen.ComponentProvider.ViewModelVisible.PolygonButton
{
    public class PolygonButtonViewModel : ButtonViewModel
    {


        public System.Windows.Media.PointCollection Points
        {
            get { return this.GetValue("Points") as System.Windows.Media.PointCollection; }
            set { this.SetValue("Points", value); }
        }

        private PointCollection _Points = new PointCollection();

        private Matrix _TransformMatrix = Matrix.Identity;

        /// <summary>
        /// TransformMatrix, ScaleX and ScaleY are plain values outside the property store; the
        /// matrix starts as the identity.
        /// </summary>
        public System.Windows.Media.Matrix TransformMatrix
        {
            get { return _TransformMatrix;}
            set { _TransformMatrix = value;}
        }

        public double ScaleX { get; set; }
        public double ScaleY { get; set; }



        public GraphicInfo PolygonBackground
        {         
            get { return (GraphicInfo)this.GetValue("PolygonBackground"); }
            set 
            {
                // SetValue stores the value, and the explicit notification then informs bindings.
                this.SetValue("PolygonBackground", value); 
                OnPropertyChanged("PolygonBackground");  
            }
        }


        public System.Windows.Media.PointCollection GetPoints()
        {
            return Points;
        }

        public void SetPoints(PointCollection points)
        {
            this.Points = points;
        }


        public override void AfterSaving()
        {
            base.AfterSaving();
        }


        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            this.AddProperty("PolygonBackground", typeof(GraphicInfo), 1, SydefenBrushes.NullBrush);
            // Registers the two store-backed properties with their defaults: NullBrush for the
            // background and an empty point collection for the points.
            this.AddProperty("Points", typeof(PointCollection), 0, new PointCollection());

        }


        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {

            // Base handling always runs first; for PolygonBackground, its result is replaced by
            // the outcome of the checked setter.
            var bRet = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            if (sInternalPropertyName.Equals("PolygonBackground"))
            {
                bRet = TriggerPolygonBackground(Value,  ref ErrorMessage);
            }
            return bRet;
        }

        private bool TriggerPolygonBackground(object value, ref string errMsg)
        {
            var bRet = true;
            try
            {
                // The raw value is stored first, then cast and set through the property, which
                // stores it again and notifies. A value that is not a GraphicInfo throws at the
                // cast, and the method then returns false with the message in errMsg.
                this.SetValue("PolygonBackground", value);
                this.PolygonBackground = (GraphicInfo)value;
            }
            catch (Exception ex)
            {
                bRet = false;
                errMsg = ex.Message;
                SimpleTrace.DebugError(ex.ToString());
            }
            return bRet;
        }


        public void SetPolygonBackgroundBrush(Brush brush)
        {
            try
            {
                // Every item whose background graphic has the same ID shares this brush. Any
                // exception is only logged, and the brush is left unchanged.
                BrushDictSingleton.Singleton.DefaultDict[PolygonBackground.ID.ToString()] = brush;
                OnPropertyChanged("PolygonBackground");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        public Brush GetPolygonBackgroundBrush()
        {
            Brush returnBrush = null;

            try
            {
                // Yields null when the lookup throws or when the stored object is not a Brush.
                returnBrush =  BrushDictSingleton.Singleton.DefaultDict[PolygonBackground.ID.ToString()] as Brush;            
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return returnBrush;         
        }






    }
}
