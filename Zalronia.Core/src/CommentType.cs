/*
 * Kinds of record a comment belongs to; AccountAddress shares Address's value, 1.
 */
namespace Zalronia.Core
{
    public enum CommentType
    {
        Account = 0,

        Address = 1,

        SkipOrder = 2,

        MaterialOrder = 3,

        AccountAddress = Address,
    }
}
