/*
 * Maps each element template, identified by a fixed GUID, to an element type and an input count,
 * and maps back the other way. The static constructor fills one sorted list keyed by GUID with a
 * TemplateInfo for every template. This runs before any member is used, so every lookup reads a
 * fully built table. GetElementTypeFromTemplateId resolves a GUID to its type.
 * GetLocalizedElementType builds on it to fetch a display string from resources.
 * GetTemplateIdFromElementTypeAndInputCount searches in the reverse direction by scanning the
 * table for a matching type and input count.
 */
using System;
using System.Collections;
using System.Resources;
using LorviTor;

namespace Definitions
{
	/// <summary>
	/// Provides templateId mappings.
	/// </summary>
	public class TemplateDefinitions
	{
        #region Properties, TemplateIds
        /// <summary>
        /// The Or templates run from 2 to 16 inputs, one distinct GUID each. Each getter parses its
        /// string into a new Guid on every access. Guid compares by value, so the returned values
        /// still match the keys stored in s_templates.
        /// </summary>
        public static Guid TemplateIdOr2Input
		{
			// Parsing a literal on each get costs a little every time, but the value never changes
			// between calls.
			get{ return new Guid("CB2E9165-0C88-4a7f-90DB-A710474DA215"); } 
        }

        public static Guid TemplateIdOr3Input
        {
            get { return new Guid("3F3F21C7-BAFC-42d7-8C05-FFCF08B27F1E"); }
        }

        public static Guid TemplateIdOr4Input
        {
            get { return new Guid("4DC999DE-29E3-4370-8F38-6C24E5CA3C15"); }
        }

        public static Guid TemplateIdOr5Input
        {
            get { return new Guid("D29EEB7C-54B6-4a0c-B11E-EAB0059810A0"); }
        }

        public static Guid TemplateIdOr6Input
        {
            get { return new Guid("C7C15E2F-7951-40a5-AB34-F509C0263FC7"); }
        }

        public static Guid TemplateIdOr7Input
        {
            get { return new Guid("59C1DAFF-6DF0-400e-AA3A-39CBC0BB7C49"); }
        }

        public static Guid TemplateIdOr8Input
        {
            get { return new Guid("BB7F6840-A9BD-4c7f-922D-C1497C4F2656"); }
        }

        public static Guid TemplateIdOr9Input
        {
            get { return new Guid("C7A1920A-DC12-4a12-A678-C6C0FDBE5471"); }
        }

        public static Guid TemplateIdOr10Input
        {
            get { return new Guid("F59A6F62-16B1-43d8-93EE-AF5FF4DDE827"); }
        }

        public static Guid TemplateIdOr11Input
        {
            get { return new Guid("D6DA9722-2954-460d-AF2A-53C3796C0B0D"); }
        }

        public static Guid TemplateIdOr12Input
        {
            get { return new Guid("5FC4138D-44C6-4b0c-A1F5-14D515C5E1D5"); }
        }

        public static Guid TemplateIdOr13Input
        {
            get { return new Guid("44C548CF-2815-47cb-8240-720BA96C8B76"); }
        }

        public static Guid TemplateIdOr14Input
        {
            get { return new Guid("055BF938-DACE-47b8-A5AD-C37F259B324F"); }
        }

        public static Guid TemplateIdOr15Input
        {
            get { return new Guid("7EB19C85-5D68-4642-A427-FDCC40FBBF5F"); }
        }

        public static Guid TemplateIdOr16Input
        {
            get { return new Guid("8068087D-DAF5-4f4e-9824-44B64F0F8BDB"); }
        }

        /// <summary>
        /// The And series mirrors the Or series with 2 to 16 inputs. The constructor registers each
        /// one with the input count that matches its name.
        /// </summary>
        public static Guid TemplateIdAnd2Input
        {
            get { return new Guid("96DC18B5-6D30-447f-A865-4B8A73DAB714"); }
        }

