/*
 * Holds an application id, access token and the token's expiration time.
 */
namespace FileManager.Componentes.Models
{
    public class AuthData
    {
        public int ApplicationId { get; set; }
        public string AccessToken { get; set; }
        public DateTime ExpirationDate { get; set; }
    }
}
