/*
 * Edits a timer element. The constructor copies its delays, pulse duration, filter type, retrigger
 * flag and the inversion of its input and output into fields, and the getters and setters work on
 * those copies. Commit writes back each value that differs from the element through a validated
 * command. Times are kept as whole seconds and shown as hours, minutes and seconds. The setters
 * accept totals from 0 to 65535 seconds and throw outside that range.
 */
using System;
using LorviTor;
using Definitions;


namespace NorneRel
{
	public class TimerParameterEditorController : ParameterControllerBase
	{
		public TimerParameterEditorController(IElement timer):base(timer)
		{
			_timer = timer;
			InitializeFromElement(timer);
		}

		private void InitializeFromElement(IElement timer)
		{
			_name = timer.GetName();

			// Parameter values are strings. The delays and pulse duration are parsed as seconds
			// with Convert.ToInt32. The filter type is parsed as an enum member name, which
			// Enum.Parse matches case-sensitively. Retrigger is read in XML boolean form.
			_delayOff = Convert.ToInt32(timer.GetParameter(ParameterDefinitions.Timer.ParameterDelayOffName).Value);
			_delayOn = Convert.ToInt32(timer.GetParameter(ParameterDefinitions.Timer.ParameterDelayOnName).Value);
			_pulseDuration = Convert.ToInt32(timer.GetParameter(ParameterDefinitions.Timer.ParameterPulseDurationName).Value);
			_filterType = (ParameterDefinitions.Output.AdditionalBooleanSendTypes)Enum.Parse(typeof(ParameterDefinitions.Output.AdditionalBooleanSendTypes),timer.GetParameter(ParameterDefinitions.Timer.ParameterFilterTypeName).Value);

			_outputNegated = ((IElementPoint)timer.GetOutPoint(ParameterDefinitions.Timer.NameOfOut)).Inverted;
			_inputNegated = ((IElementPoint)timer.GetInPoint(ParameterDefinitions.Timer.NameOfIn)).Inverted;

			// This overwrites the true from the field initializer, so the element's value is what
			// the controller starts with.
			_retrigger = System.Xml.XmlConvert.ToBoolean(timer.GetParameter(
				ParameterDefinitions.Timer.ParameterRetriggerName).Value);
		}

		#region READ_FROM_CONTROLLER

		public void GetDelayOnValues(ref int hours,ref int minutes,ref int seconds)
		{
			TimeFromTotalSeconds(_delayOn,ref hours,ref minutes,ref seconds);
		}

		public void GetDelayOffValues(ref int hours,ref int minutes,ref int seconds)
		{
			TimeFromTotalSeconds(_delayOff,ref hours,ref minutes,ref seconds);
		}

		public void GetPulseDurationValues(ref int hours,ref int minutes,ref int seconds)
		{
			TimeFromTotalSeconds(_pulseDuration,ref hours,ref minutes,ref seconds);
		}

		protected void TimeFromTotalSeconds(int totalSeconds,ref int hours,ref int minutes,ref int seconds)
		{
			// Example: 3725 seconds gives 3725 / 3600 = 1 hour, (3725 - 3600) / 60 = 2 minutes and
			// 3725 % 60 = 5 seconds.
			hours = totalSeconds/(60*60);
			minutes = (totalSeconds-(hours*60*60))/60;
			seconds = totalSeconds%60;
		}

		#region setting

		public void NegateOutput(bool negated)
		{
			// Only the field changes here; Commit updates the element's points.
			if(_outputNegated != negated)
			{
				_outputNegated = negated;
			}
		}

		public void NegateInput(bool negated)
		{
			if(_inputNegated != negated)
			{
				_inputNegated = negated;
			}
		}

		public void SetRetriggerMode(bool retriggerActive)
		{
			_retrigger = retriggerActive;
		}

		/// <summary>
		/// Returns true if Out point is currently negatable.
		/// </summary>
		public bool CanNegateOutPoint()
		{
			IOutPoint outPoint = _timer.GetOutPoint(Definitions.ParameterDefinitions.Timer.NameOfOut);
			// The command is only validated, never executed. This asks whether inverting the out
			// point would pass, without changing it.
			IComand cSetNegation = LorviTor.LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(outPoint,true);
			return cSetNegation.Validate().Result == ComandResult.ResultEnum.Success;
		}

		public void SetFilterType(ParameterDefinitions.Output.AdditionalBooleanSendTypes newType)
		{
			if(newType != _filterType)
			{
				_filterType = newType;
			}
		}

