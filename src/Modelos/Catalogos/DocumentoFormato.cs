namespace FileManager.Modelos.Catalogos;

/// <summary>
/// A file format; MimeType holds the extension with its leading dot, such as ".pdf".
/// </summary>
public class DocumentoFormato
{
    public string MimeType { get; set; } = string.Empty;
}
