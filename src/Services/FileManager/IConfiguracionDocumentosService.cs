/*
 * Saves, fetches by id, lists and deletes ConfiguracionDocumento records; GetListByConfiguracionId
 * takes a configuration id, and GetDocumentos returns ConfiguracionDocumento items, not Documento.
 */
using FileManager.Modelos.Catalogos;
using FileManager.Modelos.Expedientes;

namespace FileManager.Componentes.Services.FileManager
{
    public interface IConfiguracionDocumentosService
    {
        Task<ConfiguracionDocumento> SaveAsync(ConfiguracionDocumento item);
        Task<List<ConfiguracionDocumento>> GetListByConfiguracionId(long id);
        Task<ConfiguracionDocumento> GetConfiguracionDocumentoById(long id);
        Task<List<ConfiguracionDocumento>> GetDocumentos();
        Task<ConfiguracionDocumento> DeleteAsync(long id);
    }
}
