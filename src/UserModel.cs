/*
 * Describes a user by id, role, verification flag, logins and free-form extra claims. Its helpers
 * map roles to and from their string names and rebuild a user from TokenClaims. Parsing falls back
 * to User for any unknown name, so the three known names round-trip but anything else collapses to
 * User.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Melrinix.X.Auth.Contracts
{
    public class UserModel
    {
        public enum Roles
        {
            Overlord,
            MelrinixStaff,
            User
        }
        public Guid Id { get; set; }
        public Roles Role { get; set; }
        public bool IsVerified { get; set; }
        public string[] Logins { get; set; } = Array.Empty<string>();
        public Dictionary<string, string> AdditionalClaims { get; set; } = new Dictionary<string, string>();

        public bool IsOverlord => Role == Roles.Overlord;
        public bool IsMelrinixStaff => Role == Roles.MelrinixStaff;

        /// <summary>
        /// Decodes the businessRoles entry, a JSON object keyed by Guid strings, again on every
        /// read. Each read returns a new dictionary, so changes made to it are not kept. A stored
        /// JSON null gives null, and text that is not such an object throws.
        /// </summary>
        public Dictionary<Guid, string> RoleByBusiness
        {
            get
            {
                // try get additional claims containing string "businessRoles"
                if (AdditionalClaims.ContainsKey("businessRoles"))
                {
                    return JsonSerializer
                        .Deserialize<Dictionary<Guid, string>>(
                            AdditionalClaims["businessRoles"]);
                }

                return new Dictionary<Guid, string>();
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "overlord", an empty string or null all become
        /// User.
        /// </summary>
        public static Roles ParseRole(string role)
        {
            return role switch
            {
                "Overlord" => Roles.Overlord,
                "MelrinixStaff" => Roles.MelrinixStaff,
                _ => Roles.User
            };
        }
        
        /// <summary>
        /// Inverse of ParseRole for the three defined values. Any other number cast to Roles maps
        /// to "User".
        /// </summary>
        public static string StringifyRole(Roles role)
        {
            return role switch
            {
                Roles.Overlord => "Overlord",
                Roles.MelrinixStaff => "MelrinixStaff",
                _ => "User"
            };
        }

        /// <summary>
        /// PairKey and Type are dropped. IsAdmin and IsMelrinixStaff are not read from the claims,
        /// because IsMelrinixStaff follows from Role alone.
        /// </summary>
        public static UserModel Get(TokenClaims claims)
        {
            return new UserModel
            {
                AdditionalClaims = claims.AdditionalClaims ?? [],
                Id = claims.Id,
                IsVerified = claims.IsVerified,
                Logins = claims.Logins,
                Role = ParseRole(claims.Role)
            };
        }
    }
}
