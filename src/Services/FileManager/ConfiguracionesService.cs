/*
 * Wraps the configuration endpoints. Each method builds one action name and passes it to the
 * inherited GetAsync, PostAsync or DeleteAsync.
 */
using FileManager.Componentes.Models;
using FileManager.Componentes.Services.Autenticacion;
using FileManager.Componentes.Services.Common;
using FileManager.Modelos.Catalogos;
using Shared.Modelos;

namespace FileManager.Componentes.Services.FileManager;

/// <summary>
/// Client for the Catalogos/Configuraciones controller; every request is sent to
/// "{ApiUrlFileManager}/Catalogos/Configuraciones/{action}".
/// </summary>
public class ConfiguracionesService : ApiBaseService, IConfiguracionesService
{
    public ConfiguracionesService(ITokenService tokenService, EnumAPI enumAPI = EnumAPI.FileManager) : base("Catalogos/Configuraciones", tokenService, enumAPI)
    {
    }

    public async Task<Configuracion> SaveAsync(Configuracion item)
    {
        // The audit entry is rebuilt on every save: "Alta de Registro" when Id is 0,
        // "Actualización de Registro" otherwise.
        item.Trail = TrackingHelper.UpdateTrail(_trail, item.Trail, (item.Id == 0 ? "Alta" : "Actualización") + " de Registro");
        return await PostAsync("Save", item);
    }

    public async Task<Configuracion> DeleteAsync(long id)
    {
        return await DeleteAsync<Configuracion>("Delete", id);
    }

    public async Task<List<Configuracion>> GetConfiguraciones()
    {
        return await GetAsync<List<Configuracion>>("GetAll");
    }

    public async Task<Configuracion> GetConfiguracionById(long id)
    {
        return await GetAsync<Configuracion>($"GetId/{id}");
    }
}
