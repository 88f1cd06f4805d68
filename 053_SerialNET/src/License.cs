/*
 * Checks a 36-character license key and, without a permanent grant, applies a dated or 14-day
 * trial through a registry value. The LicenseKey setter runs m_test_key. m_test_key decodes each
 * character with m_de_byte against a 32-byte pad chosen by platform, compares a checksum that
 * m_array_to_short parses, and then reads or writes a trial start day under the current user's
 * registry. A pass is kept in static fields, so later checks in the same process return at once.
 */
using System;
using Microsoft.Win32;

namespace SerialNET
{
    public class License
    {
        private static bool m_license_key_valid;
        private static License m_unload_stopper;

        public License()
		{
		}

        /// <summary>
        /// Sets license key.
        /// </summary>
        public string LicenseKey
        {
            set
            {
                m_test_key(value);
            }
        }

        private void m_test_key(string key)
        {
            if (m_license_key_valid)
            {
                return ;
            }
            byte [] key_pad;
            // windows ce code 
            byte[] key_pad_ce = new byte[32];
            byte[] key_pad_other = new byte[32];
            if (Win32.Platform == Platform.WinCE)
            {
                key_pad = key_pad_ce;
            }
            else
            {
                key_pad = key_pad_other;
            }
            DateTime Dt = DateTime.Now;
            // Day count used for every comparison, with months weighted 30 and years 365; for
            // example, year 10, month 3, day 2 gives 3650 + 90 + 2 = 3742.
            long LicenseDate = Dt.Year * 365 + Dt.Month * 30 + Dt.Day;
            // license 1.4 check 
            if (key.Length != 36)
            {
                throw new Exception("License key is invalid. Please visit http://vendor.example/serialtools");
            }
            byte [] data = new byte[36];
            // fill data array buffer 
            { 
                int sum = 0; 
                for (short i = 0; i < 36; i++) 
                { 
                    // decrypt data 
                    byte dec = m_de_byte((byte)key[i], key_pad[i % 32]); 
                    data[i] = dec; 
                    // should sum up to code 
                    if (i < 32) 
                    { 
                        // Each of the first 32 decoded characters adds its code minus 33, and the
                        // total must equal the four-digit decimal number held in decoded
                        // characters 32 to 35.
                        sum = sum + dec - 33; 
                    } 
                } 
                // check if sum up append code to decrypted data array 
                if (sum == m_array_to_short(data, 32, 4)) 
                { 
                    // see if we've got permanent license 
                    if (data[0] == '1') 
                    { 
                        m_license_key_valid = true; 
                        m_unload_stopper = this; 
                        return ; 
                    } 
                    // see if we've got a valid date user 
                    else if (data[0] == '0') 
                    { 
                        { 
                            // Characters 1-4, 5-6 and 7-8 are read as decimal numbers and weighted
                            // 365, 30 and 1. A result below today's count throws; otherwise the
                            // trial check below still runs.
                            short day = m_array_to_short(data, 1, 4); 
                            short month = m_array_to_short(data, 5, 2); 
                            short year = m_array_to_short(data, 7, 2); 
                            long LicenseInputDate = day * 365 + month * 30 + year; 
                            if (LicenseInputDate < LicenseDate) 
                            { 
                                throw new Exception("License key is invalid. Please visit http://vendor.example/serialtools"); 
                            } 
                        } 
                    } 
                } 
            }
            // see if user has used it for more than two weeks 
            object iQuit = null;
            // With no stored value, the current day count is written. With a stored value, any day
            // count 14 or more past it throws. If the subkey cannot be opened, no trial limit is
            // applied.
            RegistryKey k = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\notepad", true);
            if (k != null)
            {
                iQuit = k.GetValue("iQuit");
                if (iQuit != null)
                {
                    k.Close();
                    if (LicenseDate >= Convert.ToInt32(iQuit) + 14)
                    {
                        throw new Exception("SerialTools has been installed for more than 14 days. You need to buy a permanent license key to continue using SerialTools. Please visit http://vendor.example/serialtools");
                    }
                }
                else
                {
                    k.SetValue("iQuit", LicenseDate);
                    k.Close();
                }
            }
            m_license_key_valid = true;
            m_unload_stopper = this;
        }

        /// <summary>
        /// Maps 0-9, A-Z and a-z to 0-61 (digits 0-9, uppercase 10-35, lowercase 36-61), adds the
        /// pad byte modulo 62, and maps the result back to the same alphabet. Any other character
        /// counts as 0. Example: 'B' is 11, and with pad 3 it becomes 14, returned as 'E'.
        /// </summary>
        private byte m_de_byte(byte encrypted, byte key)
        {
            // get value within 0 - 61
            int d = 0;
            int lic = encrypted;
            if (lic >= 48 && lic <= 57)
            {
                lic = lic - 48;
            }
            else if (lic >= 65 && lic <= 90)
            {
                lic = lic - 65 + 10;
            }
            else if (lic >= 97 && lic <= 122)
            {
                lic = lic - 97 + 10 + 26;
            }
            else
            {
                lic = 0;
            }
            lic = (lic + key) % 62;
            // convert into readable char
            if (lic >= 0 && lic <= 9)
            {
                d = lic + 48;
            }
            else if (lic >= 10 && lic <= 35)
            {
                d = lic + 65 - 10;
            }
            else if (lic >= 36 && lic <= 61)
            {
                d = lic + 97 - 36;
            }
            return (byte)d;
        }

        /// <summary>
        /// Reads len ASCII digits from start as a decimal number. Only lengths 2 and 4 are handled,
        /// and any other len gives 0. Non-digit bytes are not rejected and add their offset from
        /// '0'. Example: '0','1','2','7' gives 127.
        /// </summary>
        private short m_array_to_short(byte [] arr, short start, short len)
        {
            int val = 0;
            if (len == 4)
            {
                val += (arr[start] - 48) * 1000;
                val += (arr[start + 1] - 48) * 100;
                val += (arr[start + 2] - 48) * 10;
                val += (arr[start + 3] - 48);
            }
            if (len == 2)
            {
                val += (arr[start] - 48) * 10;
                val += (arr[start + 1] - 48);
            }
            return (short)val;
        }
    }
}
