/*
 * Saves, lists, fetches by id and deletes ExpedienteDocumento records, each call returning
 * ExpedienteDocumento data.
 */
using FileManager.Modelos.Expedientes;

namespace FileManager.Componentes.Services.FileManager
{
    public interface IExpedientesDocumentosService
    {
        Task<ExpedienteDocumento> SaveAsync(ExpedienteDocumento item);
        Task<List<ExpedienteDocumento>> GetExpedientesDocumentos();
        Task<ExpedienteDocumento> GetExpedienteDocumentoById(long id);
        Task<ExpedienteDocumento> DeleteAsync(long id);
    }
}
