namespace Zalronia.Core.External
{
    /// <summary>
    /// Type of a web portal user as kept in WebPortalUser.Type: the position in the user type names
    /// "Standard", "Admin", "Site", "Area", "Supplier".
    /// </summary>
    public enum WebPortalType
    {
        Admin = 1
    }
}
