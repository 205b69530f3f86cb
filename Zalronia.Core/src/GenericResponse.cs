/*
 * Carries a success flag and a message describing an operation's outcome.
 */
namespace Zalronia.Core
{
    public class GenericResponse
    {
        public bool Success { get; set;}

        public string Message { get; set; }
    }
}
