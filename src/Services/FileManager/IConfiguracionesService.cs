/*
 * Saves, fetches by id, lists and deletes Configuracion records; save and delete each return a
 * Configuracion.
 */
using FileManager.Modelos.Catalogos;
using FileManager.Modelos.Expedientes;

namespace FileManager.Componentes.Services.FileManager
{
    public interface IConfiguracionesService
    {
        Task<Configuracion> SaveAsync(Configuracion item);
        Task<Configuracion> GetConfiguracionById(long id);
        Task<List<Configuracion>> GetConfiguraciones();
        Task<Configuracion> DeleteAsync(long id);
    }
}
