/*
 * Fills a string array editor with the IP addresses of the host entry returned by
 * Dns.GetHostEntry. The addresses are cached in the static Endpoints array that all instances
 * share. The lookup runs only while Endpoints is null, and the sorted array then replaces whatever
 * data the caller passed to Initialize.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using Sydefen.Editors.SnmpEditors;

namespace Sydefen.Editors.SnmpCommon
{
    public class _not_used_EditorDescriptorLocalIPEndpoints : EditorDecriptorStringArray
    {
        static public String[] Endpoints = null;
        
        public _not_used_EditorDescriptorLocalIPEndpoints()
        {
        }

        protected override void Initialize(Type AType,object value,object data)
        {
            // Endpoints is public, so an array assigned from outside skips this lookup and is
            // sorted in place like the cached one.
            if (Endpoints == null)
            {
                IPAddress[] list = Dns.GetHostEntry("").AddressList;
                List<String> ips = new List<String>();

                foreach (IPAddress ip in list)
                {
                    ips.Add(ip.ToString());
                }
                Endpoints = ips.ToArray();
            }
            
            if( Endpoints != null)
            {   
                // Strings sortieren
                Array.Sort<String>(Endpoints, StringComparer.CurrentCultureIgnoreCase);
                data = Endpoints;
            }
            base.Initialize(AType, value, data);
        }
       
    }
}
