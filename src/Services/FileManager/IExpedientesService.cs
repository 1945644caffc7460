/*
 * Saves, fetches, lists and deletes Expediente records, including a lookup taking a reference id
 * and a configuration id together.
 */
using FileManager.Modelos.Expedientes;

namespace FileManager.Componentes.Services.FileManager
{
    public interface IExpedientesService
    {
        Task<Expediente> SaveAsync(Expediente item);
        Task<Expediente> GetExpedienteById(long id);
        Task<Expediente> GetExpedienteByRefConfig(long refId, long configId);
        Task<List<Expediente>> GetExpedientes();
        Task<Expediente> DeleteAsync(long id);
    }
}
