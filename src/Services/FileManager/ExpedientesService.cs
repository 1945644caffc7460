/*
 * Client for the "Expedientes/Expedientes" controller, FileManager API by default, covering save,
 * delete, list and get by id, plus a lookup by a reference id and a configuration id, all through
 * ApiBaseService.
 */
using FileManager.Componentes.Models;
using FileManager.Componentes.Services.Autenticacion;
using FileManager.Componentes.Services.Common;
using FileManager.Modelos.Expedientes;
using Shared.Modelos;

namespace FileManager.Componentes.Services.FileManager;

public class ExpedientesService : ApiBaseService, IExpedientesService
{
    public ExpedientesService(ITokenService tokenService, EnumAPI enumAPI = EnumAPI.FileManager) : base("Expedientes/Expedientes", tokenService, enumAPI)
    {
    }
    
    public async Task<Expediente> SaveAsync(Expediente item)
    {
        // The action text chosen from Id, "Alta" for 0 and "Actualización" otherwise, goes into
        // the trail before the POST.
        item.Trail = TrackingHelper.UpdateTrail(_trail, item.Trail, (item.Id == 0 ? "Alta" : "Actualización") + " de Registro");
        return await PostAsync("Save", item);
    }

    public async Task<Expediente> DeleteAsync(long id)
    {
        return await DeleteAsync<Expediente>("Delete", id);
    }

    public async Task<List<Expediente>> GetExpedientes()
    {
        return await GetAsync<List<Expediente>>("GetAll");
    }

    public async Task<Expediente> GetExpedienteById(long id)
    {
        return await GetAsync<Expediente>($"GetId/{id}");
    }

    public async Task<Expediente> GetExpedienteByRefConfig(long refId, long configId)
    {
        // Path order is reference id then configuration id: refId 3 and configId 9 request
        // "{BaseUri}/GetExpedienteByReferenciaConfiguracion/3/9".
        return await GetAsync<Expediente>($"GetExpedienteByReferenciaConfiguracion/{refId}/{configId}");
    }
}
