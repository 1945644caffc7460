/*
 * Saves, lists, fetches by id and deletes Boveda records, and lists bovedas from a repository id.
 */
using FileManager.Modelos.Catalogos;

namespace FileManager.Componentes.Services.FileManager
{
    public interface IBovedasService
    {
        Task<List<Boveda>> GetListBovedasByRepositorio(long id);
        Task<List<Boveda>> GetBovedas();
        Task<Boveda> GetBovedaById(long id);
        Task<Boveda> DeleteAsync(long id);
        Task<Boveda> SaveAsync(Boveda item);
    }
}
