/*
 * Saves, lists, fetches by id and deletes Repositorio records, each call returning Repositorio
 * data.
 */
using FileManager.Modelos.Catalogos;

namespace FileManager.Componentes.Services.FileManager
{
    public interface IRepositoriosService
    {
        Task<Repositorio> SaveAsync(Repositorio item);
        Task<List<Repositorio>> GetRepositorio();
        Task<Repositorio> GetRepositorioById(long id);
        Task<Repositorio> DeleteAsync(long id);
    }
}
