/*
 * Builds the in-memory BACnet object storage that the server answers requests from, using the
 * component's configuration fields and never changing them. GenerateServerStorage fills a new
 * DeviceStorage in one pass. First it assembles the device object with its identity, communication
 * and time properties and its supported-type and supported-service bit strings. Then it turns each
 * configured channel into a schedule, file or value object, plus an optional trend log, and
 * appends it with AddObjectToStorage. The device object gets its object list, built during the
 * loop, and is appended after all channel objects. GetApplicationTagForObjectType chooses how each
 * channel's value is tagged.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Component.Communication.Facade;
using Sydefen.Definitions.BacNet;
using System.IO.BACnet;
using System.IO.BACnet.Storage;
using System.IO.BACnet.Serialize;
using System.Net.Sockets;
using System.Threading;
using Sydefen.Definitions.BacNetCommon;
using System.IO;
using Sydefen.Definitions;
using BacnetObjectTypes = Sydefen.Definitions.BacNet.BacnetObjectTypes;
using BacnetPropertyIds = Sydefen.Definitions.BacNet.BacnetPropertyIds;
using BacnetApplicationTags = Sydefen.Definitions.BacNet.BacnetApplicationTags;

namespace Sydefen.ComponentProvider.Components.BacNetServer
{
    #region SydefenComponent
    public partial class BacNetServerComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Generates the SydefenLib internal storage holding the device object and the objects of all configured channels.
        /// </summary>
        /// <returns>SydefenLib internal <see cref="DeviceStorage"/> object.</returns>
        private DeviceStorage GenerateServerStorage()
        {
            // The same text goes to both debug outputs, so the start of generation shows up
            // whichever log is being read.
            PrintDevelopmentDebugMessage("Generating internal server storage");
            PrintRuntimeDebugMessage("Generating internal server storage");

            // The instance is read once and used for DeviceId, the device object's Instance and
            // the final log line; the identifier strings below read the same field directly.
            UInt32 bacnetDeviceInstance = _Property_DeviceInstanceId;

            // The storage is created outside the try so that a partly filled storage is still
            // returned if any later step throws.
            DeviceStorage deviceStorage = new DeviceStorage();

            try
            {
                deviceStorage.DeviceId = bacnetDeviceInstance;

                string assemblyVersion;
                string assemblyBuildTDate;
                string assemblyBuildConfig;

                string projectInfo = GetProjectInfo(out assemblyVersion, out assemblyBuildTDate, out assemblyBuildConfig);

                // Collects a "TYPE:instance" string per object, written as PROP_OBJECT_LIST once
                // all channels are done.
                List<String> tempArray = new List<string>();
                // The device entry goes in first, so the object list always begins with the device
                // itself, followed by the channel objects in loop order.
                tempArray.Add("OBJECT_DEVICE:" + _Property_DeviceInstanceId);

                // generate device
                System.IO.BACnet.Storage.Object tempDeviceObject = new System.IO.BACnet.Storage.Object();
                tempDeviceObject.Type = BacnetObjectTypes.OBJECT_DEVICE;
                tempDeviceObject.Instance = bacnetDeviceInstance;
                // Ids of every property added through AddPropertyToObject for the device are
                // collected here; each channel gets its own list further down.
                List<BacnetPropertyIds> PROPERTyIDS = new List<BacnetPropertyIds>();
                // Identifiers are passed as "TYPE:instance" text, e.g. instance 1234 gives
                // "OBJECT_DEVICE:1234"; channels, trend logs and the object list all use the same
                // format.
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_OBJECT_IDENTIFIER, BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECTID, "OBJECT_DEVICE:" + _Property_DeviceInstanceId, PROPERTyIDS);
                // The type is written as the enum's numeric value in text, not its name, because
                // the tag is ENUMERATED.
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_OBJECT_TYPE, BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, ((int)BacnetObjectTypes.OBJECT_DEVICE).ToString(), PROPERTyIDS);
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_OBJECT_NAME, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, _Property_DeviceInstanceObjectName, PROPERTyIDS);
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_MODEL_NAME, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, _Property_DeviceInstanceModelName, PROPERTyIDS);
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_VENDOR_NAME, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, "Example Automation Ltd", PROPERTyIDS);
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_VENDOR_IDENTIFIER, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, "1021", PROPERTyIDS);
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_APPLICATION_SOFTWARE_VERSION, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, "v" + assemblyVersion, PROPERTyIDS);
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_DESCRIPTION, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, projectInfo, PROPERTyIDS);
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_PROTOCOL_VERSION, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, "1", PROPERTyIDS);
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_PROTOCOL_REVISION, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, "24", PROPERTyIDS);
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_DATABASE_REVISION, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, "1", PROPERTyIDS);
                // The maximum APDU length comes straight from the MaxPayload communication
                // setting, converted to text.
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_MAX_APDU_LENGTH_ACCEPTED, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, _Property_CommunicationSettings.MaxPayload.ToString(), PROPERTyIDS);

                // This device support both segmented transmit and receive.
                int bacnetSegmentationEnum = 0;

                // The segmentation value is passed as the text "0" under an ENUMERATED tag, like
                // the other enumerated properties.
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_SEGMENTATION_SUPPORTED, BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, bacnetSegmentationEnum.ToString(), PROPERTyIDS);
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_MAX_SEGMENTS_ACCEPTED, BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, _Property_CommunicationSettings.BacnetMaxSegments.ToString(), PROPERTyIDS);
                // Segment timeout and APDU timeout both come from the single Timeout setting, so
                // changing that setting moves both properties together.
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_APDU_SEGMENT_TIMEOUT, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, _Property_CommunicationSettings.Timeout.ToString(), PROPERTyIDS);
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_APDU_TIMEOUT, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, _Property_CommunicationSettings.Timeout.ToString(), PROPERTyIDS);
                // Retries is the third value taken from the communication settings and is served
                // as an unsigned integer.
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_NUMBER_OF_APDU_RETRIES, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, _Property_CommunicationSettings.Retries.ToString(), PROPERTyIDS);
                // Local date and time are set to fixed text values here; nothing in this method
                // updates them later.
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_LOCAL_DATE, BacnetApplicationTags.BACNET_APPLICATION_TAG_DATE, "1.1.1990", PROPERTyIDS);
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_LOCAL_TIME, BacnetApplicationTags.BACNET_APPLICATION_TAG_TIME, "00:00:00.00", PROPERTyIDS);
                // The flag is written as the text "true" or "false", matching the other boolean
                // properties in this method.
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_IS_UTC, BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN, _Property_UseUtcTime ? "true" : "false", PROPERTyIDS);

                // With UTC time off, the device also gets a UTC offset of "0" and daylight saving
                // "false"; with UTC time on, both properties are left out altogether.
                if (!_Property_UseUtcTime)
                {
                    AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_UTC_OFFSET, BacnetApplicationTags.BACNET_APPLICATION_TAG_SIGNED_INT, "0", PROPERTyIDS);
                    AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_DAYLIGHT_SAVINGS_STATUS, BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN, "false", PROPERTyIDS);
                }

                // The supported-types bit string is built as text with one '0' or '1' character
                // per object type number.
                string propSupportObjectTypes = "";

                // Position i of the 65-character string is '1' exactly when i equals the numeric
                // value of one of the types tested below; a type whose enum value is 65 or more
                // can never be marked.
                for (int i = 0; i < 65; i++)
                {
                    // The tests are separate if statements, so supporting another object type only
                    // takes one more block of the same shape.
                    bool supportThisObject = false;

                    if (i == (int)BacnetObjectTypes.OBJECT_BINARY_INPUT)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_BINARY_OUTPUT)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_BINARY_VALUE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_ANALOG_INPUT)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_ANALOG_OUTPUT)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_ANALOG_VALUE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_INTEGER_VALUE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_FILE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_DEVICE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_TIME_PATTERN_VALUE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_TIME)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_DATE_PATTERN_VALUE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_DATE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_DATETIME_VALUE)
                    {
                        supportThisObject = true;
                    }
                    if (i == (int)BacnetObjectTypes.OBJECT_NOTIFICATION_CLASS)
                    {
                        supportThisObject = true;
                    }

                    // Each pass appends exactly one character, so the string length always equals
                    // the loop bound.
                    if (supportThisObject)
                    {
                        propSupportObjectTypes += "1";
                    }
                    else
                    {
                        propSupportObjectTypes += "0";
                    }
                }

                // The finished string is handed over as text under a BIT_STRING tag, in the same
                // form as the services string below.
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_PROTOCOL_OBJECT_TYPES_SUPPORTED, BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING, propSupportObjectTypes, PROPERTyIDS);

                // The supported-services bit string uses the same scheme: one character per
                // service number, '1' when listed below.
                string propSupportServices = "";
                // 41 positions are produced; a service whose enum value is 41 or more would fall
                // outside the string and stay unmarked.
                for (int i = 0; i < 41; i++)
                {
                    bool supportThisService = false;

                    if (i == (int)BacnetServicesSupported.SERVICE_SUPPORTED_ATOMIC_READ_FILE)
                    {
                        supportThisService = true;
                    }
                    if (i == (int)BacnetServicesSupported.SERVICE_SUPPORTED_ATOMIC_WRITE_FILE)
                    {
                        supportThisService = true;
                    }
                    if (i == (int)BacnetServicesSupported.SERVICE_SUPPORTED_SUBSCRIBE_COV)
                    {
                        supportThisService = true;
                    }
                    if (i == (int)BacnetServicesSupported.SERVICE_SUPPORTED_CONFIRMED_COV_NOTIFICATION)
                    {
                        supportThisService = true;
                    }
                    if (i == (int)BacnetServicesSupported.SERVICE_SUPPORTED_UNCONFIRMED_COV_NOTIFICATION)
                    {
                        supportThisService = true;
                    }
                    if (i == (int)BacnetServicesSupported.SERVICE_SUPPORTED_WHO_IS)
                    {
                        supportThisService = true;
                    }
                    if (i == (int)BacnetServicesSupported.SERVICE_SUPPORTED_I_AM)
                    {
                        supportThisService = true;
                    }
                    if (i == (int)BacnetServicesSupported.SERVICE_SUPPORTED_WHO_HAS)
                    {
                        supportThisService = true;
                    }
                    if (i == (int)BacnetServicesSupported.SERVICE_SUPPORTED_I_HAVE)
                    {
                        supportThisService = true;
                    }
                    if (i == (int)BacnetServicesSupported.SERVICE_SUPPORTED_READ_PROPERTY)
                    {
                        supportThisService = true;
                    }
                    if (i == (int)BacnetServicesSupported.SERVICE_SUPPORTED_READ_PROP_MULTIPLE)
                    {
                        supportThisService = true;
                    }
                    if (i == (int)BacnetServicesSupported.SERVICE_SUPPORTED_WRITE_PROPERTY)
                    {
                        supportThisService = true;
                    }
                    if (i == (int)BacnetServicesSupported.SERVICE_SUPPORTED_WRITE_PROP_MULTIPLE)
                    {
                        supportThisService = true;
                    }

                    // As above, each pass appends one character, so position i always stands for
                    // service number i.
                    if (supportThisService)
                    {
                        propSupportServices += "1";
                    }
                    else
                    {
                        propSupportServices += "0";
                    }
                }

                // The bit string is passed as text in the same way as the object-types string
                // above.
                AddPropertyToObject(tempDeviceObject, BacnetPropertyIds.PROP_PROTOCOL_SERVICES_SUPPORTED, BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING, propSupportServices, PROPERTyIDS);

                //add additional device properties that are reserved to the server application
                foreach (BacNetServerProperty serverProperty in this._Property_Properties.Values)
                {
                    // A null default value becomes the empty string rather than being skipped, so
                    // every configured server property is added to the device.
                    string currentValue = serverProperty.DefaultValue != null ? serverProperty.DefaultValue.ToString() : "";
                    // Each configured property keeps its own id and application tag; these are
                    // added after the fixed device properties listed above.
                    AddPropertyToObject(tempDeviceObject, serverProperty.Property, serverProperty.ApplicationTag, currentValue, PROPERTyIDS);
                }


                // The enumeration order of the channel dictionary decides both the order of
                // objects in storage and the order of the object list.
                foreach (BacNetServerChannel chan in _Property_Channels.Values)
                {
                    // A fresh id list per channel is shared by the channel's object and, when
                    // present, its trend log.
                    List<BacnetPropertyIds> channelPropertyIds = new List<BacnetPropertyIds>();
                    System.IO.BACnet.Storage.Object tempObject;

                    // Instance is always the channel's instance number; Type may be replaced below
                    // for schedule channels.
                    tempObject = new System.IO.BACnet.Storage.Object();
                    tempObject.Type = chan.ObjectType;
                    tempObject.Instance = chan.ObjectInstanceNumber;

                    // The type's name is used in identifier strings, while the numeric form on the
                    // next line feeds PROP_OBJECT_TYPE.
                    string strBacnetObject = chan.ObjectType.ToString();

                    string strBacnetObjectType = ((int)chan.ObjectType).ToString();
                    // Every channel adds one "TYPE:instance" entry using its configured type,
                    // except schedule channels, which use OBJECT_SCHEDULE. Trend logs are listed
                    // where they are added further down.
                    tempArray.Add(String.Format("{0}:{1}", chan.IsSchedule ? BacnetObjectTypes.OBJECT_SCHEDULE.ToString() : strBacnetObject, chan.ObjectInstanceNumber));
                    // Schedule is tested before the file type, so a schedule channel always
                    // becomes a schedule object whatever its configured ObjectType is.
                    if (chan.IsSchedule)
                    {
                        string strBacnetSchedule = BacnetObjectTypes.OBJECT_SCHEDULE.ToString();
                        string strBacnetScheduleType = ((int)BacnetObjectTypes.OBJECT_SCHEDULE).ToString();
                        // The object is retyped to schedule but keeps the channel's instance
                        // number, so the identifier becomes e.g. "OBJECT_SCHEDULE:7".
                        tempObject.Type = BacnetObjectTypes.OBJECT_SCHEDULE;
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_OBJECT_IDENTIFIER, BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECTID, String.Format("{0}:{1}", strBacnetSchedule, chan.ObjectInstanceNumber), channelPropertyIds);
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_OBJECT_NAME, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, chan.BacNetObjectName, channelPropertyIds);
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_OBJECT_TYPE, BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, strBacnetScheduleType, channelPropertyIds);
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_DESCRIPTION, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, chan.Description, channelPropertyIds);
                        // The present value starts at "0", but its tag follows the channel's
                        // configured ObjectType, e.g. an analog type gives REAL.
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_PRESENT_VALUE, GetApplicationTagForObjectType(chan.ObjectType), "0", channelPropertyIds);


                        // The effective period is fixed to these two dates for every schedule
                        // channel, regardless of channel configuration.
                        DateTime d1 = new DateTime(2024, 1, 1);
                        DateTime d2 = new DateTime(2024, 5, 1);

                        // Get the date range. The weekday does not matter.
                        BacnetDate dStart = new BacnetDate((byte)(d1.Year - 1900), (byte)d1.Month, (byte)d1.Day, (byte)0xFF);
                        // The year is stored as an offset from 1900, so 2024 becomes 124 in a
                        // byte.
                        BacnetDate dEnd = new BacnetDate((byte)(d2.Year - 1900), (byte)d2.Month, (byte)d2.Day, (byte)0xFF);
                        // The range is handed to the property helper as its ToString text under a
                        // CHARACTER_STRING tag.
                        BacnetDateRange dateRange = new BacnetDateRange(dStart, dEnd);

                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_EFFECTIVE_PERIOD, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING,
                            dateRange.ToString(), channelPropertyIds);

                        // On from 08:00 to 16:00, off otherwise, every day.
                        Dictionary<DateTime, int> offAll = new Dictionary<DateTime, int>()
                            {
                                    { new DateTime(2000, 1, 1, 0, 0, 0), 0 },
                                    { new DateTime(2000, 1, 1, 8, 0, 0), 1 },
                                    { new DateTime(2000, 1, 1, 16, 0, 0), 0 }
                            };

                        // Seven identical day entries are built, one per weekday, each listing
                        // switch times as "time=value" pairs.
                        List<String> arrOffAll = new List<string>();
                        // Only the time of day is used from the keys, so the 2000-01-01 date part
                        // never shows up in the output.
                        for (int i = 0; i < 7; i++)
                        {
                            List<String> arrivals = new List<string>();
                            foreach (var kp in offAll)
                            {
                                string ts = kp.Key.ToString("HH:mm:ss");
                                string val = kp.Value.ToString();
                                // Each day becomes "00:00:00=0;08:00:00=1;16:00:00=0", with pairs
                                // in the dictionary's enumeration order.
                                arrivals.Add(ts + "=" + val);
                            }
                            arrOffAll.Add(String.Join(";", arrivals));
                        }
                        // The seven day lines are joined with CRLF into one text value under a
                        // CHARACTER_STRING tag.
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_WEEKLY_SCHEDULE, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING,
                            String.Join("\r\n", arrOffAll), channelPropertyIds);
                        // The schedule default gets exactly the same text as the weekly schedule.
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_SCHEDULE_DEFAULT, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING,
                            String.Join("\r\n", arrOffAll), channelPropertyIds);

                        // A schedule channel ends here, so it never gets a trend log, even when
                        // TrendSupport is set.
                        AddObjectToStorage(tempObject, deviceStorage);
                    }
                    else if (chan.ObjectType == BacnetObjectTypes.OBJECT_FILE)
                    {
                        // File objects get the same four identity properties as other channels,
                        // but none of the value, limit or status properties.
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_OBJECT_IDENTIFIER, BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECTID, String.Format("{0}:{1}", strBacnetObject, chan.ObjectInstanceNumber), channelPropertyIds);

                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_OBJECT_NAME, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, chan.BacNetObjectName, channelPropertyIds);

                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_OBJECT_TYPE, BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, strBacnetObjectType, channelPropertyIds);

                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_DESCRIPTION, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, chan.Description, channelPropertyIds);

                        // The channel description doubles as the path of the served file; a
                        // relative path resolves against the process's current directory.
                        String filenameToServe = chan.Description;

                        long newFileSize = 0;

                        PrintDevelopmentDebugMessage("Try to open or create file with path: " + filenameToServe);
                        try
                        {
                            // OpenOrCreate creates an empty file when none exists, so a new file
                            // reports size 0; the using block closes the handle right after
                            // reading Length.
                            using (FileStream f = File.Open(filenameToServe, FileMode.OpenOrCreate))
                            {
                                newFileSize = f.Length;
                            }
                            PrintDevelopmentDebugMessage("File open or create success.");

                            DateTime lastWriteTime = File.GetLastWriteTime(filenameToServe);

                            // The file size is added only when opening succeeds; otherwise the
                            // object is stored without PROP_FILE_SIZE.
                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_FILE_SIZE, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, newFileSize.ToString(), channelPropertyIds);
                        }
                        catch (Exception ex)
                        {
                            // A failed open is logged and swallowed here, so the file object is
                            // still added and the remaining channels are still processed.
                            PrintDevelopmentDebugMessage("File open or create failed. Reason: " + ex.Message);
                            PrintRuntimeDebugMessage("File open or create failed. Reason: " + ex.Message);
                        }

                        // Add Object
                        AddObjectToStorage(tempObject, deviceStorage);
                    }
                    else
                    {
                        // Every other channel type becomes a value object carrying identity,
                        // limits, units, status, value and optional priority array.
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_OBJECT_IDENTIFIER, BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECTID, String.Format("{0}:{1}", strBacnetObject, chan.ObjectInstanceNumber), channelPropertyIds);

                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_OBJECT_NAME, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, chan.BacNetObjectName, channelPropertyIds);

                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_OBJECT_TYPE, BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, strBacnetObjectType, channelPropertyIds);

                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_DESCRIPTION, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, chan.Description, channelPropertyIds);

                        // float.MinValue and float.MaxValue mean "not configured", and in that
                        // case the property is omitted; the comma replace turns a
                        // culture-formatted "12,5" into "12.5".
                        if (chan.MinPresentValue != float.MinValue)
                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_MIN_PRES_VALUE, BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL, chan.MinPresentValue.ToString().Replace(",", "."), channelPropertyIds);

                        // The same rule applies: the maximum is only written when it differs from
                        // float.MaxValue.
                        if (chan.MaxPresentValue != float.MaxValue)
                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_MAX_PRES_VALUE, BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL, chan.MaxPresentValue.ToString().Replace(",", "."), channelPropertyIds);

                        // The low limit follows the minimum-value rule, omitted when still
                        // float.MinValue.
                        if (chan.LowerLimit != float.MinValue)
                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_LOW_LIMIT, BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL, chan.LowerLimit.ToString().Replace(",", "."), channelPropertyIds);

                        // The high limit is likewise written only when it differs from
                        // float.MaxValue.
                        if (chan.UpperLimit != float.MaxValue)
                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_HIGH_LIMIT, BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL, chan.UpperLimit.ToString().Replace(",", "."), channelPropertyIds);

                        // Units are written as the UnitCode's text form under an ENUMERATED tag.
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_UNITS, BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, chan.UnitCode.ToString(), channelPropertyIds);

                        // Status flags and out-of-service are set the same way for every value
                        // object and for trend logs below.
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_STATUS_FLAGS, BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING, "FFFF", channelPropertyIds);

                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_OUT_OF_SERVICE, BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN, "false", channelPropertyIds);

                        PrintDevelopmentDebugMessage("Added Object " + strBacnetObject + @", instance " + chan.ObjectInstanceNumber);

                        // The priority array is 16 empty strings, one per priority slot.
                        string[] arrFalse = { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
                        // Only types listed in _commandableTypes get a priority array; this
                        // property is not added to the channel's id list.
                        if (_commandableTypes.Contains(chan.ObjectType))
                        {
                            AddPropertyToObjectAsObject(tempObject, BacnetPropertyIds.PROP_PRIORITY_ARRAY, BacnetApplicationTags.BACNET_APPLICATION_TAG_NO_VALUE, arrFalse);
                            // This line relies on the priority array being the last element of
                            // Properties at this point, since it assigns the array to that entry.
                            tempObject.Properties[tempObject.Properties.Length - 1].Value = arrFalse;
                        }

                        // Only binary value and binary input get active and inactive texts; binary
                        // output objects get neither.
                        if (chan.ObjectType == BacnetObjectTypes.OBJECT_BINARY_VALUE || chan.ObjectType == BacnetObjectTypes.OBJECT_BINARY_INPUT)
                        {
                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_INACTIVE_TEXT, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, "OFF", channelPropertyIds);
                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_ACTIVE_TEXT, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, "ON", channelPropertyIds);
                        }

                        // Reliability and event state both start as "0" for every value object.
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_RELIABILITY, BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, "0", channelPropertyIds);

                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_EVENT_STATE, BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, "0", channelPropertyIds);

                        double covIncrement = 0;
                        // The COV increment is always 0 here, written with a dot decimal separator
                        // in the same way as the limits.
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_COV_INCREMENT, BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL, covIncrement.ToString().Replace(",", "."), channelPropertyIds);

                        // The starting present value is the channel's current "DecodedValue"; a
                        // null value falls back to the defaults chosen below.
                        object valObject = chan.GetValue("DecodedValue");
                        string strValue = "";
                        string strValueChanged = "";

                        // Date, time and date-time types fall back to DateTime.MinValue as text,
                        // whose format depends on the current culture; every other type falls back
                        // to "0".
                        if (chan.ObjectType == BacnetObjectTypes.OBJECT_DATE  || chan.ObjectType == BacnetObjectTypes.OBJECT_TIME || chan.ObjectType == BacnetObjectTypes.OBJECT_DATETIME_VALUE)
                        {
                            strValue = valObject != null ? valObject.ToString() : DateTime.MinValue.ToString();
                            strValueChanged = DateTime.MinValue.ToString();
                        }
                        else
                        {
                            // A non-null value is written through its ToString form; no
                            // decimal-separator replacement is applied here, unlike the limits.
                            strValue = valObject != null ? valObject.ToString() : "0";
                            strValueChanged = "0";
                        }

                        // Present value and relinquish default share the tag chosen for the type;
                        // the relinquish default is always the fallback value, never the current
                        // one.
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_PRESENT_VALUE, GetApplicationTagForObjectType(chan.ObjectType), strValue, channelPropertyIds);
                        AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_RELINQUISH_DEFAULT, GetApplicationTagForObjectType(chan.ObjectType), strValueChanged, channelPropertyIds);

                        // The value object is stored before its trend log, so the trend log always
                        // follows its channel in storage.
                        AddObjectToStorage(tempObject, deviceStorage);

                        // Trend logs are created only for value channels; schedule and file
                        // channels never reach this test.
                        if (chan.TrendSupport)
                        {

                            // Add TrendLog
                            tempObject = new System.IO.BACnet.Storage.Object();
                            tempObject.Type = BacnetObjectTypes.OBJECT_TRENDLOG;
                            // The trend log reuses the channel's instance number and is told apart
                            // only by its type.
                            tempObject.Instance = chan.ObjectInstanceNumber;

                            string strBacnetTrend = BacnetObjectTypes.OBJECT_TRENDLOG.ToString();
                            string strBacnetTrendType = ((int)BacnetObjectTypes.OBJECT_TRENDLOG).ToString();
                            // The trend log is listed right after its channel, because the channel
                            // entry was added at the top of this loop.
                            tempArray.Add(String.Format("{0}:{1}", strBacnetTrend, chan.ObjectInstanceNumber));

                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_OBJECT_IDENTIFIER, BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECTID, String.Format("{0}:{1}", strBacnetTrend, chan.ObjectInstanceNumber), channelPropertyIds);
                            // The name gets a suffix, so a channel named "Room1" yields a trend
                            // log named "Room1_TrendLog".
                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_OBJECT_NAME, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, chan.BacNetObjectName + "_TrendLog", channelPropertyIds);
                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_OBJECT_TYPE, BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, strBacnetTrendType, channelPropertyIds);
                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_DESCRIPTION, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, chan.Description, channelPropertyIds);

                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_STATUS_FLAGS, BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING, "FFFF", channelPropertyIds);

                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_OUT_OF_SERVICE, BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN, "false", channelPropertyIds);

                            // The buffer size comes from TrendLogSize, while both record counts
                            // start at "0".
                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_BUFFER_SIZE, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, chan.TrendLogSize.ToString(), channelPropertyIds);
                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_RECORD_COUNT, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, "0", channelPropertyIds);
                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_TOTAL_RECORD_COUNT, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, "0", channelPropertyIds);

                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_ENABLE, BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN, "true", channelPropertyIds);

                            // The logged property is described as text naming the channel's
                            // configured type and instance, e.g. "Reference to object
                            // OBJECT_ANALOG_INPUT:5".
                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_LOG_DEVICE_OBJECT_PROPERTY, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, String.Format("Reference to object {0}:{1}", strBacnetObject, chan.ObjectInstanceNumber), channelPropertyIds);

                            AddPropertyToObject(tempObject, BacnetPropertyIds.PROP_STOP_WHEN_FULL, BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN, "false", channelPropertyIds);

                            AddObjectToStorage(tempObject, deviceStorage);
                        }
                    }
                }

                // PROP_OBJECT_LIST is appended straight onto the device's Properties array rather
                // than through AddPropertyToObject, so its id is not in PROPERTyIDS. It holds the
                // "TYPE:instance" strings gathered in tempArray for the device, the channels and
                // their trend logs, so it must be built after the channel loop.
                System.IO.BACnet.Storage.Property[] arrProperty = tempDeviceObject.Properties;
                Property propObjList = new Property();
                string[] strObjList = tempArray.ToArray();
                propObjList.Value = strObjList;
                propObjList.Id = BacnetPropertyIds.PROP_OBJECT_LIST;
                propObjList.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECTID;
                // Array.Resize allocates a new array and copies into it, so the result must be
                // written back to Properties on the line after next.
                Array.Resize(ref arrProperty, arrProperty.Length + 1);
                arrProperty[arrProperty.Length - 1] = propObjList;
                tempDeviceObject.Properties = arrProperty;
                // The device object is appended after all channel objects, so it is always the
                // last object in storage.
                AddObjectToStorage(tempDeviceObject, deviceStorage);
            }
            catch (Exception ex)
            {
                // Any exception stops the build at that point and is only logged; objects already
                // appended stay in storage, and the device object is missing if the failure came
                // before it was appended.
                PrintRuntimeDebugMessage("Internal Storage generation exception: " + ex.Message);
            }

            // This message and the next are logged even when generation failed above, so they do
            // not confirm that the device object was added.
            PrintRuntimeDebugMessage($"Added Device Instance {bacnetDeviceInstance} to Storage.");

            PrintRuntimeDebugMessage("Internal Storage generation done.");

            // The caller always receives a storage object, never null, even when generation failed
            // part way.
            return deviceStorage;
        }

        /// <summary>
        /// Maps a channel object type to the application tag used for its present value and
        /// relinquish default.
        /// </summary>
        private BacnetApplicationTags GetApplicationTagForObjectType(BacnetObjectTypes bacnetObject)
        {
            // Types not matched below, such as file, schedule or trend log, return the zero value
            // of the tag enum.
            BacnetApplicationTags resultValue = 0;
            switch (bacnetObject)
            {
                case BacnetObjectTypes.OBJECT_BINARY_INPUT:
                case BacnetObjectTypes.OBJECT_BINARY_OUTPUT:
                case BacnetObjectTypes.OBJECT_BINARY_VALUE:
                    // Binary objects use BOOLEAN or ENUMERATED depending on the
                    // _Property_UseBooleanForBinaryObjects setting.
                    if(_Property_UseBooleanForBinaryObjects)
                    {
                        resultValue = BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN;
                    }
                    else
                    {
                        resultValue = BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED;
                    }
                    break;
                case BacnetObjectTypes.OBJECT_ANALOG_INPUT:
                case BacnetObjectTypes.OBJECT_ANALOG_OUTPUT:
                case BacnetObjectTypes.OBJECT_ANALOG_VALUE:
                    resultValue = Sydefen.Definitions.BacNet.BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL;
                    break;
                // Positive integer values and the multi-state group below all map to UNSIGNED_INT.
                case BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE:
                    resultValue = Sydefen.Definitions.BacNet.BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT;
                    break;
                case BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT:
                case BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT:
                case BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE:
                    resultValue = Sydefen.Definitions.BacNet.BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT;
                    break;
                // Integer values are signed, while large analog values get DOUBLE rather than the
                // REAL used for analog objects.
                case BacnetObjectTypes.OBJECT_INTEGER_VALUE:
                    resultValue = Sydefen.Definitions.BacNet.BacnetApplicationTags.BACNET_APPLICATION_TAG_SIGNED_INT;
                    break;
                case BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE:
                    resultValue = Sydefen.Definitions.BacNet.BacnetApplicationTags.BACNET_APPLICATION_TAG_DOUBLE;
                    break;
                // Date, time and date-time objects each get their own matching tag.
                case BacnetObjectTypes.OBJECT_DATE:
                    resultValue = Sydefen.Definitions.BacNet.BacnetApplicationTags.BACNET_APPLICATION_TAG_DATE;
                    break;
                case BacnetObjectTypes.OBJECT_TIME:
                    resultValue = Sydefen.Definitions.BacNet.BacnetApplicationTags.BACNET_APPLICATION_TAG_TIME;
                    break;
                case BacnetObjectTypes.OBJECT_DATETIME_VALUE:
                    resultValue = Sydefen.Definitions.BacNet.BacnetApplicationTags.BACNET_APPLICATION_TAG_DATETIME;
                    break;
                case BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE:
                    resultValue = Sydefen.Definitions.BacNet.BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING;
                    break;
                case BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE:
                    resultValue = Sydefen.Definitions.BacNet.BacnetApplicationTags.BACNET_APPLICATION_TAG_OCTET_STRING;
                    break;
            }

            return resultValue;
        }

        /// <summary>
        /// Appends one object to the end of the storage's Objects array; call order decides object
        /// order in storage.
        /// </summary>
        private void AddObjectToStorage(System.IO.BACnet.Storage.Object obj, DeviceStorage devstore)
        {
            // Objects must already be a non-null array, otherwise reading Length below throws a
            // NullReferenceException.
            System.IO.BACnet.Storage.Object[] local_obj = devstore.Objects;
            // Each call allocates a new array one element longer and copies the old contents into
            // it.
            Array.Resize(ref local_obj, local_obj.Length + 1);
            local_obj[local_obj.Length - 1] = obj;
            // The grown array is written back because Array.Resize replaced the local reference,
            // not the storage's own array.
            devstore.Objects = local_obj;
        }
    }

    #endregion
}
