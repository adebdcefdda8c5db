/*
 * As a record it compares by value, so equal property values give equal instances and hashes,
 * which LocalisationDataComparer relies on.
 */
namespace com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse;

/// <summary>
/// Localisation trouvée par l'API Géoplateforme
/// </summary>
public record LocalisationData
{
    public string Libelle { get; set; }
    public string CodePostal { get; set; }
    public string Ville { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public ELocalisationPrecision Precision { get; set; }
}
