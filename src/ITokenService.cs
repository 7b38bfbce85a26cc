/*
 * Declares the token operations: resolving a token to a user or claims principal, with or without
 * lifetime checks, and keeping dated deprecated token pairs to add, query and prune.
 */
using System;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Melrinix.X.Auth.Contracts
{
    public interface ITokenService
    {
        Task<UserModel> GetUserAsync(string token);

        ClaimsPrincipal GetTokenClaimsPrincipal(string token);
        
        ClaimsPrincipal GetTokenClaimsPrincipalWithoutLifeTimeValidation(string token);

        void DeleteDeprecatedTokens();

        void AddDeprecatedToken(DateTimeOffset date, TokenPair tokenPair);

        bool IsTokenDeprecated(string token);

        bool IsRefreshTokenDeprecated(string refreshToken);
    }
}
