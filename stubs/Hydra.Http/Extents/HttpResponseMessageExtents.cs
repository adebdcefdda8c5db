// Stand-in for the Hydra.Http package, which NuGet does not serve: hands on to System.Net.Http.Json.
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Hydra.Http.Extents;

public static class HttpResponseMessageExtents
{
    /// <summary>
    /// Lit le contenu JSON de la réponse, noms de propriétés sans distinction de casse
    /// </summary>
    public static Task<T> ReadJsonContent<T>(this HttpResponseMessage response, CancellationToken token = default)
    {
        return response.Content.ReadFromJsonAsync<T>(token);
    }
}
