using System;
using Microsoft.Win32;

namespace Utility.ModifyRegistry
{
    public class ModifyRegistry
    {
        private String subKey = "SOFTWARE\\IEToolbarEngine";

        public bool Write(string KeyName, string Value)
        {
            try
            {
                Registry.CurrentUser.CreateSubKey(subKey).SetValue(KeyName, Value);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public string Read(string KeyName)
        {
            return (string)Registry.GetValue("HKEY_CURRENT_USER\\" + subKey, KeyName, null);
        }

        public bool DeleteKey(string KeyName)
        {
            try
            {
                Registry.CurrentUser.CreateSubKey(subKey).DeleteValue(KeyName, false);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
