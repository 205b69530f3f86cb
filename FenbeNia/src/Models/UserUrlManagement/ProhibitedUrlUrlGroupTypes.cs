namespace FenbeNia.Models.UserUrlManagement {
    /// <summary>
    /// What a node of the prohibited url tree stands for: the root, a user, a url group, a url
    /// inside a group, or a url on its own.
    /// </summary>
    public enum ProhibitedUrlUrlGroupTypes {
        Root,
        User,
        UrlGroup,
        UrlInGroup,
        Url
    }
}
