/*
 * Keeps a logger list box scrolled to its newest entry. Item adds are debounced through a one-shot
 * 100 ms timer that scrolls to the last added item, and if adds keep arriving for more than a
 * second, the scroll happens at once. The list's ItemsSource is bound when the list box loads, to
 * LineColRev or LineCol depending on AppendOnTop, which also switches the auto-scrolling off.
 * firstTrigger marks the start of the current burst, and lastAddedObject is shared between the
 * adding path and the timer.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.ViewModelVisible.SpNetLogger;
using Sydefen.Definitions;
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Timers;


namespace Sydefen.ComponentProvider.ControlsVisible.WPF.SpNetLogger
{

  /// <summary>
  /// Interaktionslogik für SpNetLoggerControl.xaml
  /// </summary>
  public partial class SpNetLoggerControl : BasicControls.WPF.SydefenControl
  {
    SpNetLoggerViewModel vm;
    /// <summary>
    /// MaxValue means no burst is running; subtracting it from now gives a negative span, so the
    /// immediate-scroll test cannot pass.
    /// </summary>
    DateTime firstTrigger = DateTime.MaxValue;
    object lastAddedObject;
    System.Timers.Timer delayedScriptProcessingTimer;



    public SpNetLoggerControl(SydefenComponentViewModel ecvm) : base(ecvm)
    {
      InitializeComponent();
      vm = ecvm as SpNetLoggerViewModel;
      ((INotifyCollectionChanged)listBox.Items).CollectionChanged += SpNetLoggerControl_CollectionChanged;
    }

    private void SpNetLoggerControl_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      try
      {
        if (vm.AppendOnTop == true) return;

        if (e.Action == NotifyCollectionChangedAction.Add)
        {
          // Only adds are handled, and when one event carries several items, only the first is
          // kept.
          lastAddedObject = e.NewItems[0];
          SetupDelayedProcessingTimer(100); // 0.1 s
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }


    private void DoScrolling(object item)
    {
      if (item != null)
      {
        // Invoke moves the scroll onto the UI thread, because the timer's Elapsed handler runs on
        // a pool thread.
        base.Dispatcher.Invoke(new Action(() => { listBox.ScrollIntoView(item); }));
      }
    }
    /// <summary>
    /// Erzeugt einen delayedScriptProcessingTimer wenn nicht existent und startet ihn mit verzögerung
    /// </summary>
    /// <param name="delay"></param>
    /// <remarks>Falls das Timer vorher schon aktiv ist wird er verlängert, falls das erste Triggern mehr als 1s zurück liegt,
    /// wird das Scrollen gleich ohne Verzögerung ausgeführt</remarks>
    private void SetupDelayedProcessingTimer(int delay)
    {
      if (delayedScriptProcessingTimer == null)
      {
        // The timer is created on first use, so the interval from that first call applies to all
        // later calls.
        delayedScriptProcessingTimer = new Timer()
        {
          AutoReset = false,
          Enabled = false,
          Interval = delay,
        };
        delayedScriptProcessingTimer.Elapsed += DelayedScrollProcessingTimer_Elapsed; ;
      }

      lock (delayedScriptProcessingTimer)
      {
        try
        {
          // An idle timer starts a new burst; a running one is stopped so that re-enabling it
          // below restarts the 100 ms wait.
          if (delayedScriptProcessingTimer.Enabled == false)
          {
            this.firstTrigger = DateTime.Now;
          }
          else
          {
            delayedScriptProcessingTimer.Enabled = false;
          }

          // Example: adds every 50 ms keep restarting the wait until one arrives more than 1 s
          // after the burst began; that add scrolls immediately and leaves the timer stopped, so
          // the next add begins a new burst.
          if ((DateTime.Now - this.firstTrigger).TotalSeconds > 1)
          {
            firstTrigger = DateTime.MaxValue;
            DoScrolling(lastAddedObject);
          }
          else delayedScriptProcessingTimer.Enabled = true;
        }
        catch
        {
        }
      }
    }

    private void DelayedScrollProcessingTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      // Resetting firstTrigger ends the burst, so the next add starts a fresh one.
      firstTrigger = DateTime.MaxValue;
      DoScrolling(lastAddedObject);
    }


    private void ListBox_OnLoaded(object sender, RoutedEventArgs e)
    {
      // Set Binding!
      SetItemsSourceBinding();
    }

    private void SetItemsSourceBinding()
    {
      try
      {
        var viewModel = DataContext as SpNetLoggerViewModel;
        if (viewModel != null)
        {
          Binding myBinding = new Binding();
          myBinding.Source = viewModel;
          // The path is chosen once at load, so a later change of AppendOnTop does not switch the
          // bound collection.
          myBinding.Path = new PropertyPath(((viewModel.AppendOnTop) ? "LineColRev" : "LineCol"));
          myBinding.Mode = BindingMode.OneWay;
          myBinding.UpdateSourceTrigger = UpdateSourceTrigger.Default;
          BindingOperations.SetBinding(listBox, ItemsControl.ItemsSourceProperty, myBinding);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    public override void Dispose()
    {
      base.Dispose();
      this.SydefenComponentControlTemplate.Dispose();
      this.SydefenComponentControlTemplate = null;
    }
  }
}
