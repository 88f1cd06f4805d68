/*
 * A vertical drum-style picker that shows seven text slots around an entry of Items and lets the
 * user drag or flick through them. _Position is the scroll offset in pixels: 0 centres item 0 and
 * -k times the item height centres item k. Dragging changes _Position directly. A fast release
 * starts a glide driven by a 20 ms timer, and the same timer then eases _Position onto a whole
 * item and sets SelectedItem. EternalList wraps Items, so indexes outside its range either wrap
 * around or read as empty. Item height is a quarter of the border height.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.AlarmClockEditor.Controls
{
    /// <summary>
    /// Interaction logic for PickerControl.xaml
    /// </summary>
    public partial class PickerControl : UserControl
    {
        /// <summary>
        /// The entry the seven slots are centred on; Item4 shows it. In circular mode it can lie
        /// outside 0..Count-1.
        /// </summary>
        private int _SelectedIndex;

        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            "Items", typeof (System.Collections.IList), typeof (PickerControl),
            new UIPropertyMetadata(null, OnItemsPropertyChanged));

        public System.Collections.IList Items
        {
            get { return (System.Collections.IList)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// Only rebuilds the wrapped list; SelectedItem is not touched here.
        /// </summary>
        private static void OnItemsPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj as PickerControl != null)
            {
                (obj as PickerControl).OnItemsChanged();
            }
        }

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem", typeof (object), typeof (PickerControl),
            new UIPropertyMetadata(null, OnSelectedItemPropertyChanged));

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        private static void OnSelectedItemPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj as PickerControl != null)
            {
                (obj as PickerControl).OnSelectedItemChanged(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Read only when Items changes, so setting it later has no effect until Items is assigned
        /// again.
        /// </summary>
        public static readonly DependencyProperty IsCircularProperty = DependencyProperty.Register(
            "IsCircular", typeof (bool), typeof (PickerControl),
            new UIPropertyMetadata(true));

        public bool IsCircular
        {
            get { return (bool)GetValue(IsCircularProperty); }
            set { SetValue(IsCircularProperty, value); }
        }

        /// <summary>
        /// Scroll offset in pixels. For example, -200 with 40 px items centres item 5.
        /// </summary>
        private double _Position = 0;

        private Point _StartPoint;
        private Point _FinishPoint;

        private Vector _FirstVector;
        private Vector _LastVector;

        /// <summary>
        /// The item the drum snaps to when it comes to rest. UpdateCarousel derives it by rounding
        /// _Position.
        /// </summary>
        private int _InternalIndex = 0;

        private double _Length;

        private DateTime _TimeStart;
        private DateTime _TimeFinish;
        private double _Time;
        private double _Velocity;
        private double _Angle;
        /// <summary>
        /// Each glide tick multiplies the velocity by this value, for example 2.0, then 1.8, then
        /// 1.62; gliding ends once the velocity is 0.1 or less.
        /// </summary>
        private double _Friction = 0.9;

        private readonly DispatcherTimer _PositionTimer = new DispatcherTimer();

        /// <summary>
        /// Zero until UpdateAlignment runs; UpdatePosition and UpdateCarousel skip their index
        /// maths while it is zero.
        /// </summary>
        private double _ItemHeight;
        /// <summary>
        /// Null until Items is first assigned.
        /// </summary>
        private EternalList _EternalList = null;

        public PickerControl()
        {
            InitializeComponent();

            // A tick every 20 ms, about fifty a second, for both gliding and easing.
            _PositionTimer.Interval = new TimeSpan(0,0,0,0,20);
            _PositionTimer.Tick += HandlePositionTimerTick;
        }

        private void OnItemsChanged()
        {
            _EternalList = new EternalList(Items);
            _EternalList.CanOverflow = IsCircular;
            // Redraws the slots around index 0. _Position is not reset here.
            this.UpdateCarousel(0);
        }

        private void OnSelectedItemChanged(object oldValue, object newValue)
        {
            if (Items == null)
            {
                return;
            }
            // IndexOf compares with Equals. A value that is not in Items leaves the drum where it
            // is.
            int index = Items.IndexOf(newValue);
            if (index != -1)
            {
                UpdateCarousel(index);
                _InternalIndex = index;
                // For example, index 5 with 40 px items gives -200. This also lands exactly on the
                // item when the snap in UpdateSelectedItem changes SelectedItem.
                _Position = (-1) * _InternalIndex*_ItemHeight;
                UpdateItemsForeground(_InternalIndex);
            }
        }

        private void HandlePositionTimerTick(object sender, EventArgs args)
        {
            // Nothing moves while a drag holds the mouse capture.
            if (!RootBorder.IsMouseCaptured)
            {
                if (_Velocity > 0.1)
                {
                    double offset = 0;
                    // The sign of the release angle chooses the direction. Each tick moves
                    // velocity times item height pixels, for example 0.5 × 40 = 20 px.
                    if (_Angle < 0)
                    {
                        offset = _Velocity * _ItemHeight;

                    }
                    else
                    {
                        offset = (-1) * _Velocity * _ItemHeight;
                    }
                    // A step that would leave the range ends the glide at once. Without wrapping
                    // this stops it at either end.
                    if (!_EternalList.IsOverflow((int)((-1) * (_Position + offset) / _ItemHeight)))
                    {
                        _Position += offset;
                        this.UpdatePosition();
                        _Velocity *= _Friction;
                    }
                    else
                    {
                        _Velocity = 0;
                    }
                    // Recomputed on every glide tick, because UpdatePosition keeps moving
                    // _InternalIndex. For example, at -130 with a target of -120 the step is -1.
                    _AdjustmentStep = (_Position - ((-1)*_InternalIndex*_ItemHeight)) / 10;
                    _IsAdjustmentNeeded = true;
                }
                else
                {
                    if (_IsAdjustmentNeeded)
                    {
                        // The step is fixed, so easing arrives in about ten ticks. The 0.1 test
                        // then pins _Position to the exact spot.
                        _Position -= _AdjustmentStep;
                        if (Math.Abs(_Position - ((-1)*_InternalIndex*_ItemHeight)) < 0.1)
                        {
                            _Position = (-1)*_InternalIndex*_ItemHeight;
                            _IsAdjustmentNeeded = false;
                            this.UpdateSelectedItem();
                        }
                        // Easing only shifts the canvas; the slot texts and _InternalIndex stay as
                        // they are.
                        this.UpdateItemsLeftOffset();
                        this.UpdateTranslateTransform();
                    }
                }
            }
        }

        /// <summary>
        /// The cast truncates toward zero. For example, -130 with 40 px items gives index 3, and a
        /// small positive offset still gives 0.
        /// </summary>
        private void UpdatePosition()
        {
            if (_ItemHeight != 0)
            {
                // Slot texts are set before measuring, so the centring below uses the new text
                // widths.
                this.UpdateCarousel((int)((-1) * (_Position)/ _ItemHeight));
            }
            this.UpdateItemsLeftOffset();
            this.UpdateTranslateTransform();
            this.UpdateScales();
        }

        private void UpdateTranslateTransform()
        {
            // The slot texts already move by whole items, so only the remainder shifts the canvas.
            // For example, -130 % 40 is -10, because C# keeps the sign of the dividend.
            TranslateTransform.Y = _Position % _ItemHeight;
        }

        private void UpdateItemsLeftOffset()
        {
            // Measuring with an unlimited size makes DesiredSize the natural text width.
            Item1.Measure(new Size(Double.MaxValue, Double.MaxValue));
            Item2.Measure(new Size(Double.MaxValue, Double.MaxValue));
            Item3.Measure(new Size(Double.MaxValue, Double.MaxValue));
            Item4.Measure(new Size(Double.MaxValue, Double.MaxValue));
            Item5.Measure(new Size(Double.MaxValue, Double.MaxValue));
            Item6.Measure(new Size(Double.MaxValue, Double.MaxValue));
            Item7.Measure(new Size(Double.MaxValue, Double.MaxValue));

            // Half of the spare width goes to the left, which centres each slot on the canvas.
            Canvas.SetLeft(Item1, (RootCanvas.ActualWidth - Item1.DesiredSize.Width)/2);      
            Canvas.SetLeft(Item2, (RootCanvas.ActualWidth - Item2.DesiredSize.Width)/2);      
            Canvas.SetLeft(Item3, (RootCanvas.ActualWidth - Item3.DesiredSize.Width)/2);      
            Canvas.SetLeft(Item4, (RootCanvas.ActualWidth - Item4.DesiredSize.Width)/2);      
            Canvas.SetLeft(Item5, (RootCanvas.ActualWidth - Item5.DesiredSize.Width)/2);      
            Canvas.SetLeft(Item6, (RootCanvas.ActualWidth - Item6.DesiredSize.Width)/2);      
            Canvas.SetLeft(Item7, (RootCanvas.ActualWidth - Item7.DesiredSize.Width)/2);      
        }

        private void UpdateScales()
        {

        }

        private void UpdateSelectedItem()
        {
            // In circular mode an out-of-range index wraps. A null result leaves SelectedItem
            // unchanged.
            object v = _EternalList[_InternalIndex];
            if (v != null)
            {
                SelectedItem = v;
                UpdateCarousel(_InternalIndex);
            }
        }

        private void UpdateCarousel(int x)
        {
            // Records x even when the method returns early below.
            _SelectedIndex = x;
            
            if (_ItemHeight != 0 && _EternalList != null)
            {
                // For example, with a position of -260 and 100 px items, -(-260 - 50) / 100 is
                // 3.1, which rounds down to 3.
                _InternalIndex = (int)Math.Floor((-1)*(_Position - 0.5*_ItemHeight)/ _ItemHeight);
                // If the rounded index is outside the list, the caller's index is used instead.
                _InternalIndex = _EternalList.IsOverflow(_InternalIndex) ? _SelectedIndex : _InternalIndex;
            }
            // Indexes are still updated above even when there is nothing to show.
            if (_EternalList == null || _EternalList.Count == 0)
            {
                return;
            }

            object v = null;
            // Slots 1 to 7 show entries x-3 to x+3. Missing entries show no text.
            v = _EternalList[_SelectedIndex - 3];
            Item1.Text = v != null ? v.ToString() : null;
            v = _EternalList[_SelectedIndex - 2];
            Item2.Text = v != null ? v.ToString() : null;
            v = _EternalList[_SelectedIndex - 1];
            Item3.Text = v != null ? v.ToString() : null;
            v = _EternalList[_SelectedIndex];
            Item4.Text = v != null ? v.ToString() : null;
            v = _EternalList[_SelectedIndex + 1];
            Item5.Text = v != null ? v.ToString() : null;
            v = _EternalList[_SelectedIndex + 2];
            Item6.Text = v != null ? v.ToString() : null;
            v = _EternalList[_SelectedIndex + 3];
            Item7.Text = v != null ? v.ToString() : null;

            UpdateItemsForeground(_InternalIndex);
        }

        private void UpdateItemsForeground(int index)
        {
            // Resets every slot to black, then highlights exactly one slot.
            Item1.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            Item2.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            Item3.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            Item4.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            Item5.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            Item6.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            Item7.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            if (_EternalList == null)
            {
                return;
            }

            // Slots are compared by text from the top down, so if two slots show the same text the
            // upper one is coloured.
            if (_EternalList[index] != null && Item1.Text == _EternalList[index].ToString())
            {
                Item1.Foreground = new SolidColorBrush(Color.FromArgb(255, 47, 103, 184));
            }
            else if (_EternalList[index] != null && Item2.Text == _EternalList[index].ToString())
            {
                Item2.Foreground = new SolidColorBrush(Color.FromArgb(255, 47, 103, 184));
            }
            else if (_EternalList[index] != null && Item3.Text == _EternalList[index].ToString())
            {
                Item3.Foreground = new SolidColorBrush(Color.FromArgb(255, 47, 103, 184));
            }
            else if (_EternalList[index] != null && Item4.Text == _EternalList[index].ToString())
            {
                Item4.Foreground = new SolidColorBrush(Color.FromArgb(255, 47, 103, 184));
            }
            else if (_EternalList[index] != null && Item5.Text == _EternalList[index].ToString())
            {
                Item5.Foreground = new SolidColorBrush(Color.FromArgb(255, 47, 103, 184));
            }
            else if (_EternalList[index] != null && Item6.Text == _EternalList[index].ToString())
            {
                Item6.Foreground = new SolidColorBrush(Color.FromArgb(255, 47, 103, 184));
            }
            else if (_EternalList[index] != null && Item7.Text == _EternalList[index].ToString())
            {
                Item7.Foreground = new SolidColorBrush(Color.FromArgb(255, 47, 103, 184));
            }
            else
            {
                // If nothing matches, or the entry is null, the middle slot is highlighted.
                Item4.Foreground = new SolidColorBrush(Color.FromArgb(255, 47, 103, 184));
            }
        }

        private void RootBorder_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starts timing for a possible flick and stops any glide.
            _TimeStart = DateTime.Now;
            _Velocity = 0;
            // _Velocity was just zeroed, so only _IsAdjustmentNeeded decides: with no easing
            // running, _Position jumps back onto the current item.
            _Position = _Velocity <= 0.1 && !_IsAdjustmentNeeded ?  (-1) * _InternalIndex * _ItemHeight : _Position;
            _StartPoint = e.GetPosition(RootBorder);
            _FirstVector = new Vector(_StartPoint.X, _StartPoint.Y);

            // Capture keeps moves outside the border arriving here, and it pauses the timer's
            // movement.
            Mouse.Capture(RootBorder);
        }

        /// <summary>
        /// Direction of the current drag, null between drags.
        /// </summary>
        private int? _Sign;

        private void RootBorder_OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && RootBorder.IsMouseCaptured)
            {
                var current = e.GetPosition(RootBorder);
                var diff = current.Y - _StartPoint.Y;
                _StartPoint = current;
                if (diff != 0)
                {
                    int sign = Math.Sign(diff);
                    if (!_Sign.HasValue && sign != 0)
                    {
                        _Sign = sign;
                    }
                    else if (_Sign.HasValue && sign != 0)
                    {
                        // On a reversal, timing and the start vector restart, so a flick measures
                        // only the last stretch moved in one direction.
                        if (_Sign != sign)
                        {
                            _Sign = sign;
                            _TimeStart = DateTime.Now;
                            _FirstVector = new Vector(current.X, current.Y);
                        }
                    }

                    // A move that would leave the range is dropped. _StartPoint has already
                    // advanced, so that distance is not made up later.
                    if (!_EternalList.IsOverflow((int)((-1)*(_Position + diff) / _ItemHeight)))
                    {
                        _Position += diff;
                        this.UpdatePosition();
                    }
                }
            }
        }

        private void RootBorder_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (RootBorder.IsMouseCaptured)
            {
                _Sign = null;
                _TimeFinish = DateTime.Now;
                _Time = (_TimeFinish - _TimeStart).TotalMilliseconds;
                _FinishPoint = e.GetPosition(RootBorder);
                _LastVector = new Vector(_FinishPoint.X, _FinishPoint.Y);
                _Angle = Vector.AngleBetween(_LastVector, _FirstVector);
                _Length = (_LastVector - _FirstVector).Length;
                // Only gestures under 250 ms become a flick. For example, 100 px in 200 ms gives a
                // velocity of 0.5. Slower releases keep velocity 0 and go straight to easing.
                if (_Time > 0 && _Time < 250)
                {
                    _Velocity = _Length / _Time;
                }
                // The same snapping set-up as in the glide. The timer uses it once the velocity is
                // low.
                _AdjustmentStep = (_Position - ((-1) * _InternalIndex * _ItemHeight)) / 10;
                _IsAdjustmentNeeded = true;

                Mouse.Capture(null);
                this.ReleaseMouseCapture();
            }
        }

        private bool _IsAdjustmentNeeded;

        private double _AdjustmentStep;

        private void TimePickerControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // Starts the timer on every visibility change. Layout is recomputed only when the
            // control becomes visible.
            _PositionTimer.Start();
            if ((bool)args.NewValue)
            {
                this.UpdateAlignment();
            }
        }

        private void TimePickerControl_SizeChanged(object sender, SizeChangedEventArgs args)
        {
            this.UpdateAlignment();
        }

        /// <summary>
        /// Sizes slots from the border height. For example, a 160 px border gives 40 px items and a
        /// 36 font size.
        /// </summary>
        private void UpdateAlignment()
        {
            _ItemHeight = RootBorder.ActualHeight / 4;
            Item1.Height = _ItemHeight;
            Item2.Height = _ItemHeight;
            Item3.Height = _ItemHeight;
            Item4.Height = _ItemHeight;
            Item5.Height = _ItemHeight;
            Item6.Height = _ItemHeight;
            Item7.Height = _ItemHeight;
            double fontSize = _ItemHeight - _ItemHeight / 10;
            if (fontSize > 0)
            {
                Item1.FontSize = fontSize;
                Item2.FontSize = fontSize;
                Item3.FontSize = fontSize;
                Item4.FontSize = fontSize;
                Item5.FontSize = fontSize;
                Item6.FontSize = fontSize;
                Item7.FontSize = fontSize;
            }

            // The position is re-derived from _SelectedIndex, so a resize keeps the same entry
            // centred.
            _Position = (-1) * _SelectedIndex * _ItemHeight;
            this.UpdatePosition();

            this.UpdateItemsLeftOffset();

            this.UpdateItemsForeground(_SelectedIndex);

            Item4.Measure(new Size(Double.MaxValue, Double.MaxValue));
            // Seven items are 280 px tall. The -60 px top and bottom margins trim the canvas to
            // the border's 160 px, so about four items show around Item4.
            RootCanvas.Height = _ItemHeight * 7;
            // Falls back to 50 while Item4 has no laid-out width yet.
            RootCanvas.Width = Item4.ActualWidth == 0 ? 50 : Item4.ActualWidth*2;
            RootCanvas.Margin = new Thickness(0,-1.5*_ItemHeight,0,-1.5*_ItemHeight);
            Canvas.SetTop(Item1, 0 * _ItemHeight-_ItemHeight/7);
            Canvas.SetTop(Item2, 1 * _ItemHeight - _ItemHeight / 7);
            Canvas.SetTop(Item3, 2 * _ItemHeight - _ItemHeight / 7);
            Canvas.SetTop(Item4, 3 * _ItemHeight - _ItemHeight / 7);
            Canvas.SetTop(Item5, 4 * _ItemHeight - _ItemHeight / 7);
            Canvas.SetTop(Item6, 5 * _ItemHeight - _ItemHeight / 7);
            Canvas.SetTop(Item7, 6 * _ItemHeight - _ItemHeight / 7);
        }
    }

    /// <summary>
    /// Read-only view over an IList. When CanOverflow is true, any index wraps around; when it is
    /// false, an index outside the list reads as null and counts as overflow. A null or empty list
    /// overflows at every index.
    /// </summary>
    public class EternalList
    {
        private readonly System.Collections.IList _InnerList;

        public EternalList(System.Collections.IList list)
        {
            _InnerList = list;
        }

        public int Count
        {
            get
            {
                return _InnerList != null ? _InnerList.Count : 0;
            }
        }

        public bool CanOverflow { get; set; }

        public bool IsOverflow(int index)
        {
            return CalculateIndex(index) == -1;
        }

        public Object this[int index]
        {
            get
            {
                if (_InnerList == null || _InnerList.Count == 0)
                {
                    return null;
                }
                var correctIndex = this.CalculateIndex(index);
                return correctIndex != -1 ? _InnerList[CalculateIndex(index)] : null;
            }
        }

        private int CalculateIndex(int index)
        {
            if (_InnerList == null || _InnerList.Count == 0)
            {
                return -1;
            }

            if (index >= 0 && index < _InnerList.Count)
            {
                return index;
            }

            if (!CanOverflow )
            {
                if ((index < 0) || (index >= _InnerList.Count))
                {
                    return -1;
                }
            }

            if (index < 0)
            {
                // Adds whole multiples of Count to make the index non-negative. For example, -7
                // with 5 items becomes -7 + 10 = 3.
                index += ((int)Math.Ceiling(Math.Abs((double)index / _InnerList.Count))) * _InnerList.Count;

                return index % _InnerList.Count;
            }
            else
            {
                // For example, 12 with 5 items gives 2.
                return index % _InnerList.Count;
            }
        }
    }
}
