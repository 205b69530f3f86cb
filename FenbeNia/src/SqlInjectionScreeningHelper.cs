using System;

namespace FenbeNia
{
    public class SqlInjectionScreeningHelper
    {
        //deklariere en er af tegne sekvenser som kan skade (* , - , +)
        static string[] blackList = {
        "--",
        ";--",
        "/*",
        "*/",
        "@@",
        "alter ",
        "alter table",
        "alter database",          
        "begin",
        "create ",                           
        "cursor",
        "declare",
        "delete ",
        "drop",
        "exec",
        "execute",
        "execute ",
        "truncate",
        "fetch",
        "insert",
        "kill",
        "open",
        "sys",
        "sysobjects",
        "syscolumns",
        "update",
        "update "
        };

        /// <summary>
        /// procedure som korrigere en string
        /// så ' bliver til '' inde i en streng for at beskytte imod SQL injection
        /// </summary>
        public static string SafeSqlLiteral(string inputSQL)
        {
            // Doubles every single quote, so O'Neil becomes O''Neil. Null input throws.
            return inputSQL.Replace("'", "''");
        }

        /// <summary>
        /// Funktion som tjekked for sql injection ved at gennemgå parameteren efter kendte injections
        /// </summary>
        public static bool CheckValidInput(string parameter)
        {
            for (int i = 0; i < blackList.Length; i++)
            {
                // Matching is a case-insensitive substring test, so ordinary text such as "System"
                // or "opened" also fails. The first hit returns false.
                if (parameter.IndexOf(blackList[i], StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Funktion som tjekked for sql injection ved at gennemgå parameterne efter kendte injections
        /// </summary>
        public static bool CheckValidInputs(string[] parameters)
        {
            // One failing parameter rejects the whole array. An empty array returns true, and a
            // null element throws.
            foreach (string parameter in parameters)
            {
                for (int i = 0; i < blackList.Length; i++)
                {
                    if (parameter.IndexOf(blackList[i], StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }  
}
