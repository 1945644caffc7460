/*
 * Client for the "Expedientes/ExpedienteArchivos" controller, by default on the FileManager API,
 * offering save, delete, list and get by id through ApiBaseService, plus a list filtered by an
 * expediente documento id.
 */
using FileManager.Componentes.Models;
using FileManager.Componentes.Services.Autenticacion;
using FileManager.Componentes.Services.Common;
using FileManager.Modelos.Expedientes;
using Shared.Modelos;

namespace FileManager.Componentes.Services.FileManager;

public class ExpedientesArchivosService : ApiBaseService, IExpedientesArchivosService
{
    public ExpedientesArchivosService(ITokenService tokenService, EnumAPI enumAPI = EnumAPI.FileManager) : base("Expedientes/ExpedienteArchivos", tokenService, enumAPI)
    {
    }
    
    public async Task<ExpedienteArchivo> SaveAsync(ExpedienteArchivo item)
    {
        // The trail is updated before posting, so the saved item carries it; Id 0 is logged as
        // "Alta", anything else as "Actualización".
        item.Trail = TrackingHelper.UpdateTrail(_trail, item.Trail, (item.Id == 0 ? "Alta" : "Actualización") + " de Registro");
        return await PostAsync("Save", item);
    }

    public async Task<ExpedienteArchivo> DeleteAsync(long id)
    {
        return await DeleteAsync<ExpedienteArchivo>("Delete", id);
    }

    public async Task<List<ExpedienteArchivo>> GetExpedienteArchivo()
    {
        return await GetAsync<List<ExpedienteArchivo>>("GetAll");
    }

    public async Task<ExpedienteArchivo> GetExpedienteArchivoById(long id)
    {
        return await GetAsync<ExpedienteArchivo>($"GetId/{id}");
    }

    public async Task<List<ExpedienteArchivo>> GetExpedienteArchivoByExpDocumentoId(long id)
    {
        // For id 7 this requests "{BaseUri}/GetArchivosByExpedienteDocumentoId/7" and expects a
        // list in the envelope Data.
        return await GetAsync<List<ExpedienteArchivo>>($"GetArchivosByExpedienteDocumentoId/{id}");
    }
}
