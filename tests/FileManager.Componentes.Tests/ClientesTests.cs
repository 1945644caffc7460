using FileManager.Componentes.Models;
using FileManager.Componentes.Services.Autenticacion;
using FileManager.Componentes.Services.Common;
using FileManager.Componentes.Services.FileManager;
using FileManager.Modelos.Catalogos;
using FileManager.Modelos.Expedientes;
using static FileManager.Componentes.Tests.ApiStandIn;

namespace FileManager.Componentes.Tests;

/// <summary>
/// The service clients as a caller's code uses them, and the rules of ApiBaseService beneath them.
/// </summary>
[Collection("API")]
public class ClientesTests
{
    /// <summary>
    /// A token service with a token set, shared by the clients of each test. A TokenService with no
    /// token makes every request fail, as SinTokenLaPeticionVaSinAutorizacionYElFalloLlevaElCuerpo
    /// shows.
    /// </summary>
    private readonly TokenService _tokens = Tokens();

    /// <summary>List, get by id and delete of a saved item.</summary>
    private static async Task Consultar<T>(T item, Func<T, long> id, Func<Task<List<T>>> listar, Func<long, Task<T>> obtener, Func<long, Task<T>> eliminar)
    {
        // The saved item must appear in the full list.
        Assert.Contains(await listar(), x => id(x) == id(item));
        Assert.Equal(id(item), id(await obtener(id(item))));
        // Delete answers with the removed item, so its id is compared too.
        Assert.Equal(id(item), id(await eliminar(id(item))));
        // This lookup must come after the delete: a lookup of a missing id gives null rather than
        // throwing.
        Assert.Null(await obtener(id(item)));
    }

    [Fact]
    public async Task LosClientesDeCatalogosGuardanListanObtienenYEliminan()
    {
        var documentos = new DocumentosServices(_tokens);
        // The Documento goes in with Id 0, so the returned copy carries the id the server gave it.
        await Consultar(await documentos.SaveAsync(new Documento { Nombre = "Acta" }), x => x.Id, documentos.GetDocumentos, documentos.GetDocumentoById, documentos.DeleteAsync);
        var repositorios = new RepositoriosService(_tokens);
        await Consultar(await repositorios.SaveAsync(new Repositorio()), x => x.Id, repositorios.GetRepositorio, repositorios.GetRepositorioById, repositorios.DeleteAsync);
        var configuraciones = new ConfiguracionesService(_tokens);
        var configuracion = await configuraciones.SaveAsync(new Configuracion());
        var configuracionDocumentos = new ConfiguracionDocumentosService(_tokens);
        // The configuration is new, so the list for it can hold only this row, and Assert.Single
        // checks exactly that.
        var configuracionDocumento = await configuracionDocumentos.SaveAsync(new ConfiguracionDocumento { ConfiguracionId = configuracion.Id, DocumentoId = 1 });
        Assert.Equal(configuracionDocumento.Id, Assert.Single(await configuracionDocumentos.GetListByConfiguracionId(configuracion.Id)).Id);
        // The document row is removed before its configuration.
        await Consultar(configuracionDocumento, x => x.Id, configuracionDocumentos.GetDocumentos, configuracionDocumentos.GetConfiguracionDocumentoById, configuracionDocumentos.DeleteAsync);
        await Consultar(configuracion, x => x.Id, configuraciones.GetConfiguraciones, configuraciones.GetConfiguracionById, configuraciones.DeleteAsync);
    }

