/*
 * Turns a configurable set of named input values into named output values by running parser code
 * that is compiled from the component's code data. InitDynamicProperties registers one shared
 * property per input entry, wired to InputReceived, and one per output entry. TurnOn compiles the
 * parser on a background task. Each received input is stored in _InputValues, Parse fills the ht
 * table, and SendValues routes every key of ht to the output whose entry name matches it. When
 * RestoreNet is set, TurnOff saves the inputs as a runtime value, and the next TurnOn restores
 * them and runs one parse.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Multiconverter;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.Multiconverter
{
	public class MulticonverterComponent : SydefenComponent
	{
		/// <summary>
		/// Null until a compile succeeds. InputReceived drops inputs while it is null, and a failed
		/// compile in TriggerParserCodeData sets it back to null.
		/// </summary>
		private ConverterParser _Parser;

		private MulticonverterCodeData _CodeData = new MulticonverterCodeData();

		/// <summary>
		/// Latest value per input name, keyed by shared property name. InitDynamicProperties seeds
		/// each input name with null.
		/// </summary>
		private Hashtable _InputValues = new Hashtable();

		/// <summary>
		/// Output names in entry-list order, passed to Parse on live inputs but not on the restore
		/// parse.
		/// </summary>
		private List<string> OutputNames = new List<string>();

		private string _LastCompilationError = string.Empty;

		/// <summary>
		/// Output table reused across parses. InputReceived clears it only when RestoreNet is
		/// false, so with RestoreNet set, earlier outputs stay and are resent.
		/// </summary>
		private Hashtable ht = new Hashtable();

		private bool IsRestored;

		public MulticonverterInputEntryList MulticonverterInputEntryList
		{
			get
			{
				return (MulticonverterInputEntryList)base.GetValue("MulticonverterInputEntryList");
			}
			set
			{
				base.SetValue("MulticonverterInputEntryList", value);
			}
		}

		public MulticonverterOutputEntryList MulticonverterOutputEntryList
		{
			get
			{
				return (MulticonverterOutputEntryList)base.GetValue("MulticonverterOutputEntryList");
			}
			set
			{
				base.SetValue("MulticonverterOutputEntryList", value);
			}
		}

		public MulticonverterCodeData ParserCodeData
		{
			get
			{
				return (MulticonverterCodeData)base.GetValue("ParserCodeData");
			}
			set
			{
				base.SetValue("ParserCodeData", value);
			}
		}

		public string PwdCrypted
		{
			get
			{
				return (string)base.GetValue("PwdCrypted");
			}
			set
			{
				base.SetValue("PwdCrypted", value);
			}
		}

		public AuthPwd Pwd
		{
			get
			{
				return (AuthPwd)base.GetValue("Pwd");
			}
			set
			{
				base.SetValue("Pwd", value);
			}
		}

		public bool RestoreNet
		{
			get
			{
				return (bool)base.GetValue("RestoreNet");
			}
			set
			{
				base.SetValue("RestoreNet", value);
			}
		}

		public MulticonverterComponent()
		{
			// Default code data holds an empty Parse override in two language forms, with the same
			// parameters as the _Parser.Parse calls below. InitStaticProperties uses it as the
			// default for ParserCodeData.
			_CodeData = new MulticonverterCodeData("public override void Parse( string sInputName, Hashtable htInputValues, Hashtable htOutputValues, System.Collections.Generic.List<string> OutputNames = null )\r\n{\r\n}\r\n", "Public Overrides Sub Parse(ByVal sInputName As String, ByVal htInputValues As Hashtable, ByVal htOutputValues As Hashtable, Optional ByVal OutputNames As System.Collections.Generic.List(Of String) = Nothing)\r\n\r\nEnd Sub\r\n");
		}

		public override void InitStaticProperties()
		{
			base.InitStaticProperties();
			AddProperty("MulticonverterInputEntryList", typeof(MulticonverterInputEntryList), 0, new MulticonverterInputEntryList());
			AddProperty("ParserCodeData", typeof(MulticonverterCodeData), 0, _CodeData);
			AddProperty("MulticonverterOutputEntryList", typeof(MulticonverterOutputEntryList), 0, new MulticonverterOutputEntryList());
			AddProperty("Pwd", typeof(AuthPwd), 0, new AuthPwd());
			AddProperty("PwdCrypted", typeof(string), 0, string.Empty);
			AddProperty("RestoreNet", typeof(bool), 0, false);
			// Fills Pwd from PwdCrypted. AfterLoad decrypts it again with the code data's own key
			// once stored values are loaded.
			Pwd.Pwd = Crypto.DecryptStringAES(PwdCrypted, "<AES_KEY_PLACEHOLDER>", null);
		}

		public override void AfterLoad()
		{
			base.AfterLoad();
			// A failed decryption that yields null becomes an empty string. The result is copied
			// into both code data objects so the compiled parser sees it.
			Pwd.Pwd = (Crypto.DecryptStringAES(PwdCrypted, _CodeData.GetKey(), null) ?? string.Empty);
			_CodeData.Pwd = Pwd.Pwd;
			ParserCodeData.Pwd = Pwd.Pwd;
			// Entries loaded from storage get their SPID refreshed from the shared property with
			// the same internal name. Entries with no match keep their old SPID.
			foreach (MulticonverterInputEntry value2 in MulticonverterInputEntryList.Values)
			{
				SharedProperty sharedPropertyByInternalName = base.SharedProperties.GetSharedPropertyByInternalName(value2.Name);
				if (sharedPropertyByInternalName != null)
				{
					value2.SPID = sharedPropertyByInternalName.SPID;
				}
			}
			foreach (MulticonverterOutputEntry value3 in MulticonverterOutputEntryList.Values)
			{
				SharedProperty sharedPropertyByInternalName2 = base.SharedProperties.GetSharedPropertyByInternalName(value3.Name);
				if (sharedPropertyByInternalName2 != null)
				{
					value3.SPID = sharedPropertyByInternalName2.SPID;
				}
			}
		}

		public override void InitDynamicProperties()
		{
			base.InitDynamicProperties();
			foreach (MulticonverterInputEntry value in MulticonverterInputEntryList.Values)
			{
				// Only input properties get InputReceived as their callback. Output properties are
				// registered without one.
				base.SharedProperties.AddSharedProperty(base.GetID, value.Name, value.GetTypeSending(), value.GetTypeReceiving(), InputReceived, null);
				_InputValues[value.Name] = null;
			}
			foreach (MulticonverterOutputEntry value2 in MulticonverterOutputEntryList.Values)
			{
				base.SharedProperties.AddSharedProperty(base.GetID, value2.Name, value2.GetTypeSending(), value2.GetTypeReceiving());
				OutputNames.Add(value2.Name);
			}
		}

		public override void TurnOn()
		{
			base.TurnOn();
			// Compiles off the calling thread, so inputs that arrive before it finishes are
			// dropped. RestoreState runs only after the compile, so _Parser is set by then.
			Task.Run(delegate
			{
				_Parser = ConverterCodeGenerator.GenerateCode(ParserCodeData, ref _LastCompilationError);
				RestoreState();
			});
		}

		public override void TurnOff()
		{
			// The saved inputs are read back by RestoreState under the runtime value name
			// "InputValues".
			if (RestoreNet)
			{
				foreach (MulticonverterInputEntry value in MulticonverterInputEntryList.Values)
				{
					if (!_InputValues.Contains(value.Name))
					{
						_InputValues.Remove(value.Name);
					}
				}
				SerializableHashTable serializableHashTable = new SerializableHashTable();
				serializableHashTable.SetData(_InputValues);
				SetRTValue("InputValues", serializableHashTable);
			}
		}

		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();
		}

		private void RestoreState()
		{
			// IsRestored limits the restore to one run per component instance, even across later
			// TurnOn calls.
			if (RestoreNet && !IsRestored)
			{
				SerializableHashTable serializableHashTable = GetRTValue("InputValues") as SerializableHashTable;
				if (serializableHashTable != null)
				{
					serializableHashTable.GetData(_InputValues);
					// The restore parse uses the input name " " and no output name list. Every
					// output it writes to ht is then sent.
					_Parser.Parse(" ", _InputValues, ht, null);
					SendValues(ht);
					IsRestored = true;
				}
			}
		}

		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			// The base class gets the first chance at each property. Only when it returns false is
			// the name dispatched here, and an unknown name returns false.
			bool flag = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			if (!flag)
			{
				switch (sInternalPropertyName)
				{
				case "MulticonverterInputEntryList":
					return TriggerMulticonverterInputEntryList(value, ref errorMessage);
				case "ParserCodeData":
					return TriggerParserCodeData(value, ref errorMessage);
				case "MulticonverterOutputEntryList":
					return TriggerMulticonverterOutputEntryList(value, ref errorMessage);
				case "Pwd":
					return TriggerPwd(value, ref errorMessage);
				case "RestoreNet":
					return TriggerRestoreNet(value, ref errorMessage);
				}
			}
			return flag;
		}

		private bool TriggerRestoreNet(object value, ref string errMsg)
		{
			bool result = true;
			try
			{
				// A value that is not a bool makes the cast throw. The message goes back through
				// errMsg and the result is false.
				bool restoreNet = (bool)value;
				RestoreNet = restoreNet;
			}
			catch (Exception ex)
			{
				errMsg = ex.Message;
				result = false;
			}
			return result;
		}

		private void InputReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (_Parser != null)
			{
				// The value is stored before parsing, so Parse sees it alongside the latest value
				// of every other input.
				_InputValues[sharedProperty.Name] = value;
				try
				{
					if (!RestoreNet)
					{
						ht.Clear();
					}
					_Parser.Parse(sharedProperty.Name, _InputValues, ht, OutputNames);
				}
				catch (Exception ex)
				{
					// A parse exception is only logged. SendValues still runs, sending whatever ht
					// holds at that point.
					SimpleTrace.Error("COMPILER_FAILURE. " + ex.ToString());
				}
				SendValues(ht);
			}
		}

		private void SendValues(Hashtable ht)
		{
			try
			{
				foreach (string key in ht.Keys)
				{
					// A key with no matching output entry resolves to a default SharedPropertyID.
					// The null-conditional call skips sending when no property is returned.
					SharedProperty sharedProperty = base.SharedProperties.GetSharedProperty(GetOutputSPID(key));
					sharedProperty?.SendValue(ht[key]);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.DebugError(ex.ToString());
			}
		}

		/// <summary>
		/// Linear search by name in which the first matching entry wins. When no entry matches, the
		/// result is default(SharedPropertyID).
		/// </summary>
		private SharedPropertyID GetOutputSPID(string sOutputName)
		{
			SharedPropertyID sPID = default(SharedPropertyID);
			foreach (MulticonverterOutputEntry value in MulticonverterOutputEntryList.Values)
			{
				if (value.Name == sOutputName)
				{
					sPID = value.SPID;
					break;
				}
			}
			return sPID;
		}

		public bool TriggerPwd(object Value, ref string errMsg)
		{
			bool result = true;
			try
			{
				// A value that is null or not an AuthPwd changes nothing and still returns true.
				AuthPwd authPwd = Value as AuthPwd;
				if (authPwd != null)
				{
					_CodeData.Pwd = authPwd.Pwd;
					ParserCodeData.Pwd = authPwd.Pwd;
					Pwd.Pwd = authPwd.Pwd;
					// Stores the encrypted form that AfterLoad decrypts with the same code-data
					// key.
					PwdCrypted = Crypto.EncryptStringAES(authPwd.Pwd, _CodeData.GetKey(), null);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				errMsg = ex.Message;
				result = false;
			}
			return result;
		}

		public bool TriggerMulticonverterInputEntryList(object Value, ref string ErrorMessage)
		{
			bool result = false;
			try
			{
				MulticonverterInputEntryList multiconverterInputEntryList = (MulticonverterInputEntryList)Value;
				// Passes the new and current input lists with InputReceived as the callback, so
				// any input property it registers feeds the parser like those from
				// InitDynamicProperties.
				SharedPropertyCandidateListTrimmer.Trim(base.GetID, InputReceived, null, base.SharedProperties, multiconverterInputEntryList, MulticonverterInputEntryList, ComponentCommunicationFacade.Singleton);
				result = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.ToString();
			}
			return result;
		}

		public bool TriggerParserCodeData(object Value, ref string ErrorMessage)
		{
			bool result = false;
			try
			{
				// The new code data is stored before compiling, so it stays stored even when the
				// compile fails. The current Pwd is copied in before GenerateCode runs.
				ParserCodeData = (MulticonverterCodeData)Value;
				ParserCodeData.Pwd = Pwd.Pwd;
				_Parser = ConverterCodeGenerator.GenerateCode(ParserCodeData, ref _LastCompilationError);
				if (_Parser == null)
				{
					// Turns a null parser into an exception carrying the compiler error. The catch
					// returns it through ErrorMessage with a false result.
					throw new Exception(_LastCompilationError);
				}
				result = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.ToString();
			}
			return result;
		}

		public bool TriggerMulticonverterOutputEntryList(object Value, ref string ErrorMessage)
		{
			bool result = false;
			try
			{
				MulticonverterOutputEntryList multiconverterOutputEntryList = (MulticonverterOutputEntryList)Value;
				// Same reconciliation as for inputs but with no receive callback, since outputs
				// are only sent from SendValues.
				SharedPropertyCandidateListTrimmer.Trim(base.GetID, null, null, base.SharedProperties, multiconverterOutputEntryList, MulticonverterOutputEntryList, ComponentCommunicationFacade.Singleton);
				result = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.ToString();
			}
			return result;
		}
	}
}
