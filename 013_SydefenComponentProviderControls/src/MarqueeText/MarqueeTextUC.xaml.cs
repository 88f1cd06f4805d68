/*
 * Scrolls one text block (tbmarquee) across a canvas (canMain) in one of four directions, using a
 * repeating DoubleAnimation on one Canvas attached property. Text and font properties are copied
 * straight onto the text block. Speed and direction changes rebuild the animation through
 * SetFloatingDirection, which clears all four Canvas position animations and starts the one for
 * the chosen direction, sized from the current ActualWidth and ActualHeight of both elements.
 * Because those sizes change, the canvas SizeChanged handler rebuilds whenever the control is
 * loaded. The text block's SizeChanged handler rebuilds only once after a font family or size
 * change, gated by _BlockUpdate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.MarqueeText;
using Sydefen.Utils.Settings;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MarqueeText
{
	public partial class MarqueeTextUC : UserControl
	{

		/// <summary>
		/// True means a text block resize should not rebuild the animation. The font family and
		/// font size callbacks clear it, and tbmarquee_SizeChanged sets it back after one rebuild,
		/// so text changes that resize the block leave the running animation alone.
		/// </summary>
		private bool _BlockUpdate=true;

		#region Interface
		public MarqueeTextUC()
		{
			this.InitializeComponent();
		}

		#region MarqueeText
		public static readonly DependencyProperty SelectedMarqueeTextProperty = DependencyProperty.Register("MarqueeText", typeof(string), typeof(MarqueeTextUC), new UIPropertyMetadata(string.Empty, OnSelectedMarqueeTextPropertyChanged));
		public string MarqueeText
		{
			get { return (string)GetValue(SelectedMarqueeTextProperty); }
			set
			{
				SetValue(SelectedMarqueeTextProperty, value);
			}
		}
		private static void OnSelectedMarqueeTextPropertyChanged(DependencyObject relatedObject, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				MarqueeTextUC CS = relatedObject as MarqueeTextUC;
				string Value = (string)e.NewValue;
				// Only the text is copied here; the animation keeps its current From and To until
				// one of the SizeChanged handlers rebuilds it.
				CS.tbmarquee.Text = Value;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		#endregion

		#region MarqueeTextSpeed
		public static readonly DependencyProperty SelectedMarqueeTextSpeedProperty = DependencyProperty.Register("MarqueeTextSpeed", typeof(double), typeof(MarqueeTextUC), new UIPropertyMetadata(0.0, OnSelectedMarqueeTextSpeedPropertyChanged));
		public double MarqueeTextSpeed
		{
			get { return (double)GetValue(SelectedMarqueeTextSpeedProperty); }
			set
			{
				SetValue(SelectedMarqueeTextSpeedProperty, value);
			}
		}
		private static void OnSelectedMarqueeTextSpeedPropertyChanged(DependencyObject relatedObject, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				MarqueeTextUC CS = relatedObject as MarqueeTextUC;
				// Rebuilds with the current direction so the new duration takes effect. This calls
				// SetFloatingDirection directly, without the IsLoaded check that
				// UpdateFloatingDirection makes.
				CS.SetFloatingDirection(CS.MarqueeTextDirection);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		#endregion

		#region MarqueeTextDirection
		public static readonly DependencyProperty SelectedMarqueeTextDirectionProperty = DependencyProperty.Register("MarqueeTextDirection", typeof(Directions), typeof(MarqueeTextUC), new UIPropertyMetadata(Directions.LeftToRight, OnSelectedMarqueeTextDirectionPropertyChanged));
		public Directions MarqueeTextDirection
		{
			get { return (Directions)GetValue(SelectedMarqueeTextDirectionProperty); }
			set
			{
				SetValue(SelectedMarqueeTextDirectionProperty, value);
			}
		}
		private static void OnSelectedMarqueeTextDirectionPropertyChanged(DependencyObject relatedObject, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				MarqueeTextUC CS = relatedObject as MarqueeTextUC;
				Directions FloatingDirection = (Directions)e.NewValue;
				// A value outside the four handled directions falls to the default branch in
				// SetFloatingDirection and scrolls left to right.
				CS.SetFloatingDirection(FloatingDirection);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		#endregion

		#region MarqueeFontFamily
		public static readonly DependencyProperty MarqueeFontFamilyProperty = DependencyProperty.Register("MarqueeFontFamily", typeof(FontFamily), typeof(MarqueeTextUC), new UIPropertyMetadata(new FontFamily("Arial"), OnMarqueeFontFamilyPropertyChanged));
		public FontFamily MarqueeFontFamily
		{
			get { return (FontFamily)GetValue(MarqueeFontFamilyProperty); }
			set
			{
				SetValue(MarqueeFontFamilyProperty, value);
			}
		}
		private static void OnMarqueeFontFamilyPropertyChanged(DependencyObject relatedObject, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				MarqueeTextUC CS = relatedObject as MarqueeTextUC;
				CS.tbmarquee.FontFamily = (FontFamily)e.NewValue;
				// Clearing the flag lets the next tbmarquee size change, caused by the new font
				// family, rebuild the animation for the new text size.
				CS._BlockUpdate = false;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		#endregion

		#region MarqueeFontSize
		public static readonly DependencyProperty MarqueeFontSizeProperty = DependencyProperty.Register("MarqueeFontSize", typeof(double), typeof(MarqueeTextUC), new UIPropertyMetadata(12.0, OnMarqueeFontSizePropertyChanged));
		public double MarqueeFontSize
		{
			get { return (double)GetValue(MarqueeFontSizeProperty); }
			set
			{
				SetValue(MarqueeFontSizeProperty, value);
			}
		}
		private static void OnMarqueeFontSizePropertyChanged(DependencyObject relatedObject, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				MarqueeTextUC CS = relatedObject as MarqueeTextUC;
				CS.tbmarquee.FontSize = (double)e.NewValue;
				// Same as for the font family: the next SizeChanged on the text block after this
				// rebuilds the animation once, with the new dimensions.
				CS._BlockUpdate = false;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		#endregion

		#region MarqueeFontWeight
		public static readonly DependencyProperty MarqueeFontWeightProperty = DependencyProperty.Register("MarqueeFontWeight", typeof(FontWeight), typeof(MarqueeTextUC), new UIPropertyMetadata(OnMarqueeFontWeightPropertyChanged));
		public FontWeight MarqueeFontWeight
		{
			get { return (FontWeight)GetValue(MarqueeFontWeightProperty); }
			set { SetValue(MarqueeFontWeightProperty, value); }
		}
		private static void OnMarqueeFontWeightPropertyChanged(DependencyObject relatedObject, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				MarqueeTextUC CS = relatedObject as MarqueeTextUC;
				// Unlike family and size, weight does not clear _BlockUpdate, so a resize caused
				// by it does not rebuild the animation.
				CS.tbmarquee.FontWeight = (FontWeight)e.NewValue;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		#endregion

		#region MarqueeFontStyle
		public static readonly DependencyProperty MarqueeFontStyletProperty = DependencyProperty.Register("MarqueeFontStyle", typeof(FontStyle), typeof(MarqueeTextUC), new UIPropertyMetadata(OnMarqueeMarqueeFontStylePropertyChanged));
		public FontStyle MarqueeFontStyle
		{
			get { return (FontStyle)GetValue(MarqueeFontStyletProperty); }
			set { SetValue(MarqueeFontStyletProperty, value); }
		}
		private static void OnMarqueeMarqueeFontStylePropertyChanged(DependencyObject relatedObject, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				MarqueeTextUC CS = relatedObject as MarqueeTextUC;
				CS.tbmarquee.FontStyle = (FontStyle)e.NewValue;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		#endregion

		#region MarqueeTextDecorations
		public static readonly DependencyProperty MarqueeTextDecorationsProperty = DependencyProperty.Register("MarqueeTextDecorations", typeof(TextDecorationCollection), typeof(MarqueeTextUC), new UIPropertyMetadata(OnMarqueeMarqueeTextDecorationsPropertyChanged));
		public TextDecorationCollection MarqueeTextDecorations
		{
			get { return (TextDecorationCollection)GetValue(MarqueeTextDecorationsProperty); }
			set { SetValue(MarqueeTextDecorationsProperty, value); }
		}
		private static void OnMarqueeMarqueeTextDecorationsPropertyChanged(DependencyObject relatedObject, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				MarqueeTextUC CS = relatedObject as MarqueeTextUC;
				CS.tbmarquee.TextDecorations = (TextDecorationCollection)e.NewValue;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		#endregion

		#region MarqueeBackground
		public static readonly DependencyProperty MarqueeBackgroundProperty = DependencyProperty.Register("MarqueeBackground", typeof(Brush), typeof(MarqueeTextUC), new UIPropertyMetadata(Brushes.Transparent, OMarqueeBackgroundPropertyChanged));
		public Brush MarqueeBackground
		{
			get { return (Brush)GetValue(MarqueeBackgroundProperty); }
			set { SetValue(MarqueeBackgroundProperty, value); }
		}
		private static void OMarqueeBackgroundPropertyChanged(DependencyObject relatedObject, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				MarqueeTextUC CS = relatedObject as MarqueeTextUC;
				Brush MyBrush = (Brush)e.NewValue;
				// A non-null brush, even a transparent one, makes the control hit-testable; null
				// falls back to a transparent background and lets mouse input pass through. The
				// registered Transparent default does not invoke this callback, so
				// IsHitTestVisible keeps its own default until a value is set.
				if (MyBrush != null)
				{
					CS.Background = MyBrush;
					CS.IsHitTestVisible = true;
				}
				else
				{
					CS.Background = Brushes.Transparent;
					CS.IsHitTestVisible = false;
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		#endregion

		#region MarqueeForeground
		public static readonly DependencyProperty MarqueeForegroundProperty = DependencyProperty.Register("MarqueeForeground", typeof(Brush), typeof(MarqueeTextUC), new UIPropertyMetadata(OnMarqueeMarqueeMarqueeForegroundPropertyChanged));
		public Brush MarqueeForeground
		{
			get { return (Brush)GetValue(MarqueeForegroundProperty); }
			set { SetValue(MarqueeForegroundProperty, value); }
		}
		private static void OnMarqueeMarqueeMarqueeForegroundPropertyChanged(DependencyObject relatedObject, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				MarqueeTextUC CS = relatedObject as MarqueeTextUC;
				CS.tbmarquee.Foreground = (Brush)e.NewValue;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		#endregion

		#region MarqueeFontAlignment
		public static readonly DependencyProperty MarqueeFontAlignmentProperty = DependencyProperty.Register("MarqueeFontAlignment", typeof(TextAlignment), typeof(MarqueeTextUC), new UIPropertyMetadata(OnMarqueeMarqueeFontAlignmentPropertyChanged));
		public TextAlignment MarqueeFontAlignment
		{
			get { return (TextAlignment)GetValue(MarqueeFontAlignmentProperty); }
			set { SetValue(MarqueeFontAlignmentProperty, value); }
		}
		private static void OnMarqueeMarqueeFontAlignmentPropertyChanged(DependencyObject relatedObject, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				MarqueeTextUC CS = relatedObject as MarqueeTextUC;
				CS.tbmarquee.TextAlignment = (TextAlignment)e.NewValue;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		#endregion

		#region SetFloatingDirection
		/// <summary>
		/// Each direction animates a different Canvas property, so all four are cleared first; a
		/// leftover animation would keep moving the block alongside the new one. BeginAnimation
		/// with null removes the animation and the property returns to its base value.
		/// </summary>
		private void SetFloatingDirection(Directions FloatingDirection)
		{
			try
			{
				// Stop existing animation
				this.tbmarquee.BeginAnimation(Canvas.LeftProperty, null);
				this.tbmarquee.BeginAnimation(Canvas.RightProperty, null);
				this.tbmarquee.BeginAnimation(Canvas.TopProperty, null);
				this.tbmarquee.BeginAnimation(Canvas.BottomProperty, null);

				switch (FloatingDirection)
				{
					case Directions.LeftToRight:
						LeftToRightMarquee();
						break;
					case Directions.RightToLeft:
						RightToLeftMarquee();
						break;
					case Directions.TopToBottom:
						TopToBottom();
						break;
					case Directions.BottomToTop:
						BottomToTop();
						break;
					// Any other Directions value scrolls left to right, the same as the registered
					// default.
					default:
						LeftToRightMarquee();
						break;
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}

		}

		public void LeftToRightMarquee()
		{
			try
			{
				DoubleAnimation da = new DoubleAnimation();

				// Centres the text vertically: with a canvas 40 high and text 20 high, the top
				// margin is (40 - 20) / 2 = 10. Text taller than the canvas gives a negative
				// margin.
				double ActualHeight = this.canMain.ActualHeight - this.tbmarquee.ActualHeight;
				this.tbmarquee.Margin = new Thickness(0, ActualHeight / 2, 0, 0);

				// Starts fully off the left edge and ends just past the right edge: for a block
				// 100 wide on a canvas 400 wide, Left runs from -100 to 400, covering 500 units
				// per pass.
				da.From = -this.tbmarquee.ActualWidth;
				da.To = this.canMain.ActualWidth;
				da.RepeatBehavior = RepeatBehavior.Forever;
				// MarqueeTextSpeed is the number of seconds per pass, so larger values scroll
				// slower; with the 500 units above and a speed of 10, the text moves 50 units per
				// second.
				da.Duration = new Duration(TimeSpan.FromSeconds(this.MarqueeTextSpeed));
				this.tbmarquee.BeginAnimation(Canvas.LeftProperty, da);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Same geometry as LeftToRightMarquee, but Canvas.Right is animated from minus the text
		/// width to the canvas width. A rising Right value moves the block leftward, so the text
		/// enters from the right and leaves on the left.
		/// </summary>
		public void RightToLeftMarquee()
		{
			try
			{
				DoubleAnimation da = new DoubleAnimation();
				double ActualHeight = this.canMain.ActualHeight - this.tbmarquee.ActualHeight;
				this.tbmarquee.Margin = new Thickness(0, ActualHeight / 2, 0, 0);

				da.From = -this.tbmarquee.ActualWidth;
				da.To = this.canMain.ActualWidth;
				da.RepeatBehavior = RepeatBehavior.Forever;
				da.Duration = new Duration(TimeSpan.FromSeconds(this.MarqueeTextSpeed));
				this.tbmarquee.BeginAnimation(Canvas.RightProperty, da);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Vertical counterpart: the text is centred horizontally by a left margin of half the
		/// spare width, and Canvas.Top runs from minus the text height to the canvas height, moving
		/// the text downward.
		/// </summary>
		public void TopToBottom()
		{
			try
			{
				DoubleAnimation da = new DoubleAnimation();

				double ActualWidth = this.canMain.ActualWidth - this.tbmarquee.ActualWidth;
				this.tbmarquee.Margin = new Thickness(ActualWidth / 2, 0, 0, 0);

				da.From = -this.tbmarquee.ActualHeight;
				da.To = this.canMain.ActualHeight;
				da.RepeatBehavior = RepeatBehavior.Forever;
				da.Duration = new Duration(TimeSpan.FromSeconds(this.MarqueeTextSpeed));
				this.tbmarquee.BeginAnimation(Canvas.TopProperty, da);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Animates Canvas.Bottom over the same range as TopToBottom. This starts the text just
		/// below the bottom edge and moves it up until it is past the top.
		/// </summary>
		public void BottomToTop()
		{
			try
			{
				DoubleAnimation da = new DoubleAnimation();
				double ActualWidth = this.canMain.ActualWidth - this.tbmarquee.ActualWidth;
				this.tbmarquee.Margin = new Thickness(ActualWidth / 2, 0, 0, 0);

				da.From = -this.tbmarquee.ActualHeight;
				da.To = this.canMain.ActualHeight;
				da.RepeatBehavior = RepeatBehavior.Forever;
				da.Duration = new Duration(TimeSpan.FromSeconds(this.MarqueeTextSpeed));
				this.tbmarquee.BeginAnimation(Canvas.BottomProperty, da);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		#endregion SetFloatingDirection

		/// <summary>
		/// Any canvas resize changes the From and To distances, so the animation is rebuilt
		/// whenever the control is loaded.
		/// </summary>
		private void canMain_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			try
			{
				UpdateFloatingDirection();
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		private void tbmarquee_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			try
			{
				// Rebuilds only once per font family or size change; other resizes of the text
				// block leave the animation as it is.
				if (!_BlockUpdate)
				{
					UpdateFloatingDirection();
					_BlockUpdate = true;
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		public void UpdateFloatingDirection()
		{
			try
			{
				// Before Loaded, ActualWidth and ActualHeight are not yet measured, so a rebuild
				// then would animate over zero distances.
				if (this.IsLoaded)
				{
					SetFloatingDirection(this.MarqueeTextDirection);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		#endregion Interface
    }
}
