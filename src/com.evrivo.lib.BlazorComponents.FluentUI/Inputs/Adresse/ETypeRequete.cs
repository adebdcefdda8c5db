/*
 * Selects whether a search asks for towns or house-number addresses.
 */
namespace com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse;

public enum ETypeRequete
{
    Municipality,
    Adresse,
}
