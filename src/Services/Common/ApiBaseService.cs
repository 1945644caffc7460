/*
 * Base for typed HTTP clients that call one controller of a configured REST API and unwrap its
 * Respuesta envelope. The constructor picks a root URL from configuration by EnumAPI and appends
 * the controller path to form BaseUri. Get, Post and Delete build a fresh HttpClient per call,
 * send to BaseUri plus a route, and pass the response to ProcesarRespuesta. That method relies on
 * GetResult to turn a failed HTTP status into an exception, then reads the envelope Status to
 * return Data, throw, or return default.
 */
using FileManager.Componentes.Models;
using FileManager.Componentes.Services.Autenticacion;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Shared.Modelos;
using System.Net.Http.Headers;
using System.Net;
using System.Text;

namespace FileManager.Componentes.Services.Common;

public class ApiBaseService
{
    private readonly string _controller;
    protected string BaseUri;
    protected ITokenService _tokenService { get; set; }
    protected IConfiguration _configuration { get; set; }
    /// <summary>
    /// Starts as a new Trail and is replaced in the constructor by the result of
    /// TrackingHelper.GetTrail; derived services pass it to TrackingHelper.UpdateTrail before
    /// saving.
    /// </summary>
    protected Trail _trail = new();

    public ApiBaseService(string controller, ITokenService tokenService, EnumAPI enumAPI = EnumAPI.Organizacion)
    {
        _trail = TrackingHelper.GetTrail(_trail);
        _controller = controller;
        _tokenService = tokenService;
        var enviromentName = Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT");

        // Sources are read in order, so environment variables override
        // appsettings.{environment}.json, which overrides appsettings.json; each file is optional,
        // so a missing file only leaves keys unset.
        var builder = new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json", optional: true, reloadOnChange: false)
            .AddJsonFile($"appsettings.{enviromentName}.json", optional: true, reloadOnChange: false)
            .AddEnvironmentVariables();

        _configuration = builder.Build();

        // An unrecognised EnumAPI value gives an empty root, and a missing key gives null, which
        // interpolates as empty, leaving BaseUri as "/{controller}".
        var Url = enumAPI switch
        {
            EnumAPI.Organizacion => _configuration["ApiUrlOrganizacion"],
            EnumAPI.Sistemas => _configuration["ApiUrlSistemas"],
            EnumAPI.FileManager => _configuration["ApiUrlFileManager"],
            EnumAPI.InterfaceERP => _configuration["ApiUrlInterfaceERP"],
            _ => string.Empty,
        };

        // For example, controller "Catalogos/Documentos" with EnumAPI.FileManager gives
        // "{ApiUrlFileManager value}/Catalogos/Documentos".
        BaseUri = $"{Url}/{_controller}";
    }

    public async Task<T> GetAsync<T>(string apiModuleUrl)
    {
        return await GetAsync<T>(apiModuleUrl, CancellationToken.None);
    }
    
    public async Task<T> PostAsync<T>(string apiModuleUrl, T item)
    {
        return await PostAsync(apiModuleUrl, item, CancellationToken.None);
    }
    
    public async Task<T> DeleteAsync<T>(string apiModuleUrl, long id)
    {
        return await DeleteAsync<T>(apiModuleUrl, id, CancellationToken.None);
    }
    
    /// <summary>
    /// Método para realizar una Get con características comunes y personalizables
    /// </summary>
    /// <typeparam name="T">El tipo del resultado esperado</typeparam>
    /// <param name="apiModuleUrl">Parámetro adicional de URL</param>
    /// <param name="cancellationToken">Token para realizar cancelaciones futuras</param>
    /// <returns>La respuesta de la consulta realizada con Get</returns>
    public async Task<T> GetAsync<T>(string apiModuleUrl, CancellationToken cancellationToken)
    {
        try
        {
            var result = await GetHttpClient().GetAsync($"{BaseUri}/{apiModuleUrl}", cancellationToken);
            return await ProcesarRespuesta<T>(result);
        }
        catch (Exception) { throw; }
    }

    public async Task<T> PostAsync<T>(string apiModuleUrl, T item, CancellationToken cancellationToken)
    {
        try
        {
            var client = GetHttpClient();
            // T is both the serialized request body and the type the reply is unwrapped into.
            var content = GetStringContent(item);
            var result = await client.PostAsync($"{BaseUri}/{apiModuleUrl}", content, cancellationToken);
            return await ProcesarRespuesta<T>(result);
        }
        catch (Exception) { throw; }
    }
    
    public async Task<T> DeleteAsync<T>(string apiModuleUrl, long id, CancellationToken cancellationToken)
    {
        try
        {
            // The id becomes the last path segment, so route "Delete" with id 5 requests
            // "{BaseUri}/Delete/5".
            var result = await GetHttpClient().DeleteAsync($"{BaseUri}/{apiModuleUrl}/{id}", cancellationToken);
            return await ProcesarRespuesta<T>(result);
        }
        catch (Exception) { throw; }
    }
    
    protected async Task<T> ProcesarRespuesta<T>(HttpResponseMessage response)
    {
        T result = default(T);
        Respuesta respuesta = await GetResult<Respuesta>(response);
        // Only an envelope Status of 200 fills the result; 500 throws ApplicationException
        // carrying Message, and any other Status falls through to default(T), such as null for a
        // reference type.
        if (respuesta.Status == (int)HttpStatusCode.OK)
        {
            if (typeof(T) != typeof(string) && !typeof(T).GetType().IsPrimitive)
            {
                result = JsonConvert.DeserializeObject<T>(respuesta.Data.ToString());
            }
            else
            {
                result = (T)respuesta.Data;
            }
        }
        if (respuesta.Status == (int)HttpStatusCode.InternalServerError)
        {
            throw new ApplicationException(respuesta.Message);
        }
        return result;
    }

    protected StringContent GetStringContent<T>(T entityBase)
    {
        var reqContent = new StringContent(JsonConvert.SerializeObject(entityBase), Encoding.UTF8)
        {
            Headers = { ContentType = new MediaTypeHeaderValue("application/json") }
        };
        return reqContent;
    }

    /// <summary>
    /// A new client is made per call, with a 60-second timeout; the Authorization header is added
    /// only for a non-blank token, read at call time so a later SetToken affects later requests.
    /// </summary>
    protected HttpClient GetHttpClient()
    {
        var client = new HttpClient();
        client.Timeout = TimeSpan.FromSeconds(60);
        if (!string.IsNullOrWhiteSpace(_tokenService.GetToken()))
        {
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _tokenService.GetToken());
        }
        return client;
    }

    /// <summary>
    /// A non-success HTTP status never reaches deserialization: the body is read and thrown inside
    /// a generic Exception, so ProcesarRespuesta only sees envelopes from 2xx responses.
    /// </summary>
    protected async Task<T> GetResult<T>(HttpResponseMessage response)
    {
        if (response.IsSuccessStatusCode)
        {
            string apiResponse = await response.Content.ReadAsStringAsync();
            var resultContent = JsonConvert.DeserializeObject<T>(apiResponse);
            return resultContent;
        }
        else
        {
            try
            {
                string content = await response.Content.ReadAsStringAsync();
                throw new Exception("No se pudo procesar la solicitud " + content);
            }
            catch (Exception) { throw; }
        }
    }
}
