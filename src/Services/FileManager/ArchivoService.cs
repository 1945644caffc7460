/*
 * Wraps the file endpoints of the FileManager API. Each method names an action under
 * Expedientes/Archivos and hands it to the inherited GetAsync, PostAsync or DeleteAsync, typed as
 * the caller asks. SaveAsync first puts a fresh audit entry on the item. A file's content is read
 * on its own, through GetContenidoArchivoById.
 */
using FileManager.Componentes.Models;
using FileManager.Componentes.Services.Autenticacion;
using FileManager.Componentes.Services.Common;
using FileManager.Modelos.Expedientes;
using Shared.Modelos;

namespace FileManager.Componentes.Services.FileManager;

/// <summary>
/// Client for the Expedientes/Archivos controller, which stores the files' content.
/// </summary>
public class ArchivoService : ApiBaseService, IArchivoService
{
    /// <summary>
    /// Only the token service is required; enumAPI defaults to EnumAPI.FileManager.
    /// </summary>
    public ArchivoService(ITokenService tokenService, EnumAPI enumAPI = EnumAPI.FileManager) : base("Expedientes/Archivos", tokenService, enumAPI)
    {
    }

    public async Task<Archivo> SaveAsync(Archivo item)
    {
        // An Id of 0 marks a new record, so the entry reads "Alta de Registro"; any other Id gives
        // "Actualización de Registro". The new entry replaces any trail the item already had.
        item.Trail = TrackingHelper.UpdateTrail(_trail, item.Trail, (item.Id == 0 ? "Alta" : "Actualización") + " de Registro");
        return await PostAsync("Save", item);
    }

    public async Task<Archivo> DeleteAsync(long id)
    {
        return await DeleteAsync<Archivo>("Delete", id);
    }

    public async Task<List<Archivo>> GetArchivos()
    {
        return await GetAsync<List<Archivo>>("GetAll");
    }

    public async Task<Archivo> GetArchivoById(long id)
    {
        return await GetAsync<Archivo>($"GetId/{id}");
    }

    public async Task<string> GetContenidoArchivoById(long id)
    {
        // Data is the stored content as Base64 text.
        return await GetAsync<string>($"GetContenidoArchivoById/{id}");
    }
}
