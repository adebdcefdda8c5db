// Stand-in for the Géoplateforme geocoding API (GET /geocodage/search): searches the small data file adresses.csv beside it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

var rows = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "adresses.csv")).Skip(1).Select(l => l.Split(';'))
    .Select(r => r.Append(Fold($"{r[1]} {r[2]} {r[3]}")).ToArray()).ToArray(); // r[6] : texte cherché, replié une fois

var app = WebApplication.Create(args);
app.MapGet("/geocodage/search", (string q, string type, int? limit, string postcode, string city) =>
{
    if (q == null || q.Length is < 3 or > 200 || !char.IsLetterOrDigit(q[0]))
        return Results.BadRequest(new { code = 400, message = "q must contain between 3 and 200 chars and start with a number or a letter" });
    var words = Fold(q).Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Each folded query word must occur as a substring, and results keep file order, unlike the
    // Géoplateforme search, which tolerates typos and ranks matches by score.
    var features = rows
        .Where(r => (type == null || r[0] == type) && (postcode == null || r[2] == postcode) && (city == null || r[3] == city))
        .Where(r => words.All(w => r[6].Contains(w)))
        .Take(limit ?? 10)
        .Select(r => new
        {
            type = "Feature",
            geometry = new { type = "Point", coordinates = new[] { double.Parse(r[4], CultureInfo.InvariantCulture), double.Parse(r[5], CultureInfo.InvariantCulture) } },
            properties = new { type = r[0], name = r[1], postcode = r[2], city = r[3] },
        });
    return Results.Ok(new { type = "FeatureCollection", features });
});
app.Run();

// minuscules, sans accents
static string Fold(string text) => new string(text.Normalize(NormalizationForm.FormD)
    .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray()).ToLowerInvariant();
