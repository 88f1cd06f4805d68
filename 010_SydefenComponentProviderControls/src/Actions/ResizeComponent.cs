/*
 * Resizes the selected editor controls from a handle drag and reports the net change of size and
 * position of the dragged control. SetStartParameter records the starting width, height, Top and
 * Left in static fields. Each Resize call applies the drag to every selected root control through
 * one of four edge helpers, then records the dragged control's end values, which the four change
 * properties compare with the start. The edge helpers grow or shrink one dimension and shift
 * Canvas.Top and Canvas.Left by amounts that depend on the control's rotation angle, read from its
 * RotateTransform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using Sydefen.ComponentProvider.ControlsVisible.WPF.MakroPanel;

namespace Sydefen.ComponentProvider.ControlsBase.WPF.Actions
{
    class ResizeComponent
    {
        /// <summary>
        /// These are the starting and ending size of the dragged control; before the first
        /// SetStartParameter call both equal 10, so the size changes read 0.
        /// </summary>
        private static double _StartWidth = 10;
        private static double _EndWidth = 10;
        private static double _StartHeight = 10;
        private static double _EndHeight = 10;

        private static double _StartTop = 0;
        private static double _EndTop = 0;
        private static double _StartLeft = 0;
        private static double _EndLeft = 0;



        /// <summary>
        /// Width and height are rounded separately before subtracting; for example, start 99.6 and
        /// end 120.2 give 120 - 100 = 20.
        /// </summary>
        public static int WidthChange
        {
            get { return (int)(_EndWidth + 0.5) - (int)(_StartWidth + 0.5); }
        }

        public static int HeightChange
        {
            get { return (int)(_EndHeight + 0.5) - (int)(_StartHeight + 0.5); }
        }

        /// <summary>
        /// Unlike the size changes, the position changes round the difference itself: end 12.6 and
        /// start 10.4 give (int)2.7 = 2.
        /// </summary>
        public static int TopChange
        {
            get { return (int)(_EndTop - _StartTop + 0.5); }
        }

        public static int LeftChange
        {
            get { return (int)(_EndLeft - _StartLeft + 0.5); }
        }

        /// <summary>
        /// Call this before the drag; it seeds both start and end, so a drag with no Resize calls
        /// reports zero change.
        /// </summary>
        public static void SetStartParameter(EditorWrapperControl cntrl)
        {
            if (cntrl != null && cntrl.IsSelected)
            {
                _StartWidth = cntrl.Width;
                _StartHeight = cntrl.Height;
                _EndWidth = _StartWidth;
                _EndHeight = _StartHeight;
                _StartTop = double.IsNaN(Canvas.GetTop(cntrl)) ? 0 : Canvas.GetTop(cntrl);
                _StartLeft = double.IsNaN(Canvas.GetLeft(cntrl)) ? 0 : Canvas.GetLeft(cntrl);
                _EndTop = _StartTop;
                _EndLeft = _StartLeft;
            }
            else
            {
                _StartTop = 0;
                _StartLeft = 0;
                _EndTop = _StartTop;
                _EndLeft = _StartLeft;
                // This branch reads cntrl.Width only when a control is given; otherwise the size resets to 0.
                _StartWidth = cntrl != null ? cntrl.Width : 0;
                _StartHeight = cntrl != null ? cntrl.Height : 0;
                _EndWidth = _StartWidth;
                _EndHeight = _StartHeight;
            }

        }

        /// <summary>
        /// The alignments name the grabbed handle: Top or Bottom selects a vertical edge, and Left
        /// or Right a horizontal one, while Center and Stretch leave that axis alone. Holding
        /// either Ctrl key switches to a mode that changes width and height by the same amount.
        /// </summary>
        public static void Resize(EditorWrapperControl cntrl, Vector ChangeVector, VerticalAlignment _VerticalAlignment, HorizontalAlignment _HorizontalAlignment)
        {
            if (cntrl != null && cntrl.IsSelected)
            {
                // A MakroPanelControl outside edit mode is not resized, and the end values keep
                // their previous state.
                if (cntrl.Content != null && cntrl.Content is MakroPanelControl)
                {
                    if ((cntrl.Content as MakroPanelControl).EditMode == false)
                    {
                        return;
                    }
                }
                // All selected root controls receive the same drag, each clamped by its own
                // ActualHeight minus MinHeight or ActualWidth minus MinWidth.
                IEnumerable<EditorWrapperControl> ctrlList = cntrl.SydefenPageControl.GetListOfSelectedRootControls().OfType<EditorWrapperControl>();

                foreach (EditorWrapperControl ctrlToResize in ctrlList)
                {
                    if (ctrlToResize != null)
                    {
                        if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            double ValueChange;
                            switch (_VerticalAlignment)
                            {
                                case System.Windows.VerticalAlignment.Top:
                                    // Dragging the top handle down by ChangeVector.Y shrinks the
                                    // height, capped at ActualHeight - MinHeight; for example,
                                    // ActualHeight 50, MinHeight 20 and a drag of 40 give min(40,
                                    // 30) = 30.
                                    ValueChange = Math.Min(ChangeVector.Y, ctrlToResize.ActualHeight - ctrlToResize.MinHeight);
                                    ResizeTop(ValueChange, ctrlToResize, false);
                                    break;
                                case System.Windows.VerticalAlignment.Bottom:
                                    // Bottom and right handles negate the drag, so dragging down
                                    // by 10 gives a ChangeValue of -10 and the height grows by 10;
                                    // growth has no cap here.
                                    ValueChange = Math.Min((-ChangeVector.Y), ctrlToResize.ActualHeight - ctrlToResize.MinHeight);
                                    ResizeBottom(ValueChange, ctrlToResize, false);   
                                    break;
                                default:
                                    break;
                            }

                            switch (_HorizontalAlignment)
                            {
                                case System.Windows.HorizontalAlignment.Left:
                                    ValueChange = Math.Min(ChangeVector.X, ctrlToResize.ActualWidth - ctrlToResize.MinWidth);
                                    ResizeLeft(ValueChange, ctrlToResize, false);
                                    break;
                                case System.Windows.HorizontalAlignment.Right:
                                    ValueChange = Math.Min((-ChangeVector.X), ctrlToResize.ActualWidth - ctrlToResize.MinWidth);
                                    ResizeRight(ValueChange, ctrlToResize, false);  
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // With Ctrl held, one axis is chosen per corner and its change is
                            // applied to both dimensions. The bottom-right corner uses the
                            // vertical drag with ResizeRight, the two top corners use it with
                            // ResizeTop, and the bottom-left corner uses the horizontal drag with
                            // ResizeLeft.
                            if (_VerticalAlignment == VerticalAlignment.Bottom && _HorizontalAlignment == HorizontalAlignment.Right)
                            {
                                double ValueChange = Math.Min((-ChangeVector.Y), ctrlToResize.ActualHeight - ctrlToResize.MinHeight);
                                ResizeRight(ValueChange, ctrlToResize, true);
                            }
                            else if (_VerticalAlignment == VerticalAlignment.Top && _HorizontalAlignment == HorizontalAlignment.Right)
                            {
                                double ValueChange = Math.Min(ChangeVector.Y, ctrlToResize.ActualHeight - ctrlToResize.MinHeight);
                                ResizeTop(ValueChange, ctrlToResize, true);
                            }
                            else if (_VerticalAlignment == VerticalAlignment.Top && _HorizontalAlignment == HorizontalAlignment.Left)
                            {
                                double ValueChange = Math.Min(ChangeVector.Y, ctrlToResize.ActualHeight - ctrlToResize.MinHeight);
                                ResizeTop(ValueChange, ctrlToResize, true);
                            }
                            else if (_VerticalAlignment == VerticalAlignment.Bottom && _HorizontalAlignment == HorizontalAlignment.Left)
                            {
                                double ValueChange = Math.Min(ChangeVector.X, ctrlToResize.ActualWidth - ctrlToResize.MinWidth);
                                ResizeLeft(ValueChange, ctrlToResize, true);
                            }
                            else if (_VerticalAlignment == VerticalAlignment.Bottom)
                            {
                                // The remaining cases are single-edge handles; the matching edge
                                // helper runs and still changes both dimensions.
                                double ValueChange = Math.Min((-ChangeVector.Y), ctrlToResize.ActualHeight - ctrlToResize.MinHeight);
                                ResizeBottom(ValueChange, ctrlToResize, true);
                            }
                            else if (_VerticalAlignment == VerticalAlignment.Top)
                            {
                                double ValueChange = Math.Min(ChangeVector.Y, ctrlToResize.ActualHeight - ctrlToResize.MinHeight);
                                ResizeTop(ValueChange, ctrlToResize, true);
                            }
                            else if (_HorizontalAlignment == HorizontalAlignment.Left)
                            {
                                double ValueChange = Math.Min(ChangeVector.X, ctrlToResize.ActualWidth - ctrlToResize.MinWidth);
                                ResizeLeft(ValueChange, ctrlToResize, true);
                            }
                            else if (_HorizontalAlignment == HorizontalAlignment.Right)
                            {
                                double ValueChange = Math.Min((-ChangeVector.X), ctrlToResize.ActualWidth - ctrlToResize.MinWidth);
                                ResizeRight(ValueChange, ctrlToResize, true);
                            }
                        }
                    }

                }
                // The end values come from the dragged control only, read after every selected
                // control was changed.
                _EndWidth = cntrl.Width;
                _EndHeight = cntrl.Height;
                _EndTop = double.IsNaN(Canvas.GetTop(cntrl)) ? 0 : Canvas.GetTop(cntrl);
                _EndLeft = double.IsNaN(Canvas.GetLeft(cntrl)) ? 0 : Canvas.GetLeft(cntrl);
            }
        }

        /// <summary>
        /// For the left edge at angle 0, newTop is 0 and newLeft equals ChangeValue, so Left moves
        /// right by the shrink and the right edge keeps its place; at 180 degrees newLeft is 0.
        /// </summary>
        private static void ResizeLeft(double ChangeValue, EditorWrapperControl cntrl, bool FixdAspectRatio)
        {

            double angle = GetAngleInRad(cntrl);


            double Top = Canvas.GetTop(cntrl);
            double Left = Canvas.GetLeft(cntrl);
            double newTop = ChangeValue * Math.Sin(angle) - 0.5 * ChangeValue * Math.Sin(angle);
            double newLeft = ChangeValue * Math.Cos(angle) + 0.5 * ChangeValue * (1 - Math.Cos(angle));
            
            double Width = cntrl.Width;
            double Height = cntrl.Height;

            Canvas.SetTop(cntrl, Top + newTop);
            Canvas.SetLeft(cntrl, Left + newLeft);


            // Width never drops below 1, and with FixdAspectRatio the height drops by the same
            // number of units; for example, 100x50 with a ChangeValue of 10 becomes 90x40.
            cntrl.Width= cntrl.Width - ChangeValue <= 0 ? 1 : cntrl.Width - ChangeValue ;
            if (FixdAspectRatio)
                cntrl.Height= cntrl.Height - ChangeValue <= 0 ? 1 : cntrl.Height - ChangeValue; 

        }

        /// <summary>
        /// For the right edge at angle 0, both offsets are 0 and only Width changes; at 90 degrees,
        /// Top moves up by 0.5*ChangeValue and Left moves right by 0.5*ChangeValue.
        /// </summary>
        private static void ResizeRight(double ChangeValue, EditorWrapperControl cntrl, bool FixdAspectRatio)
        {

            double angle = GetAngleInRad(cntrl);


            double top = Canvas.GetTop(cntrl);
            double Left = Canvas.GetLeft(cntrl);
            double newTop = 0.5 * ChangeValue * Math.Sin(angle);
            double newLeft = 0.5 * ChangeValue * (1 - Math.Cos(angle));

            Canvas.SetTop(cntrl, top - newTop);
            Canvas.SetLeft(cntrl, Left + newLeft);
            
            cntrl.Width= cntrl.Width - ChangeValue <= 0 ? 1 : cntrl.Width - ChangeValue ;
            if (FixdAspectRatio)
                cntrl.Height= cntrl.Height - ChangeValue <= 0 ? 1 : cntrl.Height - ChangeValue ; 

        }

        /// <summary>
        /// For the top edge at angle 0, newTop equals ChangeValue and newLeft is 0, so Top moves
        /// down by the shrink while the bottom edge keeps its place.
        /// </summary>
        private static void ResizeTop(double ChangeValue, EditorWrapperControl cntrl, bool FixdAspectRatio)
        {
    
            double angle =  GetAngleInRad(cntrl);


            double top = Canvas.GetTop(cntrl);
            double Left = Canvas.GetLeft(cntrl);
            // The angle is negated in these terms; at 90 degrees newTop is 0.5*ChangeValue and
            // newLeft is -0.5*ChangeValue.
            double newTop = ChangeValue * Math.Cos(-angle) + 0.5 * ChangeValue * (1 - Math.Cos(-angle));
            double newLeft = ChangeValue * Math.Sin(-angle) - 0.5 * ChangeValue * Math.Sin(-angle);

            Canvas.SetTop(cntrl, top + newTop);
            Canvas.SetLeft(cntrl, Left + newLeft);


            cntrl.Height = cntrl.Height - ChangeValue <= 0 ? 1 : cntrl.Height - ChangeValue;
            if (FixdAspectRatio)
                cntrl.Width = cntrl.Width - ChangeValue <= 0 ? 1 : cntrl.Width - ChangeValue; 

        }

        /// <summary>
        /// For the bottom edge at angle 0, both offsets are 0 and only Height changes; at 90
        /// degrees, Top and Left each move by +0.5*ChangeValue.
        /// </summary>
        private static void ResizeBottom(double ChangeValue, EditorWrapperControl cntrl, bool FixdAspectRatio)
        {
            double angle =  GetAngleInRad(cntrl);

            double top = Canvas.GetTop(cntrl);
            double Left = Canvas.GetLeft(cntrl);
            double newTop = 0.5 * ChangeValue * (1 - Math.Cos(-angle));
            double newLeft = 0.5 * ChangeValue * Math.Sin(-angle);

            Canvas.SetTop(cntrl, top + newTop);
            Canvas.SetLeft(cntrl, Left - newLeft);


            cntrl.Height = cntrl.Height - ChangeValue <= 0 ? 1 : cntrl.Height - ChangeValue;
            if (FixdAspectRatio)
                cntrl.Width = cntrl.Width - ChangeValue <= 0 ? 1 : cntrl.Width - ChangeValue; 

        }
        /// <summary>
        /// Only a RotateTransform is read; any other RenderTransform, or none, counts as 0 radians,
        /// while 90 degrees becomes pi/2.
        /// </summary>
        private static double GetAngleInRad(EditorWrapperControl cntrl)
        {
            double angle = 0;

            RotateTransform rotation = cntrl.RenderTransform as RotateTransform;

            if (rotation != null)
            {
                angle = rotation.Angle * Math.PI / 180; // convert to radian
            }
            return angle;
        }
    }
}
