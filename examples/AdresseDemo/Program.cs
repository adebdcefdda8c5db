/*
 * Starts a Blazor server app that renders App with interactive server components and registers
 * Fluent UI and this library's services. The Géoplateforme base address comes from the GeopfUrl
 * setting, or keeps the built-in default when that setting is absent, and is set before the app is
 * built.
 */
using AdresseDemo;
using com.evrivo.lib.BlazorComponents.FluentUI.Extensions;
using com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.FluentUI.AspNetCore.Components;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets(); // _framework et _content servis dans tout environnement
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddFluentUIComponents();
builder.Services.RegisterBlazorComponentsFluentUiService();
AdresseInputConfig.GeopfUrl = builder.Configuration["GeopfUrl"] ?? AdresseInputConfig.GeopfUrl;

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();
