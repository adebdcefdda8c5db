/*
 * Registers the address geocoding service as scoped, so each scope gets one instance that address
 * inputs receive by injection.
 */
using Microsoft.Extensions.DependencyInjection;
using com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse;

namespace com.evrivo.lib.BlazorComponents.FluentUI.Extensions;

public static class ServiceCollectionExtension
{
    public static IServiceCollection RegisterBlazorComponentsFluentUiService(this IServiceCollection services)
    {
        return services.AddScoped<GeoPfApiService>();
    }
}
