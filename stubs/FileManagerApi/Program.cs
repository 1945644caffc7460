// Stand-in for the FileManager REST API, the maker's server, which can't be had here. It keeps in
// memory what it is sent, starting from seed.json, and answers every call in the API's envelope
// {"Status", "Data", "Message"}: an unknown id gives Status 404, a failure Status 500 with its
// message, and a request without a bearer token HTTP 401.
using System.Text.Json;
using System.Text.Json.Nodes;

var app = WebApplication.Create(args);
var tablas = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")))!.AsObject()
    .ToDictionary(t => t.Key, t => t.Value!.AsArray().Select(x => x!.AsObject()).ToDictionary(x => (long)x["Id"]!));
var candado = new object();

IResult Respuesta(JsonNode? data, int status = 200, string? message = null) =>
    Results.Json(new { Status = status, Data = data, Message = message }, JsonSerializerOptions.Default);

// An unknown controller throws KeyNotFoundException, which answers Status 404.
Dictionary<long, JsonObject> Tabla(string area, string controller) => tablas[$"{area}/{controller}"];

// The links of one case document, each with its file's data but not its content.
JsonArray ArchivosDe(long expedienteDocumentoId) => new(tablas["Expedientes/ExpedienteArchivos"].Values
    .Where(x => (long?)x["ExpedienteDocumentoId"] == expedienteDocumentoId)
    .Select(x =>
    {
        var link = x.DeepClone().AsObject();
        var archivo = tablas["Expedientes/Archivos"].GetValueOrDefault((long?)x["ArchivoId"] ?? 0)?.DeepClone().AsObject();
        archivo?.Remove("Contenido");
        link["Archivo"] = archivo;
        return (JsonNode)link;
    }).ToArray());

app.Use(async (context, next) =>
{
    if (!context.Request.Headers.Authorization.ToString().StartsWith("Bearer "))
    {
        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
        await context.Response.WriteAsync("Se requiere un token");
        return;
    }
    try
    {
        await next();
    }
    catch (Exception ex)
    {
        await Respuesta(null, ex is KeyNotFoundException ? 404 : 500, ex.Message).ExecuteAsync(context);
    }
});

app.MapGet("/{area}/{controller}/GetAll", (string area, string controller) =>
{
    lock (candado) return Respuesta(new JsonArray(Tabla(area, controller).Values.Select(x => x.DeepClone()).ToArray()));
});

app.MapGet("/{area}/{controller}/GetId/{id:long}", (string area, string controller, long id) =>
{
    lock (candado) return Tabla(area, controller).TryGetValue(id, out var item) ? Respuesta(item.DeepClone()) : Respuesta(null, 404, "No encontrado");
});

app.MapPost("/{area}/{controller}/Save", async (string area, string controller, HttpRequest request) =>
{
    var item = await JsonNode.ParseAsync(request.Body) as JsonObject ?? throw new InvalidOperationException("Se esperaba un registro");
    lock (candado)
    {
        var tabla = Tabla(area, controller);
        var id = (long?)item["Id"] ?? 0;
        if (id == 0)
        {
            id = tabla.Keys.DefaultIfEmpty(0).Max() + 1;
            item["Id"] = id;
            if (controller == "Archivos")
                item["FechaCreacion"] = DateTime.Now;
        }
        else if (!tabla.ContainsKey(id))
        {
            return Respuesta(null, 404, "No encontrado");
        }
        tabla[id] = item;
        return Respuesta(item.DeepClone());
    }
});

app.MapDelete("/{area}/{controller}/Delete/{id:long}", (string area, string controller, long id) =>
{
    lock (candado) return Tabla(area, controller).Remove(id, out var item) ? Respuesta(item) : Respuesta(null, 404, "No encontrado");
});

app.MapGet("/Expedientes/Expedientes/GetExpedienteByReferenciaConfiguracion/{referencia:long}/{configuracion:long}", (long referencia, long configuracion) =>
{
    lock (candado)
    {
        var expediente = tablas["Expedientes/Expedientes"].Values
            .FirstOrDefault(x => (long?)x["ReferenciaId"] == referencia && (long?)x["ConfiguracionId"] == configuracion);
        if (expediente == null)
            return Respuesta(new JsonObject { ["Id"] = 0 });
        var resultado = expediente.DeepClone().AsObject();
        resultado["ExpedienteDocumentos"] = new JsonArray(tablas["Expedientes/ExpedienteDocumentos"].Values
            .Where(x => (long?)x["ExpedienteId"] == (long?)expediente["Id"])
            .Select(x =>
            {
                var documento = x.DeepClone().AsObject();
                documento["Archivos"] = ArchivosDe((long)x["Id"]!);
                return (JsonNode)documento;
            }).ToArray());
        return Respuesta(resultado);
    }
});

app.MapGet("/Catalogos/ConfiguracionDocumentos/GetListByConfiguracionId/{id:long}", (long id) =>
{
    lock (candado) return Respuesta(new JsonArray(tablas["Catalogos/ConfiguracionDocumentos"].Values
        .Where(x => (long?)x["ConfiguracionId"] == id).Select(x => x.DeepClone()).ToArray()));
});

app.MapGet("/Expedientes/ExpedienteArchivos/GetArchivosByExpedienteDocumentoId/{id:long}", (long id) =>
{
    lock (candado) return Respuesta(ArchivosDe(id));
});

app.MapGet("/Expedientes/Archivos/GetContenidoArchivoById/{id:long}", (long id) =>
{
    lock (candado) return tablas["Expedientes/Archivos"].TryGetValue(id, out var archivo) ? Respuesta(archivo["Contenido"]?.DeepClone()) : Respuesta(null, 404, "No encontrado");
});

app.Run();
