namespace com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse;

/// <summary>
/// GeopfUrl is static and writable: the host and the tests set it before the first search, for all
/// inputs at once.
/// </summary>
public static class AdresseInputConfig
{
    /// <summary>
    /// Nombre maximal de résultats demandés à l'API et proposés par l'autocomplétion
    /// </summary>
    public const int MaxApiElements = 10;

    /// <summary>
    /// Délai (ms) après la saisie avant la recherche
    /// </summary>
    public const int Delay = 300;

    /// <summary>
    /// Adresse de base de l'API Géoplateforme
    /// </summary>
    public static string GeopfUrl { get; set; } = "https://data.geopf.fr";
}
