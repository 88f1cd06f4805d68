/*
 * Gives the base string-array editor a sorted list of device script names. The first Initialize
 * call that finds the devices folder scans it for .lua files, then caches their base names and a
 * "...Custom" entry in the static DeviceTypes array shared by all instances.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using Sydefen.Definitions;
using Sydefen.Definitions.Paths;

namespace Sydefen.Editors.ScriptInterpreter
{
    public class EditorDescriptorBuildInModules : Sydefen.Editors.EditorDecriptorStringArray
    {
        public static string[] DeviceTypes;

        protected override void Initialize(System.Type AType, object value, object data)
        {
            if (DeviceTypes == null)
            {
                List<string> entries = new List<string>();
                entries.Add("...Custom");

                // A missing folder leaves DeviceTypes null, so the scan repeats on the next call
                // and the caller's data passes through unchanged.
                if (System.IO.Directory.Exists(PathDef.InstallalationPath + @"\devices"))
                {
                    List<string> files = System.IO.Directory.GetFiles(PathDef.InstallalationPath + @"\devices", "*.*").Where(file => file.ToLower().EndsWith(".lua")).ToList();


                    foreach(var file in files)
                    {
                        var fileInfo = new FileInfo(file);

                        // Strips the extension text, e.g. Pump.LUA becomes Pump; the filter above
                        // ignores case.
                        entries.Add(fileInfo.Name.Replace(fileInfo.Extension, ""));
                    }



                    DeviceTypes = entries.ToArray();

                }
            }

            if (DeviceTypes != null)
            {
                // The shared array is re-sorted in place on every call, culture-aware and ignoring
                // case.
                Array.Sort(DeviceTypes, StringComparer.CurrentCultureIgnoreCase);
                data = DeviceTypes;
            }

            base.Initialize(AType, value, data);


        }


    }




}
