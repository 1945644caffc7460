/*
 * Renders ExpedienteComponent in a bUnit context with MudBlazor's services and drives it as a user
 * would. Opening it creates or finds the case file, the upload dialog filters files by format, and
 * each table row's buttons preview, download and delete. Dialogs render in the MudDialogProvider
 * built in the constructor, not inside the component, so dialog markup and buttons are searched
 * through _dialogos. Snackbar text comes from ISnackbar. Case files that need stored files are
 * saved first through the service clients, each under its own reference, and the component is then
 * opened over them.
 */
using System.Text;
using Bunit;
using FileManager.Componentes.Pages.App.Catalogos.Expedientes;
using FileManager.Componentes.Services.FileManager;
using FileManager.Modelos.Catalogos;
using FileManager.Modelos.Expedientes;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;
using static FileManager.Componentes.Tests.ApiStandIn;

namespace FileManager.Componentes.Tests;

/// <summary>
/// ExpedienteComponent as a host renders it: MudBlazor's services and providers, a token, a
/// reference and a configuration, against the API stand-in.
/// </summary>
[Collection("API")]
public class ExpedienteComponentTests : BunitContext, IAsyncLifetime
{
    private static readonly TimeSpan Espera = TimeSpan.FromSeconds(10);
    private readonly IRenderedComponent<MudDialogProvider> _dialogos;

    public ExpedienteComponentTests()
    {
        Services.AddMudServices();
        // Loose mode lets JavaScript calls that were never set up return defaults instead of
        // failing the render. The saveAsFile call can still be inspected afterwards.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // The popover and dialog providers are rendered in this context before the component, so
        // its menus and dialogs have somewhere to render.
        Render<MudPopoverProvider>();
        _dialogos = Render<MudDialogProvider>();
    }

    // MudBlazor's services are only disposed asynchronously.
    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

    Task IAsyncLifetime.DisposeAsync() => DisposeAsync().AsTask();

    /// <summary>
    /// The message of every snackbar shown so far in this test's context.
    /// </summary>
    private IEnumerable<string> Mensajes => Services.GetRequiredService<ISnackbar>().ShownSnackbars.Select(x => x.Message!);