        public static Guid TemplateIdAnd3Input
        {
            get { return new Guid("ED30F93C-4A19-4c57-9D0F-D31FB61A2B3F"); }
        }

        public static Guid TemplateIdAnd4Input
        {
            get { return new Guid("2B48BDD1-B1A2-4e58-A93A-A1B1682C66DF"); }
        }

        public static Guid TemplateIdAnd5Input
        {
            get { return new Guid("8E8340D0-0E53-4703-A062-2765E43D7160"); }
        }

        public static Guid TemplateIdAnd6Input
        {
            get { return new Guid("E4C57F9E-1F60-4f26-B20D-6EDA7FF9C71A"); }
        }

        public static Guid TemplateIdAnd7Input
        {
            get { return new Guid("6A1A2B4E-8CD9-441e-9A93-ADAC66B7D018"); }
        }

        public static Guid TemplateIdAnd8Input
        {
            get { return new Guid("BFFF7F45-3661-4d80-8DDF-9AB9AF89A882"); }
        }

        public static Guid TemplateIdAnd9Input
        {
            get { return new Guid("974E389E-7422-4193-8D76-3B4482E9177E"); }
        }

        public static Guid TemplateIdAnd10Input
        {
            get { return new Guid("B7507932-24E8-445e-A030-49500F9C35DA"); }
        }

        public static Guid TemplateIdAnd11Input
        {
            get { return new Guid("9220BBA3-8FEC-4c1c-B879-4F107DE343F1"); }
        }

        public static Guid TemplateIdAnd12Input
        {
            get { return new Guid("0A5C2A1D-EDDC-481a-A29A-2EFD5774F74C"); }
        }

        public static Guid TemplateIdAnd13Input
        {
            get { return new Guid("2EB99760-6C5E-4b9e-A03B-4E2DDDB53E54"); }
        }

        public static Guid TemplateIdAnd14Input
        {
            get { return new Guid("F0304B06-FACF-4712-8EF7-C0433870675A"); }
        }

        public static Guid TemplateIdAnd15Input
        {
            get { return new Guid("2186E0C5-DFA2-435b-83CB-E262AE89F028"); }
        }

        public static Guid TemplateIdAnd16Input
        {
            get { return new Guid("DFE1F5EE-7C4F-4858-A958-27850294F774"); }
        }

        /// <summary>
        /// The Xor series again covers 2 to 16 inputs. Together the three series give 45 templates
        /// that share three ElementTypes values and differ only by input count.
        /// </summary>
        public static Guid TemplateIdXor2Input
        {
            get { return new Guid("1F1F993E-BAAC-4278-824A-66968F8FB013"); }
        }

        public static Guid TemplateIdXor3Input
        {
            get { return new Guid("5753455F-CC29-4a81-AADC-9648E32127D2"); }
        }

        public static Guid TemplateIdXor4Input
        {
            get { return new Guid("0036AD12-F351-43a0-8939-33473750337E"); }
        }

        public static Guid TemplateIdXor5Input
        {
            get { return new Guid("61E90A6D-9250-464b-A2B1-9387A4A40DB5"); }
        }

        public static Guid TemplateIdXor6Input
        {
            get { return new Guid("9AC8D979-0C24-4dd4-BA95-5275D2D1D9F0"); }
        }

        public static Guid TemplateIdXor7Input
        {
            get { return new Guid("748A40E8-5A6F-44fb-AB16-24FFF928B4E7"); }
        }

        public static Guid TemplateIdXor8Input
        {
            get { return new Guid("1C40F256-03EB-46cb-926D-14D21B3BF54F"); }
        }

        public static Guid TemplateIdXor9Input
        {
            get { return new Guid("A70CF508-EA3F-4d58-AB22-AD5CBB062AFF"); }
        }

