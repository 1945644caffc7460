/*
 * Gets and sets the token, user info and application view model; the upload dialog sets the token
 * before it uses the services.
 */
using Sistemas.Modelos.ViewModels;
using Shared.Modelos;

namespace FileManager.Componentes.Services.Autenticacion
{
    public interface ITokenService
    {
        string GetToken();
        InfoUsuario GetUserInfo();
        AplicacionViewModel GetAplicacionViewModel();
        void SetAplicacionViewModel(AplicacionViewModel aplicacionViewModel);
        void SetToken(string token);
        void SetUserInfo(InfoUsuario userInfo);
    }
}
