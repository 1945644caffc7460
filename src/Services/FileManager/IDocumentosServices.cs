/*
 * Saves, lists, fetches by id and deletes Documento records, each call returning Documento data.
 */
using FileManager.Modelos.Catalogos;

namespace FileManager.Componentes.Services.FileManager
{
    public interface IDocumentosServices
    {
        Task<Documento> SaveAsync(Documento item);
        Task<List<Documento>> GetDocumentos();
        Task<Documento> GetDocumentoById(long id);
        Task<Documento> DeleteAsync(long id);
    }
}