    private IRenderedComponent<ExpedienteComponent> Abrir(long referencia, long configuracion = 1)
    {
        // The component takes its token, reference and configuration as parameters.
        var cut = Render<ExpedienteComponent>(p => p.Add(x => x.sToken, "prueba").Add(x => x.paramReferenciaId, referencia).Add(x => x.paramConfiguracionId, configuracion));
        // Tabs appear once the document types have loaded; tests wait for them before touching
        // anything.
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll(".mud-tab")), Espera);
        return cut;
    }

    /// <summary>
    /// A case file saved through the clients with one document of the given type holding the
    /// named files (1.5 MB each, as the API reports them); returns its reference.
    /// </summary>
    private static async Task<long> ExpedienteConArchivos(long documentoId, params string[] nombres)
    {
        // A new reference, so this case file is the only one the component can find for it.
        var referencia = NuevaReferencia();
        var tokens = Tokens();
        var expediente = await new ExpedientesService(tokens).SaveAsync(new Expediente { ReferenciaId = referencia, ConfiguracionId = 1 });
        var documento = await new ExpedientesDocumentosService(tokens).SaveAsync(new ExpedienteDocumento { ExpedienteId = expediente.Id, DocumentoId = documentoId });
        foreach (var nombre in nombres)
        {
            // 1572864 bytes is 1.5 × 1048576, which the table shows as "1.5 MB". The content is
            // the UTF-8 bytes of the name, so preview and download carry the Base64 of the name.
            var archivo = await new ArchivoService(tokens).SaveAsync(new Archivo { NombreReal = nombre, MimeType = "application/pdf", Tamanio = 1572864, Contenido = Encoding.UTF8.GetBytes(nombre) });
            await new ExpedientesArchivosService(tokens).SaveAsync(new ExpedienteArchivo { ArchivoId = archivo.Id, ExpedienteDocumentoId = documento.Id });
        }
        return referencia;
    }

    /// <summary>
    /// Index of the button in the first row: 0 previews, 1 downloads, 2 deletes.
    /// </summary>
    private static void Accion(IRenderedComponent<ExpedienteComponent> cut, int boton) =>
        cut.FindAll("tbody tr")[0].QuerySelectorAll("button")[boton].Click();

    /// <summary>
    /// Exactly one dialog button may have this trimmed text; otherwise Single throws.
    /// </summary>
    private void Boton(string texto) => _dialogos.FindAll("button").Single(x => x.TextContent.Trim() == texto).Click();

    [Fact]
    public async Task AbrirCreaElExpedienteConSusTiposYDespuesLoEncuentra()
    {
        var referencia = NuevaReferencia();
        var creado = Abrir(referencia);
        // Configuration 1 yields three tabs, in this order.
        Assert.Equal(["Comprobante de domicilio", "Contrato", "Identificación oficial"], creado.FindAll(".mud-tab").Select(x => x.TextContent.Trim()));
        Assert.Single(creado.FindAll(".mud-badge-dot"));
        // The case file's documents are saved after the tabs render, so the count is waited for.
        creado.WaitForAssertion(() => Assert.Equal(3, creado.Instance.elementExpediente.ExpedienteDocumentos.Count), Espera);

        var expediente = Assert.Single(await new ExpedientesService(Tokens()).GetExpedientes(), x => x.ReferenciaId == referencia);
        var encontrado = Abrir(referencia);
        // A second open for the same reference loads the existing case file, with the same id.
        encontrado.WaitForAssertion(() => Assert.Equal(expediente.Id, encontrado.Instance.elementExpediente.Id), Espera);
        Assert.Equal(creado.FindAll(".mud-tab").Select(x => x.TextContent), encontrado.FindAll(".mud-tab").Select(x => x.TextContent));
        // Still one case file for the reference, so the second open created nothing.
        Assert.Single(await new ExpedientesService(Tokens()).GetExpedientes(), x => x.ReferenciaId == referencia);
    }

    [Fact]
    public async Task AbrirDejaFueraLosTiposQueElCatalogoNoTiene()
    {
        var tokens = Tokens();
        var configuracion = await new ConfiguracionesService(tokens).SaveAsync(new Configuracion());
        // Document 999 is saved into the configuration but is not in the document catalogue; only
        // 2 is.
        foreach (var documentoId in new long[] { 999, 2 })
            await new ConfiguracionDocumentosService(tokens).SaveAsync(new ConfiguracionDocumento { ConfiguracionId = configuracion.Id, DocumentoId = documentoId });
        var referencia = NuevaReferencia();
        var creado = Abrir(referencia, configuracion.Id);
        // On creation only the catalogued type 2 gets a case document.
        creado.WaitForAssertion(() => Assert.Equal(2, Assert.Single(creado.Instance.elementExpediente.ExpedienteDocumentos).DocumentoId), Espera);

        var expediente = await new ExpedientesService(tokens).GetExpedienteByRefConfig(referencia, configuracion.Id);
        // A type-999 document is added to the stored case file directly, behind the component's
        // back.
        await new ExpedientesDocumentosService(tokens).SaveAsync(new ExpedienteDocumento { ExpedienteId = expediente.Id, DocumentoId = 999 });
        var encontrado = Abrir(referencia, configuracion.Id);
        // On reopening, the loaded case file keeps both documents.
        encontrado.WaitForAssertion(() => Assert.Equal(2, encontrado.Instance.elementExpediente.ExpedienteDocumentos.Count), Espera);
        // Yet only the catalogued type gets a tab.
        Assert.Equal(["Comprobante de domicilio"], encontrado.FindAll(".mud-tab").Select(x => x.TextContent.Trim()));
    }

    [Fact]
    public void CargarGuardaLosArchivosPermitidosYRechazaLosDemas()
    {
        var cut = Abrir(NuevaReferencia());
        // The first button in the tab panel opens the upload dialog.
        cut.WaitForElement(".mud-tabs-panels button", Espera).Click();
        _dialogos.WaitForAssertion(() => Assert.Contains("Carga tus archivos", _dialogos.Markup));

        _dialogos.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("uno", "uno.pdf"));
        // Limpiar empties the selection, so no chips remain.
        Boton("Limpiar");
        _dialogos.WaitForAssertion(() => Assert.Empty(_dialogos.FindAll(".mud-chip")));

        // A new selection takes the place of the one before it.
        _dialogos.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("tres", "tres.pdf"));
        // The extension check ignores case, so "dos.PDF" is accepted. The .txt file is dropped
        // with a snackbar while the others stay.
        _dialogos.FindComponent<InputFile>().UploadFiles(
            InputFileContent.CreateFromText("uno", "uno.pdf", contentType: "application/pdf"),
            InputFileContent.CreateFromText("dos", "dos.PDF", contentType: "application/pdf"),
            InputFileContent.CreateFromText("nota", "nota.txt"));
        Assert.Contains("El archivo nota.txt no tiene un formato permitido para este tipo de documento", Mensajes);
        Assert.Equal(["uno.pdf", "dos.PDF"], _dialogos.FindAll(".mud-chip").Select(x => x.TextContent.Trim()));

        // Cargar saves both files, and the table then lists them in the order they were chosen.
        Boton("Cargar");
        cut.WaitForAssertion(() => Assert.Equal(["uno.pdf", "dos.PDF"], cut.FindAll("tbody tr td:first-child").Select(x => x.TextContent)), Espera);
        Assert.Contains("Archivos guardados correctamente", Mensajes);
        // The dialog closes after the save.
        Assert.Empty(_dialogos.FindAll(".mud-dialog"));
    }

    [Fact]
    public async Task LaTablaMuestraOrdenaYPagina()
    {
        // Six files, saved in this order, on a table that shows five rows a page.
        var cut = Abrir(await ExpedienteConArchivos(2, "c.pdf", "f.pdf", "a.pdf", "e.pdf", "b.pdf", "d.pdf"));
        cut.WaitForAssertion(() => Assert.Equal(5, cut.FindAll("tbody tr").Count), Espera);
        var celdas = cut.FindAll("tbody tr")[0].QuerySelectorAll("td").Select(x => x.TextContent).ToList();
        // Unsorted, the first row is the first file saved, with its size formatted and a parseable
        // date.
        Assert.Equal(("c.pdf", "1.5 MB"), (celdas[0], celdas[1]));
        Assert.True(DateTime.TryParse(celdas[2], out _));

        cut.FindAll(".mud-table-sort-label")[0].Click();
        // The first sort label sorts by name ascending.
        Assert.Equal(["a.pdf", "b.pdf", "c.pdf", "d.pdf", "e.pdf"], cut.FindAll("tbody tr td:first-child").Select(x => x.TextContent));
        cut.Find("button[aria-label='Next page']").Click();
        // The sixth name moves to page two.
        Assert.Equal("f.pdf", cut.Find("tbody tr td:first-child").TextContent);
    }

    [Fact]
    public async Task PrevisualizarAbreElContenidoSoloSiElTipoTieneFormatoVisible()
    {
        // Document type 1 has a format that can be previewed.
        var cut = Abrir(await ExpedienteConArchivos(1, "ine.pdf"));
        cut.WaitForAssertion(() => Accion(cut, 0), Espera);
        // The preview embeds the content as a data URL: the MIME type plus the Base64 of the
        // name's bytes.
        _dialogos.WaitForAssertion(() => Assert.Equal("data:application/pdf;base64,aW5lLnBkZg==", _dialogos.Find("object").GetAttribute("data")), Espera);
        Assert.Contains("Archivo Preview", _dialogos.Markup);

        // Type 3 with a .txt file has no previewable format.
        var contrato = Abrir(await ExpedienteConArchivos(3, "contrato.txt"));
        contrato.WaitForAssertion(() => Accion(contrato, 0), Espera);
        // Instead of a dialog, a snackbar says so.
        contrato.WaitForAssertion(() => Assert.Contains("Vista Previa no disponible", Mensajes), Espera);
        // The only object element is still the one from the first preview, so no second dialog
        // opened.
        Assert.Single(_dialogos.FindAll("object"));
    }

    [Fact]
    public async Task DescargarEntregaElContenidoASaveAsFile()
    {
        var cut = Abrir(await ExpedienteConArchivos(2, "recibo.pdf"));
        cut.WaitForAssertion(() => Accion(cut, 1), Espera);
        // The call comes after the last render, so it is waited for by itself.
        Assert.True(SpinWait.SpinUntil(() => JSInterop.Invocations["saveAsFile"].Count > 0, Espera));
        // saveAsFile receives the file name, the content as Base64 and the MIME type, in that
        // order.
        Assert.Equal(["recibo.pdf", "cmVjaWJvLnBkZg==", "application/pdf"], JSInterop.VerifyInvoke("saveAsFile").Arguments);
    }

    [Fact]
    public async Task EliminarPreguntaYSoloBorraAlConfirmar()
    {
        var cut = Abrir(await ExpedienteConArchivos(2, "recibo.pdf"));
        cut.WaitForAssertion(() => Accion(cut, 2), Espera);
        _dialogos.WaitForAssertion(() => Assert.Contains("¿Desea eliminar el registro?", _dialogos.Markup));
        // Cancelling leaves the file on the server.
        Boton("Cancelar");
        var archivos = await new ArchivoService(Tokens()).GetArchivos();
        Assert.Contains(archivos, x => x.NombreReal == "recibo.pdf");

        Accion(cut, 2);
        _dialogos.WaitForAssertion(() => Assert.Contains("¿Desea eliminar el registro?", _dialogos.Markup));
        // Confirming deletes the file, so the table shows its empty message and the stored file
        // count drops by one.
        Boton("Eliminar");
        cut.WaitForAssertion(() => Assert.Contains("No se encontró información", cut.Markup), Espera);
        Assert.Contains("Registro eliminado correctamente", Mensajes);
        Assert.Equal(archivos.Count - 1, (await new ArchivoService(Tokens()).GetArchivos()).Count);
    }
}
