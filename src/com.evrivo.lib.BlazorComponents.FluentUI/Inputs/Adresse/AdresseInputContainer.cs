/*
 * Wraps child content in a named, fixed cascading value that exposes the container itself, so
 * nested address inputs can find it. The container holds the shared AdresseContent. When a
 * location is picked, SelectLocalisation copies the location's fields into that object, reassigns
 * it through BoundValue to raise ValueChanged and Events, and then rerenders. Inputs subscribe to
 * Events to resync with the shared value.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse;

public class AdresseInputContainer : ComponentBase
{
    public const string CascadingValueAdresseInputContainer = "CascadingValueAdresseInputContainer";

    [Parameter]
    public RenderFragment ChildContent { get; set; }
    [Parameter]
    public AdresseContent Value { get; set; } = new AdresseContent();
    /// <summary>
    /// The setter raises ValueChanged without awaiting it, then raises Events so subscribed inputs
    /// refresh.
    /// </summary>
    private AdresseContent BoundValue
    {
        get => this.Value;
        set
        {
            this.Value = value;
            this.ValueChanged.InvokeAsync(value);
            this.Events?.Invoke(this, EventArgs.Empty);
        }
    }
    [Parameter]
    public EventCallback<AdresseContent> ValueChanged { get; set; }
    internal event EventHandler Events;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<CascadingValue<AdresseInputContainer>>(0);
        __builder.AddComponentParameter(1, "Value", this);
        __builder.AddComponentParameter(2, "IsFixed", true);
        __builder.AddComponentParameter(3, "Name", CascadingValueAdresseInputContainer);
        __builder.AddAttribute(4, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.AddContent(5, this.ChildContent);
        }));
        __builder.CloseComponent();
    }
    internal void SelectLocalisation(LocalisationData localisation)
    {
        this.BoundValue.CodePostal = localisation.CodePostal;
        this.BoundValue.Ville = localisation.Ville;
        this.BoundValue.Libelle = localisation.Libelle;
        this.BoundValue.Latitude = localisation.Latitude;
        this.BoundValue.Longitude = localisation.Longitude;
        this.BoundValue.Precision = localisation.Precision;
        // The self-assignment only fires the setter's notifications, because the fields were
        // already changed on the same object.
        this.BoundValue = this.Value;
        StateHasChanged();
    }
}
