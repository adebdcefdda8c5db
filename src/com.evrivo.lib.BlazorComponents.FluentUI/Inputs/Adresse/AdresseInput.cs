/*
 * Autocomplete for the street part. It searches Adresse-type results narrowed by the container's
 * current value and hands a chosen location to the container. The field shows an option's Libelle,
 * while the dropdown renders the option's Text. Typed text is written into the container's
 * Libelle, and when the container's value changes the field reloads Libelle and re-renders.
 */
using System;
using System.Threading.Tasks;
using com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse.internallib;
using com.evrivo.lib.BlazorComponents.Models.ComponentDatas;
using Microsoft.AspNetCore.Components;
using Microsoft.FluentUI.AspNetCore.Components;

namespace com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse;

/// <summary>
/// Saisie de l'adresse (numéro et voie), filtrée par le code postal et la ville du conteneur
/// </summary>
public class AdresseInput : ABaseAdresseInput
{
    internal override string OptionText(OptionItem<LocalisationData> arg) => arg.Value.Libelle;

    internal override RenderFragment OptionTemplate(OptionItem<LocalisationData> arg) => GetTemplate(arg.Text);

    internal override void SelectedOptionChanged(OptionItem<LocalisationData> option)
    {
        // A null option leaves the container untouched.
        if (option != null)
            this.AdresseInputContainer?.SelectLocalisation(option.Value);
    }

    internal override async Task OnSearchTaskAsync(OptionsSearchEventArgs<OptionItem<LocalisationData>> e)
    {
        // The container value supplies the postcode and town that the search is narrowed to; with
        // no container, null is passed.
        e.Items = await this.Search(e.Text, ETypeRequete.Adresse, this.AdresseInputContainer?.Value);
    }

    protected override void OnBoundValueChanged(string value)
    {
        if (this.AdresseInputContainer != null)
            this.AdresseInputContainer.Value.Libelle = value;
    }

    protected override void OnContainerValueChanged(object sender, EventArgs e)
    {
        this.Value = this.AdresseInputContainer.Value.Libelle;
        this.StateHasChanged();
    }
}
