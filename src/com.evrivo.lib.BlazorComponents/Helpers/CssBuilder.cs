namespace com.evrivo.lib.BlazorComponents.Helpers;

/// <summary>
/// Construit l'attribut class d'un composant
/// </summary>
public class CssBuilder
{
    private readonly string _classes;

    public CssBuilder(string classes)
    {
        this._classes = classes;
    }

    /// <summary>
    /// Null gives an empty string, never null.
    /// </summary>
    public string Build() => this._classes?.Trim() ?? "";
}
