/*
 * A WPF control that draws a polygonal button from a PolygonButtonViewModel's points and lets the
 * user reshape it on a canvas while IsEditMode is true. Turning edit mode on converts the
 * polygon's points into draggable 5x5 ellipse handles joined by red lines, or into a default
 * rectangle when there are no points. Each handle's Tag holds its outgoing StartLine and incoming
 * EndLine, and each line's Tag holds its two handles, so together they form a closed chain
 * starting at the handle named "e0". Dragging a handle, removing one with a right-click, or
 * clicking a line to split it all edit that chain. Turning edit mode off walks the chain back into
 * points, writes them to the view model and marks it modified. Canvas resizes rescale whichever
 * form is showing, and outside edit mode mouse presses are passed to the view model.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ControlsVisible.WPF.PolygonButton.Helper;
using Sydefen.Definitions;
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.ComponentProvider.ViewModelVisible.PolygonButton;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.PolygonButton
{
    /// <summary>
    /// Interaction logic for PolygonButtonControl.xaml
    /// </summary>
    public partial class PolygonButtonControl : SydefenControl,IHasEditModeControl
    {
        #region Edit mode

        /// <summary>
        /// Registers IsEditMode with default false; every change of value runs OnIsEditChanged,
        /// which switches between the plain polygon and the editable handle chain.
        /// </summary>
        public static readonly DependencyProperty IsEditModeProperty = DependencyProperty.Register("IsEditMode", typeof(bool), typeof(PolygonButtonControl), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsEditChanged)));

        public bool IsEditMode
        {
            get { return (bool)GetValue(IsEditModeProperty); }
            set { SetValue(IsEditModeProperty, value); }
        }

        /// <summary>
        /// True while this control has replaced the view model's null background brush with
        /// Transparent for editing, so that leaving edit mode restores exactly null and not a brush
        /// the view model already had.
        /// </summary>
        private bool bNullBrushChanged = false;

        /// <summary>
        /// Runs after the property changes, so control.IsEditMode is already the new value. Leaving
        /// edit mode restores a temporarily replaced brush, turns the handles back into points,
        /// stores them in the view model and flags it modified, in that order, so the view model
        /// receives the final shape. Entering edit mode gives a null background a Transparent
        /// brush, then builds either the default rectangle (no points yet) or one handle per
        /// existing point.
        /// </summary>
        private static void OnIsEditChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var control = source as PolygonButtonControl;
                if (control != null)
                {
                    // Leaving edit mode; ShapeToPolyLine does nothing unless handles are showing,
                    // in which case the points pushed next are the existing polygon points.
                    if (!control.IsEditMode)
                    {
                        if (control.bNullBrushChanged)
                        {
                            control.vm.SetPolygonBackgroundBrush(null);
                            control.bNullBrushChanged = false;
                        }

                        control.ShapeToPolyLine();
                        control.SetPointsInVm();
                        control.SetModified(true);
                    }
                    else
                    {
                        // An empty polygon has nothing to turn into handles, so a four-corner
                        // rectangle is offered as the starting shape.
                        if (control.PolygonButton.Points.Count == 0)
                        {
                            if (control.vm != null && control.vm.GetPolygonBackgroundBrush() == null)
                            {
                                control.vm.SetPolygonBackgroundBrush(Brushes.Transparent);
                                control.bNullBrushChanged = true;
                            }
                            control.SetInitialRect();
                        }
                        else
                        {
                            if (control.vm != null && control.vm.GetPolygonBackgroundBrush() == null)
                            {
                                control.vm.SetPolygonBackgroundBrush(Brushes.Transparent);
                                control.bNullBrushChanged = true;
                            }
                            control.PolyLineToShape();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Passes the modified flag to the view model when one is attached; with no view model it
        /// does nothing, and exceptions are only traced.
        /// </summary>
        private void SetModified(bool bModified)
        {
            try
            {
                if (vm != null)
                {
                    vm.SetModified(bModified);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Hands the polygon's current point collection to the view model; it is called after
        /// editing ends and after every resize outside handle mode.
        /// </summary>
        private void SetPointsInVm()
        {
            try
            {
                if (vm != null)
                {
                    vm.SetPoints(PolygonButton.Points);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }



        #endregion

        #region List

        /// <summary>
        /// Mean of every point recorded in PointList; the ordering comparators below measure angles
        /// around it.
        /// </summary>
        private Point center = new Point();
        /// <summary>
        /// Positions of every handle created through CreatePointOnCanvas, used only to compute
        /// center.
        /// </summary>
        private List<Point> PointList = new List<Point>();
        /// <summary>
        /// Handles in creation order (or canvas child order after a resize in handle mode); index 0
        /// is where the point walk starts.
        /// </summary>
        private List<Ellipse> EllipseList = new List<Ellipse>();
        private List<Line> lineList = new List<Line>();

        private Ellipse centerEllipse;
        private Line SelectedLine;
        /// <summary>
        /// Position of the handle or split point being dragged, or null when nothing is selected.
        /// </summary>
        private Point? SelectedPointPoint;
        /// <summary>
        /// Handle that PolygonCanvas_MouseMove moves while the left button is held; set on mouse
        /// down, cleared on mouse up.
        /// </summary>
        private Ellipse SelectedPoint;

        /// <summary>
        /// Canvas size that the current coordinates were laid out for; each resize scales by new
        /// size divided by this, then replaces it.
        /// </summary>
        private Size OriginalSize = Size.Empty;
        private Matrix matrix = Matrix.Identity;
        /// <summary>
        /// True while the shape is shown as handles and lines and the polygon itself is hidden.
        /// </summary>
        private bool ShapeMode = false;

        #endregion
        /// <summary>
        /// Set from DataContext when the control loads; null until then or when the DataContext is
        /// a different type.
        /// </summary>
        PolygonButtonViewModel vm;
        int l;
        /// <summary>
        /// The view model passed here goes to the base class; this control's own vm is read from
        /// DataContext on Loaded. Mouse moves are hooked here because dragging handles depends on
        /// them.
        /// </summary>
        public PolygonButtonControl(Component.Definitions.SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
            this.Loaded += PolygonButtonControl_Loaded;
            PolygonCanvas.MouseMove += PolygonCanvas_MouseMove;
        }

        /// <summary>
        /// Drags the selected handle while the left button is pressed. Because the handle captured
        /// the mouse, moves keep arriving even outside it. The handle's Left/Top and the ends of
        /// both attached lines follow the cursor: its outgoing StartLine moves its first end
        /// (X1,Y1) and its incoming EndLine its second end (X2,Y2). Only the canvas position
        /// changes here, not the point stored in the handle's Tag; the point walk later reads
        /// canvas positions.
        /// </summary>
        private void PolygonCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    if (SelectedPoint != null)
                    {
                        PolygonCanvas.Cursor = Cursors.Cross;
                        Point curPos = e.GetPosition(PolygonCanvas);
                        SelectedPointPoint = curPos;
                        Canvas.SetLeft(SelectedPoint, curPos.X);
                        Canvas.SetTop(SelectedPoint, curPos.Y);
                        Line StartLine = (SelectedPoint.Tag as EllipseStartAndEndLine).StartLine;
                        StartLine.X1 = curPos.X;
                        StartLine.Y1 = curPos.Y;
                        if ((SelectedPoint.Tag as EllipseStartAndEndLine).EndLine == null) return;
                        Line EndLine = (SelectedPoint.Tag as EllipseStartAndEndLine).EndLine;
                        EndLine.X2 = curPos.X;
                        EndLine.Y2 = curPos.Y;
                    }
                }
                else
                    PolygonCanvas.Cursor = Cursors.Arrow;

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Loads the saved points into the polygon and records the view model's Width and Height as
        /// the base size for scaling. SizeChanged is hooked only after this, so the first resize
        /// already has a base size to divide by.
        /// </summary>
        private void PolygonButtonControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                vm = DataContext as PolygonButtonViewModel;
                if (vm != null)
                {
                    PolygonButton.Points = vm.GetPoints();
                }
                OriginalSize = new Size(vm.Width, vm.Height);
                PolygonCanvas.SizeChanged += PolygonCanvas_SizeChanged;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Parameterless constructor that only builds the XAML tree; it neither hooks mouse moves
        /// nor receives a view model.
        /// </summary>
        public PolygonButtonControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// In edit mode, appends the clicked position, relative to the clicked canvas, as a new
        /// last vertex of the polygon.
        /// </summary>
        private void PolygonCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsEditMode != true)
                return;
            Point point = e.GetPosition(sender as Canvas);
            PolygonButton.Points.Add(point);
        }

        /// <summary>
        /// Throws away the current handles and lines and rebuilds the default four-corner rectangle
        /// in handle mode.
        /// </summary>
        public void CleanShape()
        {
            try
            {
                SetInitialRect();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Removes a point equal to the last one. Remove deletes the first equal entry, so when the
        /// same coordinates appear earlier in the list, that earlier entry is removed. With no
        /// points it does nothing.
        /// </summary>
        public void UndoShape()
        {
            try
            {
                if (PolygonButton.Points.Count > 0)
                    PolygonButton.Points.Remove(PolygonButton.Points.Last());
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Outside edit mode, passes the press to the view model taken from DataContext; in edit
        /// mode the press belongs to shape editing and is not passed on.
        /// </summary>
        private void SydefenControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (IsEditMode)
                    return;
                ViewModelVisible.PolygonButton.PolygonButtonViewModel pvm = DataContext as ViewModelVisible.PolygonButton.PolygonButtonViewModel;
                if (pvm != null)
                {
                    pvm.MouseDown(sender, e);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Same rule as the mouse down handler: releases are passed to the view model only outside
        /// edit mode.
        /// </summary>
        private void SydefenControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (IsEditMode)
                    return;
                ViewModelVisible.PolygonButton.PolygonButtonViewModel pvm = DataContext as ViewModelVisible.PolygonButton.PolygonButtonViewModel;
                if (pvm != null)
                {
                    pvm.MouseUp(sender, e);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        //Add a point
        private void PolyLine_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (IsEditMode != true)
                    return;
                Point point = e.GetPosition(PolygonCanvas);
                PolygonButton.Points.Add(point);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Rescales the shape in proportion to the canvas resize. Example: base size 100x50 and new
        /// size 200x100 give scale 2 and 2, so with an identity layout transform a point at (10,20)
        /// moves to (20,40). Afterwards the new size becomes the base, so each later resize is
        /// relative to the previous one.
        /// </summary>
        private void PolygonCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Matrix is a struct, so this is a copy of the layout transform's matrix; scaling
                // it below does not change the canvas's own transform.
                Matrix matrix = ((MatrixTransform)(sender as FrameworkElement).LayoutTransform).Matrix;
                double scaleX = e.NewSize.Width / OriginalSize.Width;
                double scaleY = e.NewSize.Height / OriginalSize.Height;
                matrix.Scale(scaleX, scaleY);
                // In handle mode the lines and ellipses on the canvas are moved, and both lists
                // are rebuilt in canvas child order.
                if (ShapeMode)
                {
                    lineList.Clear();
                    EllipseList.Clear();

                    foreach (var child in PolygonCanvas.Children)
                    {
                        if (child is Line)
                        {
                            TransformLine(child as Line, matrix);
                            lineList.Add(child as Line);
                        }
                        else if (child is Ellipse)
                        {
                            TransformEllipse(child as Ellipse, matrix);
                            EllipseList.Add(child as Ellipse);
                        }
                    }
                    OriginalSize = e.NewSize;
                    matrix = Matrix.Identity;
                }
                else
                {
                    // Outside handle mode the polygon's points are scaled. They are written back
                    // into the existing collection rather than into a new one, and then passed to
                    // the view model.
                    List<Point> buffer = new List<Point>();
                    for (int i = 0; i < PolygonButton.Points.Count; i++)
                    {
                        buffer.Add(matrix.Transform(PolygonButton.Points[i]));
                    }
                    PolygonButton.Points.Clear();
                    foreach (var item in buffer)
                    {
                        PolygonButton.Points.Add(item);
                    }
                    OriginalSize = e.NewSize;
                    matrix = Matrix.Identity;
                    SetPointsInVm();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Moves an ellipse by sending its Left/Top corner through the matrix; its size stays 5x5
        /// and its Tag point is left unchanged.
        /// </summary>
        private void TransformEllipse(Ellipse e, Matrix matrix)
        {
            Point curPos = new Point(Canvas.GetLeft(e), Canvas.GetTop(e));
            Point pos = matrix.Transform(curPos);

            Canvas.SetLeft(e, pos.X);
            Canvas.SetTop(e, pos.Y);

        }

        /// <summary>
        /// Sends both endpoints of the line through the same matrix used for the handles, so the
        /// lines stay attached to the handles.
        /// </summary>
        private void TransformLine(Line line, Matrix matrix)
        {
            Point pos = matrix.Transform(new Point(line.X1, line.Y1));
            Point pos2 = matrix.Transform(new Point(line.X2, line.Y2));

            line.X1 = pos.X;
            line.Y1 = pos.Y;
            line.X2 = pos2.X;
            line.Y2 = pos2.Y;
        }

        #region Functions


        /// <summary>
        /// Converts the handle chain back into polygon points, and only when handles are showing.
        /// Points come from walking the chain from EllipseList[0]. The polygon is then shown again,
        /// and every ellipse and line is taken off the canvas, with its list cleared.
        /// </summary>
        private void ShapeToPolyLine()
        {
            if (!ShapeMode)
                return;

            ShapeMode = false;
            PolygonButton.Points.Clear();
            PolygonButton.Points = GetPointsRecursive();
            PolygonButton.Visibility = Visibility.Visible;
            List<Ellipse> llist = new List<Ellipse>();
            // Ellipses are collected first and removed after the loop, so Children is not changed
            // while it is being enumerated.
            foreach (var child in PolygonCanvas.Children)
            {
                if (child is Ellipse)
                {
                    llist.Add(child as Ellipse);
                }
            }
            foreach (var el in llist)
            {
                PolygonCanvas.Children.Remove(el);
            }

            EllipseList.Clear();
            PointList.Clear();
            RemoveAllLines();
            lineList.Clear();
        }

        /// <summary>
        /// Builds one handle per polygon point (the first named "e0") and joins each handle to the
        /// next, closing the loop from the last back to the first. Example with 3 points: L1 joins
        /// 0 to 1, L2 joins 1 to 2, and L0 joins 2 to 0. The lines are built across the whole
        /// EllipseList, so the list must be empty beforehand, as ShapeToPolyLine and ClearShapes
        /// leave it.
        /// </summary>
        private void PolyLineToShape()
        {
            try
            {
                var counter = 0;

                foreach (var point in PolygonButton.Points)
                {
                    if (counter == 0)
                    {
                        CreatePointOnCanvas(point, "e0");
                    }
                    else
                    {
                        CreatePointOnCanvas(point, null);
                    }
                    counter++;
                }
                for (int i = 0; i < EllipseList.Count; i++)
                {
                    try
                    {
                        if (i + 1 < EllipseList.Count)
                        {
                            CreateLine(EllipseList[i], EllipseList[i + 1], string.Format("L{0}", (i + 1).ToString()));
                        }
                        else
                        {
                            CreateLine(EllipseList[i], EllipseList[0], "L0");
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }

                PolygonButton.Visibility = Visibility.Hidden;
                polyLine = null;

            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                // Handle mode is set even when building fails, so the next exit from edit mode
                // still runs ShapeToPolyLine.
                ShapeMode = true;
            }
        }

        private Polyline polyLine;

        /// <summary>
        /// Clears any handles and builds four named handles inset by a tenth of the canvas size on
        /// each side. Example: a 200x100 canvas gives (20,10), (180,10), (180,90) and (20,90),
        /// joined e0 to e1 to e2 to e3 and back to e0. ActualWidth/ActualHeight are used, so the
        /// canvas must already be laid out.
        /// </summary>
        private void SetInitialRect()
        {
            ShapeMode = true;
            ClearShapes();
            double offWidth = PolygonCanvas.ActualWidth / 10;
            double offHeight = PolygonCanvas.ActualHeight / 10;
            //point 1
            Point pointOne = new Point(offWidth, offHeight);
            Ellipse eOne = CreatePointOnCanvas(pointOne);
            eOne.ToolTip = "e0";
            eOne.Name = "e0";
            //point 2
            Point pointTwo = new Point(PolygonCanvas.ActualWidth - offWidth, offHeight);
            Ellipse eTwo = CreatePointOnCanvas(pointTwo);
            eTwo.ToolTip = "e1";
            eTwo.Name = "e1";
            //point 3
            Point pointThree = new Point(PolygonCanvas.ActualWidth - offWidth, PolygonCanvas.ActualHeight - offHeight);
            Ellipse eThree = CreatePointOnCanvas(pointThree);
            eThree.ToolTip = "e2";
            eThree.Name = "e2";
            //point 4
            Point pointFour = new Point(offWidth, PolygonCanvas.ActualHeight - offHeight);
            Ellipse eFour = CreatePointOnCanvas(pointFour);
            eFour.ToolTip = "e3";
            eFour.Name = "e3";

            RemoveAllLines();
            CreateLine(eOne, eTwo);
            CreateLine(eTwo, eThree);
            CreateLine(eThree, eFour);
            CreateLine(eFour, eOne);
        }

        /// <summary>
        /// Walks the chain into a new collection. With no handles, EllipseList[0] throws, the
        /// exception is swallowed, and an empty collection is returned.
        /// </summary>
        private PointCollection GetPointsRecursive()
        {
            PointCollection pc = new PointCollection();
            try
            {
                l = 0;
                Ellipse start = EllipseList[0];
                Point startP = (start.Tag as EllipseStartAndEndLine).PointOfEllispe;
                this.GetPoints(start, pc);
            }
            catch (Exception)
            {
            }

            return pc;
        }

        /// <summary>
        /// Follows each handle's outgoing line to the next handle and recurses until the next one
        /// is named "e0". Each position is added after the recursive call returns, so points come
        /// out in reverse walking order. For e0 to e1 to e2 to e3 to e0 the result is e0, e3, e2,
        /// e1: the same polygon, listed in the opposite direction, still starting at e0.
        /// </summary>
        private void GetPoints(Ellipse startPoint, PointCollection ptCol)
        {
            //recursive till start loop is found.
            try
            {
                Ellipse next = ((startPoint.Tag as EllipseStartAndEndLine).StartLine.Tag as LineStartAndEndPoint).EndPoint;

                if ((l < EllipseList.Count) && (next.Name.Equals("e0") != true))
                {
                    GetPoints(next, ptCol);
                }

                //after obtaining recursively, repeat the steps, this is used to get points.
                ptCol.Add(new Point(Canvas.GetLeft(next), Canvas.GetTop(next)));
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Creates a handle, names it and sets its tooltip when a name is given, records its point
        /// and updates the center. It stores the point in the Tag, appends the handle to
        /// EllipseList, hooks drag and remove handlers, and adds it to the canvas. Lines are not
        /// created here; callers join handles with CreateLine.
        /// </summary>
        private Ellipse CreatePointOnCanvas(Point p, string Name = null)
        {
            Ellipse eOne = CreatePoint(p);
            if (Name != null)
            {
                eOne.Name = Name;
                //Overwrite tooltip method.
                eOne.ToolTip = Name;
            }
            PointList.Add(p);
            center = GetCenterPoint(PointList);
            (eOne.Tag as EllipseStartAndEndLine).PointOfEllispe = p;
            EllipseList.Add(eOne);

            eOne.MouseLeftButtonDown += Ellipse_MouseLeftButtonDown;
            eOne.MouseLeftButtonUp += Ellipse_MouseLeftButtonUp;
            eOne.MouseRightButtonDown += Ellipse_MouseRightButtonDown;
            eOne.Cursor = Cursors.Cross;

            PolygonCanvas.Children.Add(eOne);
            if (centerEllipse != null)
                PolygonCanvas.Children.Remove(centerEllipse);
            return eOne;
        }

        /// <summary>
        /// Canvas Left and Top are set to the point itself, so (10,20) is placed at (10,20).
        /// Lines attach to Left and Top, so they use the same position.
        /// </summary>
        private Ellipse CreatePoint(Point p, Brush FillBrush = null)
        {
            // Every handle gets a fresh EllipseStartAndEndLine in its Tag; CreateLine, dragging
            // and removal all read the handle's links from it.
            Ellipse eOne = new Ellipse();
            eOne.Tag = new EllipseStartAndEndLine();
            eOne.Fill = FillBrush == null ? Brushes.Black : FillBrush;
            eOne.Height = 5;
            eOne.Width = 5;
            Canvas.SetLeft(eOne, p.X);
            Canvas.SetTop(eOne, p.Y);
            eOne.Cursor = Cursors.Cross;
            return eOne;
        }

        /// <summary>
        /// Draws a red line from e1's Left/Top to e2's and stores both handles in the line's Tag.
        /// It then makes the line e1's outgoing StartLine and e2's incoming EndLine, overwriting
        /// any earlier link, which is how removing and splitting handles rewire the chain.
        /// </summary>
        private Line CreateLine(Ellipse e1, Ellipse e2, string Name = null)
        {

            Line line = new Line();
            if (Name != null)
                line.Name = Name;
            try
            {
                line.Stroke = Brushes.Red;
                line.StrokeThickness = 2;
                line.X1 = Canvas.GetLeft(e1);
                line.Y1 = Canvas.GetTop(e1);
                line.X2 = Canvas.GetLeft(e2);
                line.Y2 = Canvas.GetTop(e2);
                line.Tag = new LineStartAndEndPoint() { StartPoint = e1, EndPoint = e2 };

                line.PreviewMouseLeftButtonDown += Line_PreviewMouseLeftButtonDown;
                line.MouseEnter += Line_MouseEnter;
                line.MouseLeave += Line_MouseLeave;
                (e1.Tag as EllipseStartAndEndLine).StartLine = line;
                (e2.Tag as EllipseStartAndEndLine).EndLine = line;
                lineList.Add(line);
                PolygonCanvas.Children.Add(line);
            }
            catch (Exception ex)
            {
                ;
            }
            return line;
        }

        /// <summary>
        /// Removes a handle and bridges the gap. It refuses when three or fewer handles remain or
        /// when the handle is "e0", the anchor the point walk stops at. Example: in e0 to e1 to e2
        /// to e3, removing e2 draws e1 to e3; that new line becomes e1's StartLine and e3's
        /// EndLine, and the two old lines and e2 are then removed from the canvas and lists.
        /// </summary>
        private void Ellipse_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (EllipseList.Count <= 3)
                    return;
                Ellipse removingEllipse = sender as Ellipse;
                if (removingEllipse.Name.Equals("e0"))
                    return;
                Line StartLine = (removingEllipse.Tag as EllipseStartAndEndLine).StartLine;
                Line EndLine = (removingEllipse.Tag as EllipseStartAndEndLine).EndLine;
                StartLine.Stroke = Brushes.Yellow;
                EndLine.Stroke = Brushes.Green;


                Ellipse startLineStart = (StartLine.Tag as LineStartAndEndPoint).StartPoint;
                Ellipse nextEllipse = (StartLine.Tag as LineStartAndEndPoint).EndPoint;
                Ellipse previousEllipse = (EndLine.Tag as LineStartAndEndPoint).StartPoint;
                Ellipse endLineEnd = (EndLine.Tag as LineStartAndEndPoint).EndPoint;



                // The new line must exist before the old ones go, because CreateLine is what
                // relinks the neighbours' Tags to it.
                CreateLine(previousEllipse, nextEllipse, null);


                PolygonCanvas.Children.Remove(removingEllipse);
                PolygonCanvas.Children.Remove(StartLine);
                PolygonCanvas.Children.Remove(EndLine);

                lineList.Remove(StartLine);
                lineList.Remove(EndLine);
                EllipseList.Remove(removingEllipse);
            }
            catch (Exception ex)
            {
                ;
            }
        }

        /// <summary>
        /// Selects a handle for dragging, highlights it red and captures the mouse so moves are
        /// still received when the pointer leaves the 5x5 ellipse. Marking the event handled keeps
        /// it from reaching ancestor handlers that do not ask for handled events.
        /// </summary>
        private void Ellipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                SelectedPoint = sender as Ellipse;
                (sender as Ellipse).Fill = Brushes.Red;
                SelectedPointPoint = (SelectedPoint.Tag as EllipseStartAndEndLine).PointOfEllispe;
                (sender as Ellipse).CaptureMouse();
                e.Handled = true;
            }
            catch (Exception ex)
            {
                ;
            }

        }

        /// <summary>
        /// Ends the drag: clears the selection, restores the black fill and releases the capture
        /// taken on mouse down.
        /// </summary>
        private void Ellipse_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                SelectedPoint = null;
                (sender as Ellipse).Fill = Brushes.Black;
                SelectedPointPoint = null;
                (sender as Ellipse).ReleaseMouseCapture();
            }
            catch (Exception ex)
            {
                ;
            }

        }



        /// <summary>
        /// Restores a line's normal red stroke when the pointer leaves it.
        /// </summary>
        private void Line_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Line).Stroke = Brushes.Red;
        }

        /// <summary>
        /// Highlights a line in blue while the pointer is over it, showing that a click will split
        /// it.
        /// </summary>
        private void Line_MouseEnter(object sender, MouseEventArgs e)
        {
            Line line = sender as Line;
            if (line != null)
                line.Stroke = Brushes.Blue;
        }

        /// <summary>
        /// Splits the clicked line by inserting a dark blue handle at the click. The old start
        /// handle now leads to the new handle, and the new handle leads to the old end handle,
        /// because each CreateLine call replaces the matching link. The new handle is selected and
        /// captures the mouse, so the same press goes straight on into dragging it.
        /// </summary>
        private void Line_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                SelectedLine = sender as Line;
                Point curPos = e.GetPosition(PolygonCanvas);
                SelectedPointPoint = curPos;
                Ellipse e3 = CreatePointOnCanvas(curPos);
                e3.Fill = System.Windows.Media.Brushes.DarkBlue;
                Ellipse e1 = (SelectedLine.Tag as LineStartAndEndPoint).StartPoint;

                CreateLine(e1, e3);
                CreateLine(e3, (SelectedLine.Tag as LineStartAndEndPoint).EndPoint);
                SelectedPoint = e3;
                e3.CaptureMouse();
                PolygonCanvas.Children.Remove(SelectedLine);
            }
            catch (Exception ex)
            {

                ;
            }

        }

        /// <summary>
        /// Removes every line and ellipse child from the canvas and clears both lists. PointList is
        /// left as it is, so the center keeps earlier points.
        /// </summary>
        private void ClearShapes()
        {
            List<Line> llist = new List<Line>();
            List<Ellipse> elist = new List<Ellipse>();
            foreach (var child in PolygonCanvas.Children)
            {
                Line l = child as Line;
                if (l != null)
                {
                    llist.Add(l);
                }
                if (child is Ellipse ellipse)
                {
                    elist.Add(ellipse);
                }
            }
            foreach (var el in elist)
            {
                PolygonCanvas.Children.Remove(el);
            }
            foreach (var line in llist)
            {
                PolygonCanvas.Children.Remove(line);
            }

            EllipseList.Clear();
            lineList.Clear();
        }

        /// <summary>
        /// Removes every child of the canvas, not only handles and lines, and clears all three
        /// lists.
        /// </summary>
        private void ClearAll()
        {
            PolygonCanvas.Children.Clear();
            PointList.Clear();
            EllipseList.Clear();
            lineList.Clear();
        }

        /// <summary>
        /// Takes every Line off the canvas and clears lineList; ellipses stay where they are.
        /// </summary>
        private void RemoveAllLines()
        {
            List<Line> llist = new List<Line>();
            foreach (var child in PolygonCanvas.Children)
            {
                Line l = child as Line;
                if (l != null)
                {
                    llist.Add(l);
                }
            }

            foreach (var line in llist)
            {
                PolygonCanvas.Children.Remove(line);
            }
            lineList.Clear();
        }

        /// <summary>
        /// Averages the points. Example: (0,0), (4,0) and (4,2) give (8/3, 2/3). With an empty list
        /// n stays 0 and both coordinates come out as NaN.
        /// </summary>
        private Point GetCenterPoint(List<Point> pointList)
        {
            Point center = pointList.Aggregate(
                new { xSum = 0.0D, ySum = 0.0D, n = 0 },
                (acc, p) => new { xSum = p.X + acc.xSum, ySum = p.Y + acc.ySum, n = acc.n + 1 },
                acc => new Point(acc.xSum / acc.n, acc.ySum / acc.n)
            );
            return center;
        }

        #region compare points in order

        /// <summary>
        /// Reverse order of less, compared on the handles' canvas positions.
        /// </summary>
        private int greater(Ellipse a, Ellipse b)
        {
            return greater(new Point(Canvas.GetLeft(a), Canvas.GetTop(a)), new Point(Canvas.GetLeft(b), Canvas.GetTop(b)));
        }

        private int greater(Point a, Point b)
        {
            return -1 * less(a, b);
        }

        private int less(Ellipse a, Ellipse b)
        {
            return less(new Point(Canvas.GetLeft(a), Canvas.GetTop(a)), new Point(Canvas.GetLeft(b), Canvas.GetTop(b)));
        }

        /// <summary>
        /// Comparator for ordering points by angle around center: -1 means a comes first. Points at
        /// or right of the center come before points to its left. When both lie on the vertical
        /// line through the center, the sign of their y offsets decides. Otherwise the sign of the
        /// cross product decides, and collinear points put the farther one first. Example with
        /// center (0,0): a=(1,0) and b=(-1,0) return -1.
        /// </summary>
        private int less(Point a, Point b)
        {
            if (a.X - center.X >= 0 && b.X - center.X < 0)
                return -1;
            if (a.X - center.X < 0 && b.X - center.X >= 0)
                return 1;
            if (a.X - center.X == 0 && b.X - center.X == 0)
            {
                if (a.Y - center.Y >= 0 || b.Y - center.Y >= 0)
                {
                    if (a.Y > b.Y)
                        return -1;
                    return 1;
                }

                if (b.Y > a.Y)
                    return -1;
                return 1;
            }

            // compute the cross product of vectors(center -> a) x (center -> b)
            double det = (a.X - center.X) * (b.Y - center.Y) - (b.X - center.X) * (a.Y - center.Y);
            if (det < 0)
                return -1;
            if (det > 0)
                return 1;

            // points a and b are on the same line from the center
            // check which point is closer to the center
            double d1 = (a.X - center.X) * (a.X - center.X) + (a.Y - center.Y) * (a.Y - center.Y);
            double d2 = (b.X - center.X) * (b.X - center.X) + (b.Y - center.Y) * (b.Y - center.Y);

            if (d1 > d2)
                return -1;
            return 1;

        }

        #endregion

        #endregion

        #region Dispose

        /// <summary>
        /// Clears this control's bindings and unhooks the Loaded and SizeChanged handlers before
        /// the base class disposes.
        /// </summary>
        public override void Dispose()
        {
            System.Windows.Data.BindingOperations.ClearAllBindings(this);
            this.Loaded -= PolygonButtonControl_Loaded;
            PolygonCanvas.SizeChanged -= PolygonCanvas_SizeChanged;
            base.Dispose();
        }


        #endregion


    }
}