        public static Guid TemplateIdXor10Input
        {
            get { return new Guid("5E5E216C-D6E3-4dd5-9BC8-BFDE8DBEAFAE"); }
        }

        public static Guid TemplateIdXor11Input
        {
            get { return new Guid("F35A30F0-FE04-4b31-A35F-FBEEC0C5D0AC"); }
        }

        public static Guid TemplateIdXor12Input
        {
            get { return new Guid("20EF587F-366F-42d3-A36E-7E6BCD3BB1FB"); }
        }

        public static Guid TemplateIdXor13Input
        {
            get { return new Guid("A05D3354-BFB6-4bbe-888A-9F2908BDE2DF"); }
        }

        public static Guid TemplateIdXor14Input
        {
            get { return new Guid("45BE999F-45C5-4378-A7E8-AE3B2FCFC3AB"); }
        }

        public static Guid TemplateIdXor15Input
        {
            get { return new Guid("BD37C69D-DCA1-4916-91C5-BF6BD25D8BB3"); }
        }

        public static Guid TemplateIdXor16Input
        {
            get { return new Guid("4E825A94-021C-41b1-AE17-2460CB329E94"); }
        }
        /// <summary>
        /// Unlike the logical series, each template from here on has a single GUID for its type.
        /// The reverse lookup therefore finds only the one input count registered for it in the
        /// constructor.
        /// </summary>
        public static Guid TemplateIdGate
        {
            get{ return new Guid("6B63DB60-F32D-4d5c-84EB-3A32245BA62B"); }
        }
        public static Guid TemplateIdFilter
        {
            get{ return new Guid("7BF0562C-60E7-4226-9DC4-CB2EE6E872B9"); }
        }
        public static Guid TemplateIdArithmeticOperation
        {
            get{ return new Guid("91D9E08D-BC86-4f96-AEB9-37DDB9F06A38"); }
        }
        public static Guid TemplateIdMinMaxFinder
        {
            get{ return new Guid("CF0C1E58-3ECA-4262-B0DD-27BC8A3E9BB7"); }
        }
        public static Guid TemplateIdCounter
        {
            get{ return new Guid("9BFB5A81-F441-47f9-8F7D-8AEA30C91321"); }
        }
        public static Guid TemplateIdComparator
        {
            get{ return new Guid("BE0CB0D1-2BBD-4dd5-A078-2E99F740F0AE"); }
        }
        /// <summary>
        /// This is registered with an input count of 1, while the Output template below is
        /// registered with 0. The counts are stored and compared here but not otherwise
        /// interpreted.
        /// </summary>
        public static Guid TemplateIdInput
        {
            get{ return new Guid("5EDF8159-78D3-4fc6-A193-709EC495082B"); }
        }
        public static Guid TemplateIdOutput
        {
            get{ return new Guid("0DAF2444-295C-4dde-A7B2-D97CE28A9FEB"); }
        }
        public static Guid TemplateIdConverter
        {
            get{ return new Guid("C98FA188-B431-4e93-8E0C-E39E69796EF6"); }
        }
        public static Guid TemplateIdDelay
        {
            get{ return new Guid("19E2A665-0180-4efd-8AE6-C5692A265EE5"); }
        }
        public static Guid TemplateIdTimer
        {
            get{ return new Guid("FB6DF84B-8199-429b-B663-F479198B5C04"); }
        }
        public static Guid TemplateIdActivator
        {
            get{ return new Guid("C1FE181A-B99F-4c6c-AD07-3DD3535E6C51"); }
        }
        public static Guid TemplateIdSwitch
        {
            get{ return new Guid("822E80E2-C7EC-47cf-9FB7-57686306F56A"); }
        }
        public static Guid TemplateIdInverter
        {
            get{ return new Guid("C7686A2B-4A3E-464e-9FB5-B9EE30874819"); }
        }
        public static Guid TemplateIdText
        {
            get{ return new Guid("D40A5E1C-7042-48a2-8B66-12918B73D9CB"); }
        }
        /// <summary>
        /// The last three templates are registered in the constructor with an input count of 0.
        /// </summary>
        public static Guid TemplateIdRsFlipFlop
        {
            get { return new Guid("12256FFF-15FD-4aa5-8BD6-ECC2727EE989"); }
        }
        public static Guid TemplateIdPidController
        {
            get { return new Guid("1ED82DA0-7536-4f54-8230-5B1F0AB415FE"); }
        }
        public static Guid TemplateIdOscillator
        {
            get { return new Guid("6BE67ACA-0092-456f-AF9A-6E442AE1E007"); }
        }
        #endregion

