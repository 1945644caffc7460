/*
 * Wraps the endpoints that link document types to configurations. Saves, deletes, lists and
 * lookups by id each name one action under Catalogos/ConfiguracionDocumentos and go through the
 * inherited request helpers. GetListByConfiguracionId is the one query narrowed to a single
 * configuration.
 */
using FileManager.Componentes.Models;
using FileManager.Componentes.Services.Autenticacion;
using FileManager.Componentes.Services.Common;
using FileManager.Modelos.Catalogos;
using Shared.Modelos;

namespace FileManager.Componentes.Services.FileManager;

/// <summary>
/// Client for the Catalogos/ConfiguracionDocumentos controller, which holds the document types of
/// each configuration.
/// </summary>
public class ConfiguracionDocumentosService : ApiBaseService, IConfiguracionDocumentosService
{
    public ConfiguracionDocumentosService(ITokenService tokenService, EnumAPI enumAPI = EnumAPI.FileManager) : base("Catalogos/ConfiguracionDocumentos", tokenService, enumAPI)
    {
    }

    public async Task<ConfiguracionDocumento> SaveAsync(ConfiguracionDocumento item)
    {
        // Id 0 gives "Alta de Registro"; any other Id gives "Actualización de Registro". The new
        // entry replaces whatever trail the item carried.
        item.Trail = TrackingHelper.UpdateTrail(_trail, item.Trail, (item.Id == 0 ? "Alta" : "Actualización") + " de Registro");
        return await PostAsync("Save", item);
    }

    public async Task<ConfiguracionDocumento> DeleteAsync(long id)
    {
        return await DeleteAsync<ConfiguracionDocumento>("Delete", id);
    }

    public async Task<List<ConfiguracionDocumento>> GetDocumentos()
    {
        return await GetAsync<List<ConfiguracionDocumento>>("GetAll");
    }

    public async Task<ConfiguracionDocumento> GetConfiguracionDocumentoById(long id)
    {
        return await GetAsync<ConfiguracionDocumento>($"GetId/{id}");
    }

    public async Task<List<ConfiguracionDocumento>> GetListByConfiguracionId(long id)
    {
        // The id is the configuration's id, not a row's id. For a new configuration given one
        // document, the tests expect exactly one row back.
        return await GetAsync<List<ConfiguracionDocumento>>($"GetListByConfiguracionId/{id}");
    }
}
