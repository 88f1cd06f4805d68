/*
 * Wraps one logic layout, kept both as a serialized string and as a parsed layout, and lets a host
 * edit it, list its inputs and outputs, and simulate it. The host sets the layout through
 * SetLayout or EditLayout, chooses EngineType, and sets the callbacks before StartRuntime.
 * StartRuntime builds a simulator from the parsed layout on demand and runs it on a cyclic or an
 * event-driven engine. After each simulation step, the output signals are sent to
 * IRuntimeCallback. Timer delays can be read or changed in three places: the parsed layout, the
 * running simulator, or a separately loaded layout graphic.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using Sydefen.Definitions.GraphicalLogic;
using Sydefen.Definitions.InputOutput;
using SELDATRO.RuntimeEngine;
using System.Drawing;
using SELDATRO.Editor.Interfaces;

namespace SydefenSELDATRO
{
	/// <summary>
	/// Holds all state per instance, so separate instances run separate layouts and engines.
	/// </summary>
	public class Access
	{
        /// <summary>
        /// handles on/off for getting new values
        /// </summary>
        private RenlaNor.SimulationValueEvaluator _valueEvaluator = new RenlaNor.SimulationValueEvaluator();

        /// <summary>
        /// Set by LoadLayoutGraphic and cleared by GetLayoutGraphic; it is separate from
        /// _currentLayout and the simulator.
        /// </summary>
        private SELDATRO.Editor.LayoutGraphic _graphic = null;
        /// <summary>
        /// Built lazily by CreateSimulator and set to null by StopRuntime, so the next StartRuntime
        /// builds it again from _currentLayout.
        /// </summary>
        private SELDATRO.RuntimeEngine.Simulator _simulator = null;
        /// <summary>
        /// Its keys are the ids of the layout's output elements; only the keys are read later, to
        /// choose which components to report.
        /// </summary>
        private SortedList _currentListOfOutputsForEngine = null;
        /// <summary>
        /// Only one of this field and _eventDrivenSimulator is set by a StartRuntime call,
        /// depending on the engine type at that moment.
        /// </summary>
        private SELDATRO.RuntimeEngine.ActiveSimulator _activeSimulator = null;
        private SELDATRO.RuntimeEngine.EventDrivenSimulator _eventDrivenSimulator = null;
        /// <summary>
        /// Null means the layout must be parsed again from _layoutXml the next time a simulator is
        /// built.
        /// </summary>
        private LorviTor.ILayout _currentLayout = null;
        private IRuntimeCallback _callback = null;
        /// <summary>
        /// Handed to Composer when the simulator is built; a later change to this field does not
        /// reach a simulator that already exists.
        /// </summary>
        private SELDATRO.RuntimeEngine.IRequestValue _requestValueCallback = null;
        /// <summary>
        /// Filled from the editor result in EditLayout or from the caller in SetLayout, and parsed
        /// by LoadLayoutFromXmlString.
        /// </summary>
        private string _layoutXml = null;
        private  RuntimeEngineTypes _engineType = RuntimeEngineTypes.EventDriven;

        public enum RuntimeEngineTypes
        {
            EventDriven,    // Not Cyclic
            Cyclic,
            // the names the hosts use: the sorted layout runs event driven, the unsorted one cyclic
            Automatic = EventDriven,
            Ghost = EventDriven,
            IPCLayout = Cyclic
        }


		public Access() {}
		/// <summary>
		/// Opens the editor on the current string and tells it whether the engine is event driven.
		/// Only OK replaces both the string and the parsed layout. An existing simulator keeps the
		/// old layout until StopRuntime clears it.
		/// </summary>
		public DialogResult EditLayout(bool SortAutomatic)
		{
			TeldeDor.LayoutForm.EditorResult result = TeldeDor.LayoutForm.StartEditor(_layoutXml, _engineType == RuntimeEngineTypes.EventDriven, SortAutomatic);

			if (result.DialogResult == DialogResult.OK)
			{
				_layoutXml = result.Base64EncodedLayout;
				_currentLayout = result.Layout;
			}
			return result.DialogResult;
		}

		/// <summary>
		/// calculationIntervall is used only by the cyclic engine. If no simulator exists,
		/// CreateSimulator calls StopRuntime, so a set callback first gets RuntimeStopped and then
		/// RuntimeStarted.
		/// </summary>
		public void StartRuntime(TimeSpan calculationIntervall, bool bWithUI)
		{
			if (_simulator == null)
			{
				CreateSimulator(bWithUI);
			}

			// Each call adds one more subscription; StopRuntime removes one.
			_simulator.SimulationStepCompleted += new EventHandler(_simulator_SimulationStepCompleted);
			if ( _engineType == RuntimeEngineTypes.Cyclic )
			{
				_activeSimulator = ActiveSimulator.Create(_simulator, null, null, calculationIntervall);
				_activeSimulator.StartEngine();
			}
			else
			{
				_eventDrivenSimulator = new EventDrivenSimulator(_simulator);
				_eventDrivenSimulator.StartEngine();
			}

			if (_callback != null)
			{
				_callback.RuntimeStarted();
			}
		}

		/// <summary>
		/// A cyclic engine is stopped and disposed only while it is alive; the event-driven engine
		/// is just dropped. The callback gets RuntimeStopped even when nothing was running.
		/// </summary>
		public void StopRuntime()
		{
			if (_activeSimulator != null)
			{
				if (_activeSimulator.IsAlive)
				{
					_activeSimulator.StopEngine();
					_activeSimulator.Dispose();
				}
				_activeSimulator = null;
			}
			if (_eventDrivenSimulator != null)
			{
				_eventDrivenSimulator = null;
			}
			if (_simulator != null)
			{
				// A new delegate instance removes the earlier subscription because delegates
				// compare equal by target and method.
				_simulator.SimulationStepCompleted -= new EventHandler(_simulator_SimulationStepCompleted);
				_simulator = null;
			}

			if (_callback != null)
			{
				_callback.RuntimeStopped();
			}
		}

		/// <summary>
		/// Needs a parsed layout. Activator elements are added as Boolean inputs with the last flag
		/// set to true. SortedList.Add throws if an activator id is already in the list.
		/// </summary>
		public SortedList ListOfInputs
		{
			get 
			{
				SortedList foundInputs = this.GetListOfElementsFromCurrentLayoutByType(Definitions.TemplateDefinitions.ElementTypes.Input, Definitions.ParameterDefinitions.Input.ParameterDataTypeName);
				foreach (LorviTor.IElement element in this._currentLayout.GetElements())
				{
					if (element.TemplateId == Definitions.TemplateDefinitions.TemplateIdActivator)
					{
						foundInputs.Add(element.GetId(), new InOutInfo(element.GetId(), TypeCode.Boolean, element.GetName(), true));
					}
				}
				return foundInputs;
			}
		}

		public SortedList ListOfOutputs
		{
			get 
			{
				return GetListOfElementsFromCurrentLayoutByType(Definitions.TemplateDefinitions.ElementTypes.Output, Definitions.ParameterDefinitions.Output.ParameterDataTypeName);
			}
		}

		public LorviTor.ILayout currentLayout
		{
			get { return _currentLayout; }
		}

		/// <summary>
		/// Elements are classified by template id. The data type parameter is parsed
		/// case-insensitively as a TypeCode name, so "boolean" gives TypeCode.Boolean. An unknown
		/// name makes Enum.Parse throw. Because the keys are element ids, the result is ordered by
		/// id.
		/// </summary>
		private SortedList GetListOfElementsFromCurrentLayoutByType(Definitions.TemplateDefinitions.ElementTypes type, string dataTypeName)
		{
			SortedList foundElements = new SortedList();
			foreach (LorviTor.IElement element in this._currentLayout.GetElements())
			{
				if (Definitions.TemplateDefinitions.GetElementTypeFromTemplateId(element.TemplateId) == type)
				{
					TypeCode dataType = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(dataTypeName).Value, true);
					foundElements.Add(element.GetId(), new InOutInfo(element.GetId(), dataType, element.GetName(), false));
				}
			}
			return foundElements;
		}

		#region "Funktionen zum Zugriff auf die Runtime"
		/// <summary>
		/// Throws ArgumentException unless the element's component is an input. The event-driven
		/// path uses the engine created by StartRuntime, so it needs a started runtime. The cyclic
		/// path only needs the simulator.
		/// </summary>
		public void TriggerValue(ulong elementID, SELDATRO.RuntimeEngine.Value newValue)
		{
			if (!(_simulator.InElementComponents[elementID] is SELDATRO.RuntimeEngine.IInputComponent))
			{
				throw new ArgumentException(String.Format("Element with ID={0} is not an input component",elementID), "elementID");
			}

			// The decision whether to trigger synchronous or asynchronous is based on the engine type
			if ( _engineType == RuntimeEngineTypes.Cyclic )
			{
				((SELDATRO.RuntimeEngine.IInputComponent)_simulator.InElementComponents[elementID]).Trigger(newValue);
			}
			else
			{
				this._eventDrivenSimulator.TriggerValue(elementID, newValue);
			}
		}
		#endregion

		#region "Funktionen zum Zugriff auf den Editor mit Hilfe der Runtime"
		/// <summary>
		/// Changes only the parameter in the parsed layout, stored as a decimal string of seconds;
		/// SetTimerValue also updates the running TimerCalculator. This method does nothing when no
		/// layout is parsed or when tdt matches no case.
		/// </summary>
		public void SetTimerEditorValue(ulong ulTimerID, int nSeconds, TimerDelayType tdt)
		{
			if (_currentLayout != null)
			{
				foreach (LorviTor.IElement element in this._currentLayout.GetElements())
				{
					if (element.GetId() == ulTimerID)
					{
						switch (tdt)
						{
							case TimerDelayType.OnDelay:
								element.SetParameterValue(Definitions.ParameterDefinitions.Timer.ParameterDelayOnName, nSeconds.ToString());
								break;

							case TimerDelayType.OffDelay:
								element.SetParameterValue(Definitions.ParameterDefinitions.Timer.ParameterDelayOffName, nSeconds.ToString());
								break;

							case TimerDelayType.Pulse:
								element.SetParameterValue(Definitions.ParameterDefinitions.Timer.ParameterPulseDurationName, nSeconds.ToString());
								break;
						}
					}
				}
			}
		}
		#endregion

		#region "Funktionen zum Zugriff auf die Runtime mit Hilfe des Editors"
		/// <summary>
		/// Searches the simulator's components for a DelayComponent with the given id and writes
		/// both its element parameter and its TimerCalculator, so the two stay the same. The cast
		/// throws if the strategy is not a TimerCalculator, and the method does nothing without a
		/// simulator.
		/// </summary>
		public void SetTimerValue(ulong ulTimerID, int nSeconds, TimerDelayType tdt)
		{
			if (_simulator != null)
			{
				IEnumerator enumerator = _simulator.Components.GetEnumerator();
				while (enumerator.MoveNext())
				{
					SELDATRO.RuntimeEngine.Component component = (SELDATRO.RuntimeEngine.Component)enumerator.Current;
					if (component is SELDATRO.RuntimeEngine.DelayComponent)
					{
						SELDATRO.RuntimeEngine.DelayComponent delay = (SELDATRO.RuntimeEngine.DelayComponent)component;
						if (delay.Element.GetId() == ulTimerID)
						{
							SELDATRO.RuntimeEngine.TimerCalculator timer = (SELDATRO.RuntimeEngine.TimerCalculator)delay.Strategy;
							switch (tdt)
							{
								case TimerDelayType.OnDelay:
									delay.Element.SetParameterValue(Definitions.ParameterDefinitions.Timer.ParameterDelayOnName, nSeconds.ToString());
									timer.DelayOn = nSeconds;
									break;

								case TimerDelayType.OffDelay:
									delay.Element.SetParameterValue(Definitions.ParameterDefinitions.Timer.ParameterDelayOffName, nSeconds.ToString());
									timer.DelayOff = nSeconds;
									break;

								case TimerDelayType.Pulse:
									delay.Element.SetParameterValue(Definitions.ParameterDefinitions.Timer.ParameterPulseDurationName, nSeconds.ToString());
									timer.DelayPulse = nSeconds;
									break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads from the element parameter, not from the calculator. It returns 0 when there is no
		/// simulator, no matching timer, or no matching tdt. Convert.ToInt32 throws FormatException
		/// if the stored text is not numeric.
		/// </summary>
		public int GetTimerValue(ulong ulTimerID, TimerDelayType tdt)
		{
			int nInt = 0;

			if (_simulator != null)
			{
				IEnumerator enumerator = _simulator.Components.GetEnumerator();
				while (enumerator.MoveNext())
				{
					SELDATRO.RuntimeEngine.Component component = (SELDATRO.RuntimeEngine.Component)enumerator.Current;
					if (component is SELDATRO.RuntimeEngine.DelayComponent)
					{
						SELDATRO.RuntimeEngine.DelayComponent delay = (SELDATRO.RuntimeEngine.DelayComponent)component;
						if (delay.Element.GetId() == ulTimerID)
						{
							SELDATRO.RuntimeEngine.TimerCalculator timer = (SELDATRO.RuntimeEngine.TimerCalculator)delay.Strategy;
							switch (tdt)
							{
								case TimerDelayType.OnDelay:
									nInt = Convert.ToInt32(delay.Element.GetParameter(Definitions.ParameterDefinitions.Timer.ParameterDelayOnName).Value);
									break;

								case TimerDelayType.OffDelay:
									nInt = Convert.ToInt32(delay.Element.GetParameter(Definitions.ParameterDefinitions.Timer.ParameterDelayOffName).Value);
									break;

								case TimerDelayType.Pulse:
									nInt = Convert.ToInt32(delay.Element.GetParameter(Definitions.ParameterDefinitions.Timer.ParameterPulseDurationName).Value);
									break;
							}
						}
					}
				}
			}
			return nInt;
		}

		/// <summary>
		/// Appends to the caller's list without clearing it, and only for elements with the timer
		/// template id.
		/// </summary>
		public void GetTimerIdsForCurrentLayout(TimerElementDescriptionList alTimerIds)
		{
			foreach (LorviTor.IElement element in this._currentLayout.GetElements())
			{
				if (element.TemplateId == Definitions.TemplateDefinitions.TemplateIdTimer)
				{
					TimerElementDescription timerElementDescription = new TimerElementDescription();
					timerElementDescription.Name = element.GetName();
					timerElementDescription.TimerID = element.GetId();
					alTimerIds.Add(timerElementDescription);
				}
			}
		}
		#endregion

		#region "Funktionen für die Runtime-Logik"
		/// <summary>
		/// Stores default values of the types of all outputs for later
		/// notification.
		/// </summary>
		private void LoadListOfOutputsForValues()
		{
			// Rebuilt each time a simulator is created, by parsing the output list from the layout
			// again; each value is the default for that output's type.
			this._currentListOfOutputsForEngine = SortedList.Synchronized(new SortedList());
			foreach (InOutInfo infoObject in this.ListOfOutputs.Values)
			{
				this._currentListOfOutputsForEngine.Add(infoObject.ID, SELDATRO.RuntimeEngine.Value.CreateDefault(infoObject.DataType));
			}
		}

		/// <summary>
		/// Builds a new sorted list of current output signals keyed by element id on each call, so
		/// the receiver can keep it.
		/// </summary>
		private void SimulationStepPerformed()
		{
			// notify the listener of the results
			SortedList results = new SortedList();
			foreach (ulong id in this._currentListOfOutputsForEngine.Keys)
			{
				// The cast requires every listed output id to map to an IOutputComponent in the
				// simulator.
				SELDATRO.RuntimeEngine.Signal  signal = ((SELDATRO.RuntimeEngine.IOutputComponent) (this._simulator.OutElementComponents[id])).CurrentSignal;
				results.Add(id, signal);
			}

			if (this._callback != null)
			{
				this._callback.CalculationStepPerformed(results);
			}
		}
		#endregion

		#region "Funktionen für den Editor"
		public void LoadLayoutGraphic(string sLayout, bool bWithUI)
		{
			// GetTempFileName creates the file, which is empty until the layout is written to it.
			string sTempFileName = System.IO.Path.GetTempFileName();

			// get template file name in the same directory as the executable file
			string dir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
			string templateSource = System.IO.Path.Combine(dir, "Templates.xml");

			// load templates from file
			RenlaNor.UIFramework.Startup(templateSource, bWithUI);

			// Created empty; a null or empty sLayout leaves it empty.
			this._graphic = new SELDATRO.Editor.LayoutGraphic((string)null, (IGraphicalElementContent) new RenlaNor.GraphicElementContent());
			if (sLayout != null && sLayout != "")
			{
				using (System.IO.StreamWriter sw = System.IO.File.CreateText(sTempFileName))
				{
					sw.Write(sLayout);
				}
				this._graphic.LoadLayoutFromFile(sTempFileName);
			}
		}

		/// <summary>
		/// Works on the graphic's own logic layout, not on _currentLayout or the simulator; it does
		/// nothing when no graphic is loaded.
		/// </summary>
		public void SetTimerValueInLayoutGraphic(ulong ulTimerID, int nSeconds, TimerDelayType tdt)
		{
			if (_graphic != null)
			{
				foreach (LorviTor.IElement element in _graphic.LogicLayout.GetElements())
				{
					if (element.GetId() == ulTimerID)
					{
						switch (tdt)
						{
							case TimerDelayType.OnDelay:
								element.SetParameterValue(Definitions.ParameterDefinitions.Timer.ParameterDelayOnName, nSeconds.ToString());
								break;

							case TimerDelayType.OffDelay:
								element.SetParameterValue(Definitions.ParameterDefinitions.Timer.ParameterDelayOffName, nSeconds.ToString());
								break;

							case TimerDelayType.Pulse:
								element.SetParameterValue(Definitions.ParameterDefinitions.Timer.ParameterPulseDurationName, nSeconds.ToString());
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Saves the graphic, reads it back as text, shuts down the UI framework and drops the
		/// graphic, so a second call returns an empty string until LoadLayoutGraphic runs again.
		/// Any exception is swallowed. If saving fails, the graphic and the framework stay as they
		/// were.
		/// </summary>
		public string GetLayoutGraphic()
		{
			string buffer = String.Empty;
			try
			{
				if (this._graphic != null)
				{
					string tempFileName = System.IO.Path.GetTempFileName();
					this._graphic.SaveLayoutToFile(tempFileName);
					buffer = this.ReadLayoutFromFile(tempFileName);
					RenlaNor.UIFramework.Shutdown();
					_graphic = null;
					System.IO.File.Delete(tempFileName);
				}
			}
			catch (Exception)
			{
			}
			return buffer;
		}
		#endregion

		/// <summary>
		/// Serializes the parsed layout rather than returning _layoutXml, so edits made by
		/// SetTimerEditorValue appear here but not in GetLayout. A failure to delete the temp file
		/// is ignored.
		/// </summary>
		public string GetLayoutAsXml()
		{
			string sTempFile = System.IO.Path.GetTempFileName();
			LorviTor.ILayoutLoader saver = new GarroNix.SELDATROLoader.XmlLayoutLoader(sTempFile);
			saver.Save(this._currentLayout);
			string layoutXml = this.ReadLayoutFromFile(sTempFile);
			try
			{
				System.IO.File.Delete(sTempFile);
			}
			catch (Exception)
			{
			}
			return layoutXml;
		}

		/// <summary>
		/// Writes the parsed layout straight to the caller's path.
		/// </summary>
		public void SaveLayoutToFile(string sFile)
		{
			LorviTor.ILayoutLoader saver = new GarroNix.SELDATROLoader.XmlLayoutLoader(sFile);
			saver.Save(this._currentLayout);
		}

		/// <summary>
		/// Returns an empty string on any read failure, so callers cannot tell a failed read from
		/// an empty file.
		/// </summary>
		private string ReadLayoutFromFile(string sFile)
		{
			string buffer = string.Empty;
			try
			{
				using(System.IO.StreamReader file = new System.IO.StreamReader(sFile))
				{
					buffer = file.ReadToEnd();
				}
			}
			catch (Exception)
			{
			}
			return buffer;
		}

		private void OnDemandLoadLayout(bool bWithUI)
		{
			// Parses only when nothing is cached; SetLayout clears the cache to force a new parse.
			if (this._currentLayout == null)
			{
				this._currentLayout = LoadLayoutFromXmlString(this._layoutXml, bWithUI);
			}
		}

		/// <summary>
		/// Writes the string to a temp file and starts the UI framework with Templates.xml from the
		/// assembly's folder before the loader reads the file. The finally block deletes the temp
		/// file even when loading throws.
		/// </summary>
		private LorviTor.ILayout LoadLayoutFromXmlString(string layoutAsString, bool bWithUI)
		{
			string tempLayoutFile = System.IO.Path.GetTempFileName();
			try
			{
				//write the layout into a file
				using (System.IO.StreamWriter sw = System.IO.File.CreateText(tempLayoutFile))
				{
					sw.Write(layoutAsString);
				}

				// get template file name in the same directory as the executable file
				string dir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				string templateSource = System.IO.Path.Combine(dir, "Templates.xml");

				// load templates from file
				RenlaNor.UIFramework.Startup(templateSource, bWithUI);

				GarroNix.SELDATROLoader.XmlLayoutLoader loader = new GarroNix.SELDATROLoader.XmlLayoutLoader(tempLayoutFile);
				return loader.Load();
			}
			finally
			{
				if (System.IO.File.Exists(tempLayoutFile))
				{
					System.IO.File.Delete(tempLayoutFile);
				}
			}
		}

		#region "RequestVauleFor"
		/// <summary>
		/// The value evaluator is asked with the point (0,0). When it supplies no value, the method
		/// returns the default value for the input's data type.
		/// </summary>
		public Value RequestValueFor(ulong elementId)
		{
			// we only need to request input values
            IInputComponent input = this._simulator.InElementComponents[elementId] as IInputComponent;
            Value newValue = default(Value);
            if (this._valueEvaluator.QueryNewValueFor(input, new Point(0, 0), out newValue))
            {
                return newValue;
            }
            else
            {
                return Value.CreateDefault(input.DataType);
            }
			
		}
		#endregion

		/// <summary>
		/// Order matters here. The layout is parsed first, and a null layout throws
		/// NotSupportedException. StopRuntime then discards old engines, the simulator of the
		/// current engine type is built, and only then is the output list filled, because step
		/// notifications read its keys.
		/// </summary>
		private void CreateSimulator(bool bWithUI)
		{
			OnDemandLoadLayout(bWithUI);

			if (_currentLayout == null)
			{
				throw new System.NotSupportedException("no layout to create simulator");
			}

			StopRuntime();

			Composer composer = new Composer(_currentLayout, _requestValueCallback);

			if ( _engineType == RuntimeEngineTypes.Cyclic )
			{
				_simulator = composer.CreateSimulator(false);
			}
			else
			{
				_simulator = composer.CreateEventDrivenSimulator();
			}
			this.LoadListOfOutputsForValues();
		}

		#region "Properties"
		/// <summary>
		/// Write-only; when it is null, start, stop and step notifications are skipped.
		/// </summary>
		public IRuntimeCallback RuntimeCallback
		{
			set { _callback = value; }
		}

		public IRequestValue RequestValueCallback
		{
			get { return _requestValueCallback; }
			set { _requestValueCallback = value; }
		}

		public string GetLayout()
		{
			return _layoutXml;
		}

		/// <summary>
		/// Replaces the string, clears the parsed layout and builds a new simulator at once with
		/// the UI flag false, which also stops any running engine. A later StartRuntime reuses this
		/// simulator.
		/// </summary>
		public void SetLayout(string sLayout, bool bWithUI)
		{
			_layoutXml = sLayout;
			_currentLayout = null;

			CreateSimulator(false);
		}


		/// <summary>
		/// The runtime is stopped only when the value really changes, so the next StartRuntime
		/// builds a simulator of the new kind.
		/// </summary>
		public RuntimeEngineTypes EngineType
		{
			get { return _engineType; }
			set 
			{
				if ( value != _engineType )
					StopRuntime();

				_engineType = value;
			}
		}
		#endregion

		/// <summary>
		/// Updates the callback with the results of the current simulation (set with the simulator)
		/// </summary>
		private void NotifyClient()
		{
			// Runs on each simulation step and reports every listed output's current signal, keyed
			// by element id.
			SortedList results = new SortedList();
			foreach (ulong elementId in this._currentListOfOutputsForEngine.Keys)
			{
				SELDATRO.RuntimeEngine.Signal  signal = ((SELDATRO.RuntimeEngine.IOutputComponent) (this._simulator.OutElementComponents[elementId])).CurrentSignal;
				results.Add(elementId, signal);
			}

			if (_callback != null)
			{
				_callback.CalculationStepPerformed(results);
			}
		}

		#region ISimulatorCallback Members

		/// <summary>
		/// Subscribed in StartRuntime; forwards each completed step to NotifyClient.
		/// </summary>
		private void _simulator_SimulationStepCompleted(object sender, EventArgs e)
		{
			NotifyClient();
		}

		#endregion

		/// <summary>
		/// Enables or disables all tracing / debug output (switches off logging framework)
		/// </summary>
		/// <param name="bEnable">Flag indicating whether tracing should be enabled or disabled.</param>
		public void EnableLogging(bool bEnable)
		{
			// Sets the shared log service level to Verbose or Off, which affects all logging
			// through it, not only this instance.
			if (bEnable)
			{
				LoggingFramework.LogService.Log.SetLogLevel(System.Diagnostics.TraceLevel.Verbose);
			}
			else
			{
				LoggingFramework.LogService.Log.SetLogLevel(System.Diagnostics.TraceLevel.Off);
			}
		}
	}
}
