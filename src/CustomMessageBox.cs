using System;

namespace obroRex
{
    /// <summary>
    /// Renames the Yes, No and Cancel buttons of the MessageBox shown between Register and
    /// Unregister.
    /// </summary>
    public static class CustomMessageBox
    {
        public static string Yes = "Yes";
        public static string No = "No";
        public static string Cancel = "Cancel";

        public static void Register()
        {
            throw new NotImplementedException();
        }

        public static void Unregister()
        {
            throw new NotImplementedException();
        }
    }
}
