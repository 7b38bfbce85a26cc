/*
 * Pairs an access token string with its refresh token string. Both start empty, and the
 * parameterless constructor keeps them empty until they are set.
 */
namespace Melrinix.X.Auth.Contracts
{
    public class TokenPair
    {
        public string AccessToken { get; set; } = string.Empty;
        public string RefreshToken { get; set; } = string.Empty;

        public TokenPair()
        {
            
        }

        public TokenPair(string accessToken, string refreshToken)
        {
            AccessToken = accessToken;
            RefreshToken = refreshToken;
        }
    }
}
