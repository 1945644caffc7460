namespace FileManager.Modelos.Catalogos;

/// <summary>
/// A vault inside a repository.
/// </summary>
public class Boveda
{
}
