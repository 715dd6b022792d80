/*
 * Reads, writes and deletes string values under one current-user registry key. Write and DeleteKey
 * report any failure as false instead of throwing.
 */
using Microsoft.Win32;

namespace Utility.ModifyRegistry
{
    public class ModifyRegistry
    {
        private RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\IEToolbarEngine");

        public bool Write(string KeyName, string Value)
        {
            try
            {
                key.SetValue(KeyName, Value);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public string Read(string KeyName)
        {
            // Returns null for a missing name, and the cast throws if the stored value is not a
            // string.
            return (string)key.GetValue(KeyName);
        }

        public bool DeleteKey(string KeyName)
        {
            try
            {
                // False makes a missing name no error, so deleting an absent value returns true.
                key.DeleteValue(KeyName, false);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