		#region Enumerations

		/// <summary>
		/// Member names matter beyond the switch-like uses: GetLocalizedElementType builds resource
		/// keys from them. For example, LogicalOr becomes the key "typeLogicalOr". Renaming a
		/// member changes which resource string is looked up.
		/// </summary>
		public enum ElementTypes
		{
			LogicalOr,
			LogicalAnd,
			LogicalXor,
			Input,
			Output,
			Gate,
			ArithmeticOperation,
			Comparator,
			Filter,
			Converter,
			Delay,
			Inverter,
			Switch,
			Activator,
			Timer,
			TextElement,
			MinMaxFinder,
			Counter,
            RsFlipFlop,
            PidController,
            Oscillator
		}

		#endregion

		/// <summary>
		/// This is a read-only record that pairs a template GUID with its element type and input
		/// count. The table in s_templates holds one of these per template.
		/// </summary>
		public class TemplateInfo
		{
			/// <summary>
			/// These fields are assigned only in the constructor and exposed through getters only,
			/// so an entry cannot change after it is added to the table.
			/// </summary>
			private Guid _guid;
			private ElementTypes _type;
			private int _inputCount;

			/// <summary>
			/// The constructor is internal, so only code in this assembly can create entries.
			/// Outside callers receive existing instances only through the lookups.
			/// </summary>
			internal TemplateInfo(Guid guid, ElementTypes type, int inputCount)
			{
				_guid = guid;
				_type = type;
				_inputCount = inputCount;
			}

			public Guid TemplateGuid
			{
				get{ return _guid; }
			}

			public ElementTypes Type
			{
				get{ return _type; }
			}

			public int InputCount
			{
				get{ return _inputCount; }
			}
		}

		/// <summary>
		/// The table is a non-generic SortedList keyed by Guid and ordered by Guid's own
		/// comparison. It is not ordered by insertion. Values come back as object and must be cast
		/// to TemplateInfo.
		/// </summary>
		private static SortedList s_templates;
		/// <summary>
		/// This ResourceManager is built from this type, so it reads the resources tied to the
		/// TemplateDefinitions type name in its assembly. It uses the current UI culture for
		/// lookups.
		/// </summary>
		private static ResourceManager s_resources;

