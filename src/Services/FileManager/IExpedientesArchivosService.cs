/*
 * Stores links between an expediente document and an Archivo; the upload dialog calls SaveAsync
 * once per accepted file, after that Archivo is saved.
 */
using FileManager.Modelos.Expedientes;

namespace FileManager.Componentes.Services.FileManager
{
    public interface IExpedientesArchivosService
    {
        Task<ExpedienteArchivo> SaveAsync(ExpedienteArchivo item);
        Task<List<ExpedienteArchivo>> GetExpedienteArchivo();
        Task<ExpedienteArchivo> GetExpedienteArchivoById(long id);
        Task<List<ExpedienteArchivo>> GetExpedienteArchivoByExpDocumentoId(long id);
        Task<ExpedienteArchivo> DeleteAsync(long id);
    }
}