		public ParameterDefinitions.Output.AdditionalBooleanSendTypes GetFilterType()
		{
			return _filterType;
		}

		public bool IsOutputNegated()
		{
			return _outputNegated;
		}

		public bool IsInputNegated()
		{
			return _inputNegated;
		}

		public bool IsRetriggerActive()
		{
			return _retrigger;
		}
		#endregion

		#endregion

		#region WRITE_TO_CONTROLLER
		
		/// <summary>
		/// A fixed value; it is not used by the range check the setters apply.
		/// </summary>
		public int GetMaximumAllowedHoursForDelay()
		{
			return 24;
		}

		#region can?

		public bool CanSetDelayOnToThis(int hours,int minutes,int seconds)
		{
			return DelayInsideValidRange(hours, minutes, seconds);
		}

		public bool CanSetDelayOffToThis(int hours,int minutes,int seconds)
		{
			return DelayInsideValidRange(hours, minutes, seconds);
		}

		public bool CanSetPulseDurationToThis(int hours,int minutes, int seconds)
		{
			return DelayInsideValidRange(hours, minutes, seconds);
		}

		private bool DelayInsideValidRange(int hours,int minutes,int seconds)
		{
			// Only the total is checked, so components may exceed their usual ranges or be
			// negative. For example, 0 h 90 min 0 s gives 5400 and passes, and 1 h -10 min 0 s
			// gives 3000 and passes.
			int totalInSeconds = (hours*(60*60))+(minutes*60)+seconds;
			
			// 65535 seconds is 18 h 12 min 15 s, so 19 h 0 min 0 s (68400 seconds) fails.
			if(totalInSeconds>=0 && totalInSeconds <= 65535)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		#endregion // can?

		#region set...

		public void SetDelayOnValue(int hours,int minutes,int seconds)
		{
			if(!CanSetDelayOnToThis(hours,minutes,seconds))
			{
				// The exception carries the total in seconds as its actual value. On success only
				// the field changes until Commit.
				throw new ArgumentOutOfRangeException("DelayOn",(hours*(60*60))+(minutes*60)+seconds,string.Format("value must be in range 0 to {0}",65535));
			}

			_delayOn = (hours*(60*60))+(minutes*60)+seconds;
		}

		public void SetPulseDurationValue(int hours,int minutes,int seconds)
		{
			// Every CanSet method delegates to DelayInsideValidRange, so this check gives the same
			// result as CanSetPulseDurationToThis.
			if(!CanSetDelayOnToThis(hours,minutes,seconds))
			{
				throw new ArgumentOutOfRangeException("PulseDuration",(hours*(60*60))+(minutes*60)+seconds,string.Format("value must be in range 0 to {0}",65535));
			}

			_pulseDuration = (hours*(60*60))+(minutes*60)+seconds;
		}

		public void SetDelayOffValue(int hours,int minutes,int seconds)
		{
			if(!CanSetDelayOnToThis(hours,minutes,seconds))
			{
				throw new ArgumentOutOfRangeException("DelayOff",(hours*(60*60))+(minutes*60)+seconds,string.Format("value must be in range 0 to {0}",65535));
			}

			_delayOff = (hours*(60*60))+(minutes*60)+seconds;
		}

		#endregion // set...
		
		#region execution

		public void Commit()
		{
			// Steps run in a fixed order: name, delay off, delay on, pulse duration, filter type,
			// retrigger, output inversion, input inversion. Each command executes right after its
			// own validation, so a failure throws after the earlier steps have already executed.
			CommitName();

			// delay off
			IParameter delayOffParameter = _timer.GetParameter(ParameterDefinitions.Timer.ParameterDelayOffName);
			// A command is made only when the staged value differs from the element's, so an
			// unchanged timer issues no commands beyond whatever CommitName does.
			if(_delayOff != Convert.ToInt32(delayOffParameter.Value))
			{
				// Seconds are written as a decimal integer string, the form Convert.ToInt32 parses
				// when reading.
				IComand setParameter = LorviTor.LogicRegistry.LogicComandFactory.CreateSetParameterComand(delayOffParameter,_delayOff.ToString());
				ComandResult theResult = setParameter.Validate();
				if(theResult.Result != ComandResult.ResultEnum.Success)
				{
					throw new ComandResultException(theResult);
				}
				setParameter.Do();
			}

			// delay on
			IParameter delayOnParameter = _timer.GetParameter(ParameterDefinitions.Timer.ParameterDelayOnName);
			if(_delayOn != Convert.ToInt32(delayOnParameter.Value))
			{
				IComand setParameter = LorviTor.LogicRegistry.LogicComandFactory.CreateSetParameterComand(delayOnParameter,_delayOn.ToString());
				ComandResult theResult = setParameter.Validate();
				if(theResult.Result != ComandResult.ResultEnum.Success)
				{
					throw new ComandResultException(theResult);
				}
				setParameter.Do();
			}
			// pulse duration
			IParameter pulseDurationParameter = _timer.GetParameter(ParameterDefinitions.Timer.ParameterPulseDurationName);
			if(_pulseDuration != Convert.ToInt32(pulseDurationParameter.Value))
			{
				IComand setParameter = LorviTor.LogicRegistry.LogicComandFactory.CreateSetParameterComand(pulseDurationParameter,_pulseDuration.ToString());
				ComandResult theResult = setParameter.Validate();
				if(theResult.Result != ComandResult.ResultEnum.Success)
				{
					throw new ComandResultException(theResult);
				}
				setParameter.Do();
			}

			// filter type
			IParameter filterTypeParameter = _timer.GetParameter(ParameterDefinitions.Timer.ParameterFilterTypeName);
			if(_filterType != (ParameterDefinitions.Output.AdditionalBooleanSendTypes)Enum.Parse(typeof(ParameterDefinitions.Output.AdditionalBooleanSendTypes),filterTypeParameter.Value))
			{
				// The enum member name is written, the same form Enum.Parse reads back.
				IComand setParameter = LorviTor.LogicRegistry.LogicComandFactory.CreateSetParameterComand(filterTypeParameter,_filterType.ToString());
				ComandResult theResult = setParameter.Validate();
				if(theResult.Result != ComandResult.ResultEnum.Success)
				{
					throw new ComandResultException(theResult);
				}
				setParameter.Do();
			}

			// retrigger
			IParameter retriggerParameter = _timer.GetParameter(ParameterDefinitions.Timer.ParameterRetriggerName);
			if(_retrigger != System.Xml.XmlConvert.ToBoolean(retriggerParameter.Value))
			{
				// XmlConvert.ToString writes true or false, which XmlConvert.ToBoolean reads back
				// on load.
				IComand setParameter = LorviTor.LogicRegistry.LogicComandFactory.CreateSetParameterComand(retriggerParameter,System.Xml.XmlConvert.ToString(_retrigger));
				ComandResult theResult = setParameter.Validate();
				if(theResult.Result != ComandResult.ResultEnum.Success)
				{
					throw new ComandResultException(theResult);
				}
				setParameter.Do();
			}


			// commit inversions
			IOutPoint outPoint = _timer.GetOutPoint(Definitions.ParameterDefinitions.Timer.NameOfOut);
			// Inversions are compared with the points' current Inverted values, not with the
			// values read at construction.
			if(_outputNegated != outPoint.Inverted)
			{
				IComand cSetNegate = LorviTor.LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(outPoint,_outputNegated);
				LorviTor.ComandResult resButton = cSetNegate.Validate();
			
				if (resButton.Result!=LorviTor.ComandResult.ResultEnum.Success)
					throw new LorviTor.ComandResultException(resButton);

				cSetNegate.Do();
			}
			IInPoint inPoint = _timer.GetInPoint(Definitions.ParameterDefinitions.Timer.NameOfIn);
			if(_inputNegated != inPoint.Inverted)
			{
				IComand cSetNegate = LorviTor.LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(inPoint,_inputNegated);
				LorviTor.ComandResult resButton = cSetNegate.Validate();
			
				if (resButton.Result!=LorviTor.ComandResult.ResultEnum.Success)
					throw new LorviTor.ComandResultException(resButton);

				cSetNegate.Do();
			}
		}

		public LorviTor.IElement Timer
		{
			get
			{
				return _timer;
			}
		}
		#endregion

		#endregion // WRITE_TO_CONTROLLER

		#region VARIABLES

		string _name;

		IElement _timer;
		/// <summary>
		/// Totals in whole seconds, as stored in the element's parameters.
		/// </summary>
		int _delayOn;
		int _delayOff;
		int _pulseDuration;

		ParameterDefinitions.Output.AdditionalBooleanSendTypes _filterType;

		bool _retrigger = true;

		bool _outputNegated;
		bool _inputNegated;
		#endregion // VARIABLES

	}
}