		/// <summary>
		/// The runtime runs this once, before the first access to any static member. SortedList.Add
		/// throws on a duplicate key, so two templates sharing a GUID would make this constructor
		/// fail. Every later use of the class would then throw TypeInitializationException.
		/// </summary>
		static TemplateDefinitions()
		{
			// The resource manager is created first, but nothing in this constructor reads from
			// it. Only GetLocalizedElementType uses it.
			s_resources = new ResourceManager(typeof(TemplateDefinitions));
			s_templates = new SortedList();

			// One local variable is reused for every entry. Each Add stores a reference to a
			// separate new TemplateInfo, so reassigning the variable does not affect entries
			// already added.
			TemplateInfo templateInfo;
            // define orInputs++
			templateInfo = new TemplateInfo(TemplateIdOr2Input, ElementTypes.LogicalOr, 2);
			// The key is taken from the entry itself, so the key and the TemplateGuid of an entry
			// cannot disagree.
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOr3Input, ElementTypes.LogicalOr, 3);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOr4Input, ElementTypes.LogicalOr, 4);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOr5Input, ElementTypes.LogicalOr, 5);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOr6Input, ElementTypes.LogicalOr, 6);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOr7Input, ElementTypes.LogicalOr, 7);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOr8Input, ElementTypes.LogicalOr, 8);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOr9Input, ElementTypes.LogicalOr, 9);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOr10Input, ElementTypes.LogicalOr, 10);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOr11Input, ElementTypes.LogicalOr, 11);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOr12Input, ElementTypes.LogicalOr, 12);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOr13Input, ElementTypes.LogicalOr, 13);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOr14Input, ElementTypes.LogicalOr, 14);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOr15Input, ElementTypes.LogicalOr, 15);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOr16Input, ElementTypes.LogicalOr, 16);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            // define andInputs++
            templateInfo = new TemplateInfo(TemplateIdAnd2Input, ElementTypes.LogicalAnd, 2);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdAnd3Input, ElementTypes.LogicalAnd, 3);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdAnd4Input, ElementTypes.LogicalAnd, 4);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdAnd5Input, ElementTypes.LogicalAnd, 5);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdAnd6Input, ElementTypes.LogicalAnd, 6);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdAnd7Input, ElementTypes.LogicalAnd, 7);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdAnd8Input, ElementTypes.LogicalAnd, 8);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdAnd9Input, ElementTypes.LogicalAnd, 9);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdAnd10Input, ElementTypes.LogicalAnd, 10);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdAnd11Input, ElementTypes.LogicalAnd, 11);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdAnd12Input, ElementTypes.LogicalAnd, 12);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdAnd13Input, ElementTypes.LogicalAnd, 13);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdAnd14Input, ElementTypes.LogicalAnd, 14);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdAnd15Input, ElementTypes.LogicalAnd, 15);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdAnd16Input, ElementTypes.LogicalAnd, 16);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            // define xorInputs++
            templateInfo = new TemplateInfo(TemplateIdXor2Input, ElementTypes.LogicalXor, 2);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdXor3Input, ElementTypes.LogicalXor, 3);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdXor4Input, ElementTypes.LogicalXor, 4);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdXor5Input, ElementTypes.LogicalXor, 5);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdXor6Input, ElementTypes.LogicalXor, 6);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdXor7Input, ElementTypes.LogicalXor, 7);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdXor8Input, ElementTypes.LogicalXor, 8);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdXor9Input, ElementTypes.LogicalXor, 9);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdXor10Input, ElementTypes.LogicalXor, 10);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdXor11Input, ElementTypes.LogicalXor, 11);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdXor12Input, ElementTypes.LogicalXor, 12);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdXor13Input, ElementTypes.LogicalXor, 13);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdXor14Input, ElementTypes.LogicalXor, 14);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdXor15Input, ElementTypes.LogicalXor, 15);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdXor16Input, ElementTypes.LogicalXor, 16);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            // define other logic
			templateInfo = new TemplateInfo(TemplateIdGate, ElementTypes.Gate, 2);
			// Gate, ArithmeticOperation, MinMaxFinder and Comparator are each registered with two
			// inputs. A reverse lookup for one of these types succeeds only with a count of 2.
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

			templateInfo = new TemplateInfo(TemplateIdArithmeticOperation, ElementTypes.ArithmeticOperation, 2);
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

			templateInfo = new TemplateInfo(TemplateIdMinMaxFinder, ElementTypes.MinMaxFinder, 2);
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

			templateInfo = new TemplateInfo(TemplateIdComparator, ElementTypes.Comparator, 2);
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

			// Filter, Delay, Timer, Converter and Input are registered with one input.
			templateInfo = new TemplateInfo(TemplateIdFilter, ElementTypes.Filter, 1);
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

			templateInfo = new TemplateInfo(TemplateIdDelay, ElementTypes.Delay, 1);
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

			templateInfo = new TemplateInfo(TemplateIdTimer, ElementTypes.Timer, 1);
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

			templateInfo = new TemplateInfo(TemplateIdConverter, ElementTypes.Converter, 1);
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

			templateInfo = new TemplateInfo(TemplateIdInput, ElementTypes.Input, 1);
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

			// Output through Oscillator are registered with zero inputs. For example, asking for
			// (Counter, 1) finds no entry and throws.
			templateInfo = new TemplateInfo(TemplateIdOutput, ElementTypes.Output, 0);
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

			templateInfo = new TemplateInfo(TemplateIdActivator, ElementTypes.Activator, 0);
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

			templateInfo = new TemplateInfo(TemplateIdSwitch, ElementTypes.Switch, 0);
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

			templateInfo = new TemplateInfo(TemplateIdInverter, ElementTypes.Inverter, 0);
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

			templateInfo = new TemplateInfo(TemplateIdText, ElementTypes.TextElement, 0);
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

			templateInfo = new TemplateInfo(TemplateIdCounter, ElementTypes.Counter, 0);
			s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdRsFlipFlop, ElementTypes.RsFlipFlop, 0);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdPidController, ElementTypes.PidController, 0);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);

            templateInfo = new TemplateInfo(TemplateIdOscillator, ElementTypes.Oscillator, 0);
            s_templates.Add(templateInfo.TemplateGuid, templateInfo);
		}

		/// <summary>
		/// This method checks for the key first and then reads the entry. An unknown GUID,
		/// including Guid.Empty, raises an ArgumentException that names the templateId parameter.
		/// For example, TemplateIdAnd5Input returns LogicalAnd.
		/// </summary>
		public static ElementTypes GetElementTypeFromTemplateId(Guid templateId)
		{
			// The Contains check on SortedList tests the keys, not the values. That is what makes
			// the indexer on the next line non-null.
			if(!s_templates.Contains(templateId))
				throw new ArgumentException(string.Format("There is no template with ID='{0}' defined.", templateId.ToString()), "templateId");
			// The cast is needed because the non-generic SortedList indexer returns object.
			return ((TemplateInfo)s_templates[templateId]).Type;
        }

        /// <summary>
        /// This reads the template GUID from the element and resolves its type. An element with an
        /// unregistered template therefore throws the ArgumentException from
        /// GetElementTypeFromTemplateId before any resource is read.
        /// </summary>
        public static string GetLocalizedElementType(IElement element)
		{
            // Passing a null element fails when its TemplateId is read, before the lookup runs.
            ElementTypes type = GetElementTypeFromTemplateId(element.TemplateId);
			// The key is "type" followed by the enum member name. For example, an element on
			// TemplateIdXor3Input gives "typeLogicalXor". ResourceManager.GetString returns null
			// when no resource has that key.
			return s_resources.GetString(string.Format("type{0}", type.ToString()));
		}

        /// <summary>
        /// This is the inverse of the table. It scans every entry until both the type and the count
        /// match. Each type and count pair is registered at most once, so the first match is the
        /// only match. For example, (LogicalXor, 7) returns TemplateIdXor7Input, while (LogicalOr,
        /// 17) throws. The scan is linear in the number of templates.
        /// </summary>
        public static Guid GetTemplateIdFromElementTypeAndInputCount(ElementTypes type, int count)
        {
            // Values are enumerated in GUID key order, not in the order of registration. That
            // order does not matter here because matches are unique.
            foreach (TemplateInfo info in s_templates.Values)
            {
                if (info.Type == type && info.InputCount == count)
                    return info.TemplateGuid;
            }
            // The message includes both the type and the count. This exception, unlike the one in
            // GetElementTypeFromTemplateId, carries no parameter name.
            throw new ArgumentException(string.Format("No template found for elementType={0} and input count={1}",
                type.ToString(), count.ToString()));
        }
	}
}
