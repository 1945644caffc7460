/*
 * Saves, lists, fetches by id and deletes Archivo records; a file's content by id comes back as a
 * string.
 */
using FileManager.Modelos.Expedientes;

namespace FileManager.Componentes.Services.FileManager
{
    public interface IArchivoService
    {
        Task<Archivo> SaveAsync(Archivo item);
        Task<string> GetContenidoArchivoById(long id);
        Task<List<Archivo>> GetArchivos();
        Task<Archivo> GetArchivoById(long id);
        Task<Archivo> DeleteAsync(long id);
    }
}
