/*
 * Brings the plotter's channel view models and its two chart series collections into line with a
 * new list of channel models. Trim asks CompareList to update kept entries and their series in
 * place and to collect the entries to add and remove. Trim then applies those lists to OldList,
 * ChartSeries and DbChartSeries. An entry is linked to its series in both collections only through
 * the data series' Tag, which holds the GroupID for a group entry and the ChannelID for a channel
 * entry. GetRenderableSeriesViewModel builds each new series in the style chosen by the runtime
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using Sydefen.Definitions;
using Sydefen.Definitions.Plotter;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using Color = System.Windows.Media.Color;

namespace Sydefen.ComponentProvider.ViewModelVisible.Plotter
{
    /// <summary>
    /// Has no state of its own; every method is static and works only on the collections the caller
    /// passes in.
    /// </summary>
    public class PlotterChannelListTrimmer
    {
        /// <summary>
        /// CompareList must run first, because it also updates kept entries in place; additions are
        /// then applied before removals. Any exception is logged and swallowed, so a failure
        /// part-way leaves the collections partly changed, for example with an entry already in
        /// OldList but one of its series not yet added.
        /// </summary>
        public static void Trim(ICollection<PlotterChannel> NewList, ObservableCollection<PlotterChannelViewModel> OldList, ObservableCollection<IRenderableSeriesViewModel> ChartSeries, ObservableCollection<IRenderableSeriesViewModel> DbChartSeries, PlotterRunTimeSettingsViewModel PlotterRunTimeSettings, PlotterViewModel vm)
        {
            ObservableCollection<PlotterChannelViewModel> ItemsToAdd = new ObservableCollection<PlotterChannelViewModel>();
            ObservableCollection<PlotterChannelViewModel> ItemsToRemove = new ObservableCollection<PlotterChannelViewModel>();

            try
            {
                //Vergleich NewList, OldList, Chart und DBChart
                //Fill ItemsToUpdate, and ItemsToRemove, ItemsToAdd
                CompareList(NewList, OldList, ChartSeries, DbChartSeries, ItemsToAdd, ItemsToRemove, vm);

                //Zu Listen hinzufügen
                foreach (var item in ItemsToAdd)
                {
                    // For each added item, OldList, ChartSeries and DbChartSeries each grow by one
                    // entry, which keeps the three collections in step.
                    OldList.Add(item);
                    XyDataSeries<DateTime, double> ds  = new XyDataSeries<DateTime, double>();
                    if (item.IsGroupViewModel)
                    {
                        ds.SeriesName = item.Name;
                        ds.Tag = item.GroupID.ToString();
                    }
                    else
                    {
                        // A channel series shows its unit in brackets when one is set: Name
                        // "Pressure" with Unit "bar" gives "Pressure [bar]", and a null or empty
                        // unit gives just "Pressure".
                        ds.SeriesName = string.IsNullOrEmpty(item.Unit) ? item.Name : item.Name + " [" + item.Unit + "]";
                        // This tag is the only key used later to find the series again for updates
                        // and removal.
                        ds.Tag = item.ChannelID.ToString();
                    }
                    ChartSeries.Add(GetRenderableSeriesViewModel(ds, PlotterRunTimeSettings, item));

                    // The database chart gets its own data series, built the same way, so the two
                    // charts never share one series object.
                    XyDataSeries<DateTime, double> dsDB = new XyDataSeries<DateTime, double>();
                    if (item.IsGroupViewModel)
                    {
                        dsDB.SeriesName = item.Name;
                        dsDB.Tag = item.GroupID.ToString();
                    }
                    else
                    {
                        dsDB.SeriesName = string.IsNullOrEmpty(item.Unit) ? item.Name : item.Name + " [" + item.Unit + "]";
                        dsDB.Tag = item.ChannelID.ToString();
                    }
                    DbChartSeries.Add(GetRenderableSeriesViewModel(dsDB, PlotterRunTimeSettings, item));
                }

                //Aus Listen entfernen
                foreach (PlotterChannelViewModel itemToRemove in ItemsToRemove)
                {
                    OldList.Remove(itemToRemove);

                    // Matches on GroupID for a group entry and on ChannelID otherwise, and First
                    // throws when no live series has that tag.
                    string removeTag = itemToRemove.IsGroupViewModel ? itemToRemove.GroupID.ToString() : itemToRemove.ChannelID.ToString();
                    IRenderableSeriesViewModel removeSeries = ChartSeries.First(x => x.DataSeries.Tag.ToString() == removeTag);
                    ChartSeries.Remove(removeSeries);

                    // Unlike the live chart lookup above, this lookup tolerates a missing series
                    // in the database chart.
                    removeSeries = DbChartSeries.FirstOrDefault(x => x.DataSeries.Tag.ToString() == removeTag);
                    if (removeSeries != null)
                    {
                        DbChartSeries.Remove(removeSeries);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logging takes the place of rethrowing, so callers see no failure, and anything
                // changed before the exception stays changed.
                SimpleTrace.Error(ex.ToString());
            }

        }

        /// <summary>
        /// Only ItemsToAdd and ItemsToRemove are outputs; entries that stay are updated in place
        /// along with both of their series. New entries are not yet in OldList while removals are
        /// worked out, so an entry added in this call can never be marked for removal in the same
        /// call.
        /// </summary>
        private static void CompareList(ICollection<PlotterChannel> NewList, ObservableCollection<PlotterChannelViewModel> OldList, ObservableCollection<IRenderableSeriesViewModel> ChartSeries, ObservableCollection<IRenderableSeriesViewModel> DbChartSeries, ObservableCollection<PlotterChannelViewModel> ItemsToAdd, ObservableCollection<PlotterChannelViewModel> ItemsToRemove, PlotterViewModel vm)
        {
            #region Punkt 1 ItemsToUpdate ItemsToAdd

            foreach (PlotterChannel NewItem in NewList)
            {
                bool isinOld = false;
                // Only channel entries take part in this pass; group entries are matched by
                // GroupID in the group pass further down.
                var channels = OldList.Where(x => x.IsGroupViewModel == false);
                foreach (PlotterChannelViewModel OldItem in channels)
                {
                    if (OldItem.ChannelID == NewItem.ChannelID)
                    {
                        isinOld = true;
                        // Rebases the entry on the new model object; the flag passed here is
                        // always false, because only channel entries are searched.
                        OldItem.Update(NewItem, OldItem.IsGroupViewModel);
                        // First throws when the live chart has no series tagged with this
                        // ChannelID, and that ends the whole comparison through the catch in Trim.
                        IRenderableSeriesViewModel series = ChartSeries.First(x => x.DataSeries.Tag.ToString() == NewItem.ChannelID.ToString());
                        series.IsVisible = NewItem.ChannelVisible;
                        series.Stroke = NewItem.ChannelColor;
                        // IsDigitalLine is set only on line and mountain series; scatter and
                        // column series are left as they are.
                        bool isDigital = OldItem.ChannelType == PlotterChannelType.Digital;
                        if (series is LineRenderableSeriesViewModel)
                        {
                            ((LineRenderableSeriesViewModel)series).IsDigitalLine = isDigital;
                        }
                        else if (series is MountainRenderableSeriesViewModel)
                        {
                            ((MountainRenderableSeriesViewModel)series).IsDigitalLine = isDigital;
                        }

                        var seriesDB = DbChartSeries.First(x => x.DataSeries.Tag.ToString() == NewItem.ChannelID.ToString());
                        seriesDB.IsVisible = NewItem.ChannelVisible;
                        seriesDB.Stroke = NewItem.ChannelColor;
                        if (seriesDB is LineRenderableSeriesViewModel)
                        {
                            ((LineRenderableSeriesViewModel)seriesDB).IsDigitalLine = isDigital;
                        }
                        else if (seriesDB is MountainRenderableSeriesViewModel)
                        {
                            ((MountainRenderableSeriesViewModel)seriesDB).IsDigitalLine = isDigital;
                        }
                    }
                }
                if (!isinOld)
                {
                    // A new channel with no matching entry becomes a new channel entry; Trim
                    // builds its two series later.
                    ItemsToAdd.Add(PlotterChannelViewModel.Import(NewItem, vm));
                }
            }

            #region group
            // This second pass over NewList makes one group entry per distinct non-empty GroupID.
            // For example, three new channels in group G yield one group entry: the first adds it
            // to ItemsToAdd, and the next two find it there.
            foreach (PlotterChannel NewItem in NewList)
            {
                if (!NewItem.GroupID.Equals(Guid.Empty))
                {
                    var OldItem = OldList.FirstOrDefault(x => x.GroupID.Equals(NewItem.GroupID) && x.IsGroupViewModel);
                    if (OldItem == null)
                    {
                        // Also searching ItemsToAdd stops later channels of the same new group
                        // from adding duplicate group entries.
                        OldItem = ItemsToAdd.FirstOrDefault(x => x.GroupID.Equals(NewItem.GroupID) && x.IsGroupViewModel);
                        if (OldItem == null)
                        {
                            ItemsToAdd.Add(PlotterChannelViewModel.Import(NewItem, vm, true));
                        }                          
                    }
                    else if (OldItem.IsGroupViewModel)
                    {
                        // An existing group entry is updated once for each channel in its group,
                        // so the last channel in NewList with that GroupID decides its model,
                        // visibility and colour.
                        OldItem.Update(NewItem, OldItem.IsGroupViewModel);
                        IRenderableSeriesViewModel series = ChartSeries.First(x => x.DataSeries.Tag.ToString() == NewItem.GroupID.ToString());
                        series.IsVisible = NewItem.ChannelVisible;
                        // Group series use the group colour, not the channel colour.
                        series.Stroke = NewItem.GroupColor;
                        bool isDigital = OldItem.ChannelType == PlotterChannelType.Digital;
                        if (series is LineRenderableSeriesViewModel)
                        {
                            ((LineRenderableSeriesViewModel)series).IsDigitalLine = isDigital;
                        }
                        else if (series is MountainRenderableSeriesViewModel)
                        {
                            ((MountainRenderableSeriesViewModel)series).IsDigitalLine = isDigital;
                        }

                        var seriesDB = DbChartSeries.First(x => x.DataSeries.Tag.ToString() == NewItem.GroupID.ToString());
                        seriesDB.IsVisible = NewItem.ChannelVisible;
                        seriesDB.Stroke = NewItem.GroupColor;
                        if (seriesDB is LineRenderableSeriesViewModel)
                        {
                            ((LineRenderableSeriesViewModel)seriesDB).IsDigitalLine = isDigital;
                        }
                        else if (seriesDB is MountainRenderableSeriesViewModel)
                        {
                            ((MountainRenderableSeriesViewModel)seriesDB).IsDigitalLine = isDigital;
                        }
                    }
                }
            }
            #endregion


            #endregion


            #region Punkt 2 ItemsToRemove

            // A channel entry stays when some new channel has its ChannelID. A group entry is
            // matched by the ChannelID of the channel model it was last built from, and Update
            // runs again here with that matching model, keeping the entry's group flag.
            foreach (PlotterChannelViewModel OldItem in OldList)
            {
                bool isinNew = false;
                foreach (PlotterChannel NewItem in NewList)
                {
                    if (OldItem.ChannelID == NewItem.ChannelID)
                    {
                        isinNew = true;
                        OldItem.Update(NewItem, OldItem.IsGroupViewModel);
                    }
                }
                if (!isinNew)
                {
                    ItemsToRemove.Add(OldItem);
                }
            }
            #region group
            // A channel or group entry whose group no longer appears in NewList is also marked,
            // unless it is already listed.
            foreach (PlotterChannelViewModel OldItem in OldList)
            {
                if (!OldItem.GroupID.Equals(Guid.Empty))
                {
                    if (!NewList.Any(x => x.GroupID.Equals(OldItem.GroupID)) && !ItemsToRemove.Contains(OldItem))
                    {
                        ItemsToRemove.Add(OldItem);
                    }
                }
            }
            #endregion

            #endregion
        }


        /// <summary>
        /// Picks the series type from the first active diagram flag, in the order area, line,
        /// point, stripes, and falls back to a line series when none is active. Fill alpha differs
        /// by type: 50 for area, 20 for stripes and 255 for point markers. Curve thickness sets the
        /// stroke thickness, or the marker width and height for points.
        /// </summary>
        private static IRenderableSeriesViewModel GetRenderableSeriesViewModel(XyDataSeries<DateTime, double> ds, PlotterRunTimeSettingsViewModel PlotterRunTimeSettings, PlotterChannelViewModel item)
        {
            IRenderableSeriesViewModel rd = null;
            // Group entries use the group colour for fills and markers; ChannelColor gives the
            // same colour for them, because it also returns the group colour for group entries.
            var R = item.IsGroupViewModel ? item.GroupColor.R : item.ChannelColor.R;
            var G = item.IsGroupViewModel ? item.GroupColor.G : item.ChannelColor.G;
            var B = item.IsGroupViewModel ? item.GroupColor.B : item.ChannelColor.B;

            if (PlotterRunTimeSettings.DiagrammTypeAreaIsActive)
            {
                // The factory result is cast straight to the requested type, so the type passed in
                // and the cast must always match.
                rd = Sydefen.ComponentProvider.ViewModelVisible.Plotter.SciChartUtils.ViewModelsFactory.New(typeof(MountainRenderableSeriesViewModel), 0, ds);
                ((MountainRenderableSeriesViewModel)rd).Fill = new SolidColorBrush(Color.FromArgb(50, R, G, B));
                ((MountainRenderableSeriesViewModel)rd).IsDigitalLine = item.ChannelType == PlotterChannelType.Digital;
                ((MountainRenderableSeriesViewModel)rd).StrokeThickness = PlotterRunTimeSettings.CurveThickness;
            }
            else if (PlotterRunTimeSettings.DiagrammTypeLineIsActive)
            {
                rd = Sydefen.ComponentProvider.ViewModelVisible.Plotter.SciChartUtils.ViewModelsFactory.New(typeof(LineRenderableSeriesViewModel), 0, ds);
                ((LineRenderableSeriesViewModel)rd).IsDigitalLine = item.ChannelType == PlotterChannelType.Digital;
                ((LineRenderableSeriesViewModel)rd).StrokeThickness = PlotterRunTimeSettings.CurveThickness;
            }
            else if (PlotterRunTimeSettings.DiagrammTypePointIsActive)
            {
                rd = Sydefen.ComponentProvider.ViewModelVisible.Plotter.SciChartUtils.ViewModelsFactory.New(typeof(XyScatterRenderableSeriesViewModel), 0, ds);
                // Scatter points are ellipses whose width and height equal the curve thickness, so
                // a thickness of 3 gives 3 by 3 markers.
                var ems = new global::SciChart.Charting.Visuals.PointMarkers.EllipsePointMarker();
                ems.Fill = Color.FromArgb(255, R, G, B);
                ems.Height = PlotterRunTimeSettings.CurveThickness;
                ems.Width = PlotterRunTimeSettings.CurveThickness;
                ((XyScatterRenderableSeriesViewModel)rd).PointMarker = ems;

            }
            else if (PlotterRunTimeSettings.DiagrammTypeStripesIsActive)
            {
                rd = Sydefen.ComponentProvider.ViewModelVisible.Plotter.SciChartUtils.ViewModelsFactory.New(typeof(ColumnRenderableSeriesViewModel), 0, ds);
                ((ColumnRenderableSeriesViewModel)rd).Fill = new SolidColorBrush(Color.FromArgb(20, R, G, B));
                ((ColumnRenderableSeriesViewModel)rd).StrokeThickness = PlotterRunTimeSettings.CurveThickness;
            }
            else
            {
                rd = Sydefen.ComponentProvider.ViewModelVisible.Plotter.SciChartUtils.ViewModelsFactory.New(typeof(LineRenderableSeriesViewModel), 0, ds);
                ((LineRenderableSeriesViewModel)rd).IsDigitalLine = item.ChannelType == PlotterChannelType.Digital;
                ((LineRenderableSeriesViewModel)rd).StrokeThickness = PlotterRunTimeSettings.CurveThickness;
            }

            // Visibility comes from the view model's own ChannelVisible, not from the channel
            // model that CompareList reads when updating.
            rd.IsVisible = item.ChannelVisible;
            if (item.IsGroupViewModel)
            {
                rd.Stroke = item.GroupColor;
            }
            else
            {
                rd.Stroke = item.ChannelColor;
            }

            return rd;
        }

    }


}
