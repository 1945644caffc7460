/*
 * Keeps an access token, user info and application view model in memory as plain fields, each with
 * a get/set pair that does no validation. Getters return null until the matching setter runs.
 * ApiBaseService reads the token on every request.
 */
using Shared.Modelos;
using Sistemas.Modelos.ViewModels;

namespace FileManager.Componentes.Services.Autenticacion;

public class TokenService : ITokenService
{
    private string _token;
    private InfoUsuario _userInfo;
    private AplicacionViewModel _aplicacionViewModel;

    public TokenService()
    {
    }
    public string GetToken()
    {
        return _token;
    }

    public void SetToken(string token)
    {
        _token = token;
    }

    public InfoUsuario GetUserInfo()
    {
        return _userInfo;
    }

    public void SetUserInfo(InfoUsuario userInfo)
    {
        _userInfo = userInfo;
    }

    public AplicacionViewModel GetAplicacionViewModel()
    {
        return _aplicacionViewModel;
    }

    public void SetAplicacionViewModel(
        AplicacionViewModel aplicacionViewModel)
    {
        _aplicacionViewModel = aplicacionViewModel;
    }
}
