/*
 * Holds a position and a name, both as plain strings.
 */
using System.ComponentModel.DataAnnotations;

namespace Zalronia.Core
{
    public class PopSearchTransactionItemEventType
    {
        public string Position { get; set; }
        public string Name { get; set; }
    }
}
