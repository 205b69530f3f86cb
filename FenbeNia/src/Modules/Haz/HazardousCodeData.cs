/*
 * Plain data holder pairing a long Id with a Code and its Description.
 */
using Zalronia.DataBase;

namespace FenbeNia.Modules.Haz
{
    public class HazardousCodeData
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }


}
