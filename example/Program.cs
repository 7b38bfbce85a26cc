/*
 * Turns command-line Type=Value pairs into claims and wraps them in a ClaimsPrincipal. It converts
 * that principal to TokenClaims, then to a UserModel, and prints the user's fields. It then
 * converts the user back to TokenClaims to show the role and admin flag. A malformed value ends
 * the run with exit code 1.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Text.Json;

namespace Melrinix.X.Auth.Contracts.Example
{
    public static class Program
    {
        /// <summary>
        /// Reads claims given as Type=Value arguments, rebuilds the user from them and prints it,
        /// then the claims made back from that user.
        /// </summary>
        public static int Main(string[] args)
        {
            List<Claim> claims = new();
            foreach (string arg in args)
            {
                // With a limit of 2, only the first '=' splits, so "Logins=a=b" gives the value
                // "a=b".
                string[] parts = arg.Split('=', 2);
                // Only these two short names map to the full ClaimTypes URIs; any other name, such
                // as IsVerified, is used as the claim type unchanged.
                string type = parts[0] switch
                {
                    "NameIdentifier" => ClaimTypes.NameIdentifier,
                    "Role" => ClaimTypes.Role,
                    _ => parts[0]
                };
                claims.Add(new Claim(type, parts[1]));
            }

            try
            {
                TokenClaims tokenClaims = TokenClaims.Get(new ClaimsPrincipal(new ClaimsIdentity(claims)));
                UserModel user = UserModel.Get(tokenClaims);
                Console.WriteLine($"Id: {user.Id}");
                Console.WriteLine($"Role: {user.Role}");
                Console.WriteLine($"IsVerified: {user.IsVerified}");
                Console.WriteLine($"Logins: {string.Join(", ", user.Logins)}");
                foreach (KeyValuePair<Guid, string> businessRole in user.RoleByBusiness)
                {
                    Console.WriteLine($"Business {businessRole.Key}: {businessRole.Value}");
                }

                // Converts the rebuilt user back into claims to show the round trip.
                TokenClaims madeBack = TokenClaims.Get(user);
                Console.WriteLine($"Claims made back: Role {madeBack.Role}, IsAdmin {madeBack.IsAdmin}");
                return 0;
            }
            catch (Exception e) when (e is FormatException || e is JsonException)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
