/*
 * Client for the "Expedientes/ExpedienteDocumentos" controller, FileManager API unless another
 * EnumAPI is given, sending save, delete, list and get-by-id calls through ApiBaseService and
 * returning the unwrapped envelope Data.
 */
using FileManager.Componentes.Models;
using FileManager.Componentes.Services.Autenticacion;
using FileManager.Componentes.Services.Common;
using FileManager.Modelos.Expedientes;
using Shared.Modelos;

namespace FileManager.Componentes.Services.FileManager;

public class ExpedientesDocumentosService : ApiBaseService, IExpedientesDocumentosService
{
    public ExpedientesDocumentosService(ITokenService tokenService, EnumAPI enumAPI = EnumAPI.FileManager) : base("Expedientes/ExpedienteDocumentos", tokenService, enumAPI)
    {
    }

    public async Task<ExpedienteDocumento> SaveAsync(ExpedienteDocumento item)
    {
        // Id 0 marks a new record and is traced as "Alta de Registro"; any other Id is traced as
        // "Actualización de Registro".
        item.Trail = TrackingHelper.UpdateTrail(_trail, item.Trail, (item.Id == 0 ? "Alta" : "Actualización") + " de Registro");
        return await PostAsync("Save", item);
    }

    public async Task<ExpedienteDocumento> DeleteAsync(long id)
    {
        return await DeleteAsync<ExpedienteDocumento>("Delete", id);
    }

    public async Task<List<ExpedienteDocumento>> GetExpedientesDocumentos()
    {
        return await GetAsync<List<ExpedienteDocumento>>("GetAll");
    }

    public async Task<ExpedienteDocumento> GetExpedienteDocumentoById(long id)
    {
        return await GetAsync<ExpedienteDocumento>($"GetId/{id}");
    }
}