    [Fact]
    public async Task LosClientesDeExpedientesGuardanYConsultanElExpediente()
    {
        var referencia = NuevaReferencia();
        var expedientes = new ExpedientesService(_tokens);
        var expediente = await expedientes.SaveAsync(new Expediente { ReferenciaId = referencia, ConfiguracionId = 2 });
        var documentos = new ExpedientesDocumentosService(_tokens);
        var documento = await documentos.SaveAsync(new ExpedienteDocumento { ExpedienteId = expediente.Id, DocumentoId = 4 });
        var archivos = new ArchivoService(_tokens);
        // Contenido [1, 2, 3] comes back from GetContenidoArchivoById as Base64 text.
        var archivo = await archivos.SaveAsync(new Archivo { NombreReal = "foto.png", MimeType = "image/png", Contenido = [1, 2, 3] });
        var vinculos = new ExpedientesArchivosService(_tokens);
        var vinculo = await vinculos.SaveAsync(new ExpedienteArchivo { ArchivoId = archivo.Id, ExpedienteDocumentoId = documento.Id });

        // The lookup returns the case file with its documents and each document's linked files
        // nested, so the file's name can be read two levels down.
        var encontrado = await expedientes.GetExpedienteByRefConfig(referencia, 2);
        Assert.Equal(expediente.Id, encontrado.Id);
        Assert.Equal("foto.png", Assert.Single(Assert.Single(encontrado.ExpedienteDocumentos).Archivos!).Archivo.NombreReal);
        // A reference and configuration pair with no case file gives an Expediente whose Id is 0,
        // not null.
        Assert.Equal(0, (await expedientes.GetExpedienteByRefConfig(referencia, 1)).Id);
        Assert.Equal(vinculo.Id, Assert.Single(await vinculos.GetExpedienteArchivoByExpDocumentoId(documento.Id)).Id);
        Assert.Equal("AQID", await archivos.GetContenidoArchivoById(archivo.Id));

        // Deletes run in the reverse order of creation: link, file, document, then case file.
        await Consultar(vinculo, x => x.Id, vinculos.GetExpedienteArchivo, vinculos.GetExpedienteArchivoById, vinculos.DeleteAsync);
        await Consultar(archivo, x => x.Id, archivos.GetArchivos, archivos.GetArchivoById, archivos.DeleteAsync);
        await Consultar(documento, x => x.Id, documentos.GetExpedientesDocumentos, documentos.GetExpedienteDocumentoById, documentos.DeleteAsync);
        await Consultar(expediente, x => x.Id, expedientes.GetExpedientes, expedientes.GetExpedienteById, expedientes.DeleteAsync);
    }

    [Fact]
    public async Task ElTrailDiceAltaParaIdCeroYActualizacionDespues()
    {
        var documentos = new DocumentosServices(_tokens);
        var documento = await documentos.SaveAsync(new Documento { Nombre = "Acta" });
        // The first save has Id 0, so its trail reads "Alta de Registro".
        Assert.Equal("Alta de Registro", documento.Trail!.Movimiento);
        documento.Nombre = "Acta de nacimiento";
        await documentos.SaveAsync(documento);
        var guardado = await documentos.GetDocumentoById(documento.Id);
        // The second save keeps the id, so the stored record shows both the new name and
        // "Actualización de Registro".
        Assert.Equal(("Acta de nacimiento", "Actualización de Registro"), (guardado.Nombre, guardado.Trail!.Movimiento));
    }

    [Fact]
    public async Task UnClienteNuevoFuncionaAunqueSeHayanCreadoMuchosAntes()
    {
        // The component builds seven clients each time it opens, so 30 opens build 210.
        for (var i = 0; i < 210; i++)
            new DocumentosServices(_tokens);
        // After 210 clients have been built and dropped, one more must still get a non-empty
        // document list.
        Assert.NotEmpty(await new DocumentosServices(_tokens).GetDocumentos());
    }

    [Fact]
    public async Task SinTokenLaPeticionVaSinAutorizacionYElFalloLlevaElCuerpo()
    {
        var error = await Assert.ThrowsAsync<Exception>(() => new DocumentosServices(new TokenService()).GetDocumentos());
        Assert.Equal("No se pudo procesar la solicitud Se requiere un token", error.Message);
    }

    [Fact]
    public async Task UnStatus500LanzaElMensajeDelServidorYOtroStatusDaNull()
    {
        // The base client is built directly, so a string can be posted where a record is expected.
        var cliente = new ApiBaseService("Expedientes/Archivos", _tokens, EnumAPI.FileManager);
        var error = await Assert.ThrowsAsync<ApplicationException>(() => cliente.PostAsync("Save", "texto"));
        Assert.Equal("Se esperaba un registro", error.Message);
        // An unknown id answers Status 404, which the client reports as null rather than an
        // exception.
        Assert.Null(await new DocumentosServices(_tokens).GetDocumentoById(999999));
    }
}
