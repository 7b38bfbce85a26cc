/*
 * Holds the claims a token carries and builds them from a ClaimsPrincipal by matching claim types,
 * or from a UserModel. Every property starts at a default (access type, User role, empty logins
 * and claims), so a claim absent from the principal leaves its default in place. UserModel.Get
 * performs the reverse step back to a user.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Text.Json;

namespace Melrinix.X.Auth.Contracts
{

    public class TokenClaims
    {
        public string[] Logins { get; set; } = Array.Empty<string>();
        public Guid Id { get; set; }
        public bool IsVerified { get; set; }
        public Guid PairKey { get; set; }
        public string Type { get; set; } = "access";
        public string Role { get; set; } = "User";
        public Dictionary<string, string> AdditionalClaims { get; set; } = new();
        public bool IsMelrinixStaff { get; set; }
        public bool IsAdmin { get; set; }
        
        public static TokenClaims Get(ClaimsPrincipal claimsPrincipal)
        {
            TokenClaims claims = new();
            // Each claim is matched by its type. Types not listed are ignored, and when a type
            // appears twice the later value overwrites the earlier one.
            foreach (Claim claim in claimsPrincipal.Claims)
            {
                switch (claim.Type)
                {
                    case ClaimTypes.NameIdentifier:
                        // Guid.Parse and bool.Parse throw a FormatException on a malformed value,
                        // so one bad claim fails the whole conversion.
                        claims.Id = Guid.Parse(claim.Value);
                        break;
                    case "IsVerified":
                        claims.IsVerified = bool.Parse(claim.Value);
                        break;
                    case "IsAdmin":
                        claims.IsAdmin = bool.Parse(claim.Value);
                        break;
                    case "IsMelrinixStaff":
                        claims.IsMelrinixStaff = bool.Parse(claim.Value);
                        break;
                    case "PairKey":
                        claims.PairKey = Guid.Parse(claim.Value);
                        break;
                    case "Type":
                        claims.Type = claim.Value;
                        break;
                    case ClaimTypes.Role:
                        claims.Role = claim.Value;
                        break;
                    case "Logins":
                        // Logins travel as one comma-joined string: "a,b" yields ["a","b"], while
                        // an empty value yields an array holding one empty string, not an empty
                        // array.
                        claims.Logins = claim.Value.Split(',');
                        break;
                    case "AdditionalClaims":
                        // The value must be JSON text for a string-to-string object. A JSON null
                        // deserializes to null and leaves AdditionalClaims null, which
                        // UserModel.Get later replaces with an empty dictionary.
                        claims.AdditionalClaims = JsonSerializer.Deserialize<Dictionary<string, string>>(claim.Value);
                        break;
                }
            }
            return claims;
        }

        /// <summary>
        /// IsAdmin is true for both MelrinixStaff and Overlord. PairKey stays Guid.Empty and Type
        /// stays "access". Logins and AdditionalClaims share the user's array and dictionary
        /// instances.
        /// </summary>
        public static TokenClaims Get(UserModel user)
        {
            return new TokenClaims
            {
                Id = user.Id,
                IsVerified = user.IsVerified,
                Role = UserModel.StringifyRole(user.Role),
                IsMelrinixStaff = user.IsMelrinixStaff,
                IsAdmin = user.Role == UserModel.Roles.MelrinixStaff || user.Role == UserModel.Roles.Overlord,
                Logins = user.Logins,
                AdditionalClaims = user.AdditionalClaims
                
            };
        }
    }
}
