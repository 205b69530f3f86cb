/*
 * Holds a single string Password property with no logic of its own.
 */
using System;

namespace Zalronia.DataBase.SProcs
{
    public partial class GetUserInfoResult
    {
        public string Password { get; set; }
    }
}
