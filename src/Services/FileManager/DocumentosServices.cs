/*
 * Client for the "Catalogos/Documentos" controller of the API chosen by enumAPI, FileManager by
 * default, mapping save, delete, list and lookup onto the Save, Delete, GetAll and GetId routes
 * through ApiBaseService.
 */
using FileManager.Componentes.Models;
using FileManager.Componentes.Services.Autenticacion;
using FileManager.Componentes.Services.Common;
using FileManager.Modelos.Catalogos;
using Shared.Modelos;

namespace FileManager.Componentes.Services.FileManager;

public class DocumentosServices : ApiBaseService, IDocumentosServices
{
    public DocumentosServices(ITokenService tokenService, EnumAPI enumAPI = EnumAPI.FileManager) : base("Catalogos/Documentos", tokenService, enumAPI)
    {
    }
    
    public async Task<Documento> SaveAsync(Documento item)
    {
        // An Id of 0 records "Alta de Registro", any other Id "Actualización de Registro"; the
        // trail is set on the item before it is posted.
        item.Trail = TrackingHelper.UpdateTrail(_trail, item.Trail, (item.Id == 0 ? "Alta" : "Actualización") + " de Registro");
        return await PostAsync("Save", item);
    }

    public async Task<Documento> DeleteAsync(long id)
    {
        return await DeleteAsync<Documento>("Delete", id);
    }

    public async Task<List<Documento>> GetDocumentos()
    {
        return await GetAsync<List<Documento>>("GetAll");
    }

    public async Task<Documento> GetDocumentoById(long id)
    {
        return await GetAsync<Documento>($"GetId/{id}");
    }
}
