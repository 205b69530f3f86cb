/*
 * Maps a system type name, case-insensitively, to SystemType ("master", "slave", "test"). Null,
 * empty or unrecognised text falls back to Master.
 */
namespace FenbeNia
{
    using System;
    using Zalronia.Core;

    public class SystemTypeHelper
    {
        public static SystemType GetSystemType(string val)
        {
            if (String.IsNullOrEmpty(val))
            {
                return SystemType.Master;
            }

            switch (val.ToLower())
            {
                case "master":
                    return SystemType.Master;
                case "slave":
                    return SystemType.Slave;
                case "test":
                    return SystemType.Test;
            }

            return SystemType.Master;
        }
    }
}
