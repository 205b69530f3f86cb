/*
 * Holds the Sage 50 connection and registration settings as static properties, which
 * SetConnectionDetails fills and Connect reads, so every caller shares the latest values.
 */
using System;
using SageDataObject240;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    public partial class Sage50Core
    {


        public static String LocalPath { get; set; }

        public static String Username { get; set; }
        public static String Password { get; set; }

        public static String SDORegisterSerial { get; set; }
        public static String SDORegisterKey { get; set; }
    }
}
