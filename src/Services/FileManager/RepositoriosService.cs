/*
 * Client for the "Catalogos/Repositorios" controller, FileManager API by default, sending save,
 * delete, list and get-by-id requests through ApiBaseService.
 */
using FileManager.Componentes.Models;
using FileManager.Componentes.Services.Autenticacion;
using FileManager.Componentes.Services.Common;
using FileManager.Modelos.Catalogos;
using Shared.Modelos;

namespace FileManager.Componentes.Services.FileManager;

public class RepositoriosService : ApiBaseService, IRepositoriosService
{
    public RepositoriosService(ITokenService tokenService, EnumAPI enumAPI = EnumAPI.FileManager) : base("Catalogos/Repositorios", tokenService, enumAPI)
    {
    }

    public async Task<Repositorio> SaveAsync(Repositorio item)
    {
        // The trail records "Alta de Registro" when Id is 0 and "Actualización de Registro"
        // otherwise, and is attached before the item is posted.
        item.Trail = TrackingHelper.UpdateTrail(_trail, item.Trail, (item.Id == 0 ? "Alta" : "Actualización") + " de Registro");
        return await PostAsync("Save", item);
    }

    public async Task<Repositorio> DeleteAsync(long id)
    {
        return await DeleteAsync<Repositorio>("Delete", id);
    }

    public async Task<List<Repositorio>> GetRepositorio()
    {
        return await GetAsync<List<Repositorio>>("GetAll");
    }

    public async Task<Repositorio> GetRepositorioById(long id)
    {
        return await GetAsync<Repositorio>($"GetId/{id}");
    }
}
