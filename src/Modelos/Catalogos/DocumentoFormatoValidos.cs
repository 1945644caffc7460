namespace FileManager.Modelos.Catalogos;

/// <summary>
/// Links a document type to one format it accepts.
/// </summary>
public class DocumentoFormatoValidos
{
    public DocumentoFormato DocumentoFormato { get; set; } = new();
}
