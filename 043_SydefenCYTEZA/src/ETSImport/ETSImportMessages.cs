using System;

namespace Sydefen.CYTEZA.ETSImport
{
    public class ETSDef
    {
        /// <summary>
        /// Group-Address style - 2-Level, 3-Level or None
        /// </summary>
        public enum GroupAddressStructure
        {
            eUnknown,
            eFree,
            eTwoLevel,
            eThreeLevel,
            // the CYTEZA component's names
            Free = eFree,
            TwoLevel = eTwoLevel,
            ThreeLevel = eThreeLevel,
            // the MQTT client channel editor's names
            None = eUnknown,
            Level3 = eThreeLevel,
            // the BACnet server channel editor's names
            ADDRSTRUCT_FREE = eFree,
            ADDRSTRUCT_3LEVEL = eThreeLevel
        }

        /// <summary>
        /// Default ets-schema-namespace
        /// </summary>
        public const String NAMESPACE_SCHEMA_1_0 = "http://cyteza.org/xml/project/10";

        /// <summary>
        /// Default root directory name witch contains all ETS extracted files
        /// </summary>
        public const String SYDEFEN_TEMP_ROOT_DIR = "TDFE4TES";

        /// <summary>
        /// Default master description file name
        /// </summary>
        public const String ETS_KNXMASTER_FILE_XML = "cyteza_master.xml";

        /// <summary>
        /// Default project description file name
        /// </summary>
        public const String ETS_PROJECT_FILE_XML = "project.xml";

        /// <summary>
        /// Default project description file name
        /// </summary>
        public const String ETS_PROJECT_0_FILE_XML = "0.xml";
        
        /// <summary>
        /// Default hardware description file name
        /// </summary>
        public const String ETS_HARDWARE_FILE_XML = "hardware.xml";

        /// <summary>
        /// Convert group-address style given by ETS into structure, three level as default
        /// </summary>
        /// <param name="sETSString">Group-address style from ETS</param>
        /// <returns>Determined group-address structure</returns>
        public static GroupAddressStructure GAStructureFromString(String sETSString)
        {
            // Unknown or null styles map to three level, unlike the form, which shows the N-level
            // option for them.
            GroupAddressStructure gaStructure = GroupAddressStructure.eThreeLevel;
            switch (sETSString)
            {
                case "TwoLevel":
                    gaStructure = GroupAddressStructure.eTwoLevel;
                    break;
                case "ThreeLevel":
                    gaStructure = GroupAddressStructure.eThreeLevel;
                    break;
                case "Free":
                    gaStructure = GroupAddressStructure.eFree;
                    break;
                default:
                    gaStructure = GroupAddressStructure.eThreeLevel;
                    break;
            }
            return gaStructure;
        }

    }

    /// <summary>
    /// Pairs a token with its pattern string; as a struct it is copied on assignment, including
    /// into ETSLine.
    /// </summary>
    public struct ETSTokenDesc
    {
        public ETSTokens Token;
        public String Pattern;
        public ETSTokenDesc(ETSTokens AToken, string APattern)
        {
            Pattern = APattern;
            Token = AToken;
        }
    }

    public class ETSLine
    {
        public ETSTokenDesc TokenDesc;
        public String[] Values;
        public int LineNo;

        /// <summary>
        /// Values is stored as given, not copied, so later changes to the caller's array show
        /// through.
        /// </summary>
        public ETSLine(Int32 ALineNo, ETSTokenDesc ATokenDesc, string[] AValues)
        {
            LineNo = ALineNo;
            TokenDesc = ATokenDesc;
            Values = AValues;
        }
    }

}
