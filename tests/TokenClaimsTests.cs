/*
 * Tests TokenClaims.Get in both directions: from a ClaimsPrincipal built by the Principal helper,
 * and from a UserModel. The principal tests cover reading each known claim, defaults for absent
 * claims, exceptions on malformed values, and a JSON null for AdditionalClaims. The user tests
 * check the role name and the admin and staff flags for each role.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using Xunit;

namespace Melrinix.X.Auth.Contracts.Tests
{
    public class TokenClaimsTests
    {
        /// <summary>
        /// Builds a principal with a single identity holding one claim per tuple, in the given
        /// order.
        /// </summary>
        private static ClaimsPrincipal Principal(params (string Type, string Value)[] claims)
        {
            List<Claim> list = new();
            foreach ((string type, string value) in claims)
            {
                list.Add(new Claim(type, value));
            }
            return new ClaimsPrincipal(new ClaimsIdentity(list));
        }

        [Fact]
        public void GetFromPrincipalReadsKnownClaimsAndIgnoresOthers()
        {
            Guid id = Guid.NewGuid();
            Guid pairKey = Guid.NewGuid();

            TokenClaims claims = TokenClaims.Get(Principal(
                (ClaimTypes.NameIdentifier, id.ToString()),
                ("IsVerified", "true"),
                ("IsAdmin", "True"),
                ("IsMelrinixStaff", "true"),
                ("PairKey", pairKey.ToString()),
                ("Type", "refresh"),
                (ClaimTypes.Role, "MelrinixStaff"),
                ("Logins", "a@x.io,b@x.io"),
                ("AdditionalClaims", "{\"k\":\"v\"}"),
                ("Unknown", "ignored")));

            Assert.Equal(id, claims.Id);
            Assert.True(claims.IsVerified);
            Assert.True(claims.IsAdmin);
            Assert.True(claims.IsMelrinixStaff);
            Assert.Equal(pairKey, claims.PairKey);
            Assert.Equal("refresh", claims.Type);
            Assert.Equal("MelrinixStaff", claims.Role);
            Assert.Equal(new[] { "a@x.io", "b@x.io" }, claims.Logins);
            Assert.Equal("v", Assert.Single(claims.AdditionalClaims).Value);
        }

        [Fact]
        public void GetFromPrincipalKeepsDefaultsForAbsentClaims()
        {
            TokenClaims claims = TokenClaims.Get(Principal(("Unknown", "x")));

            // With no known claims, the expected defaults are Guid.Empty, the type "access", the
            // role "User" and empty collections.
            Assert.Equal(Guid.Empty, claims.Id);
            Assert.Equal("access", claims.Type);
            Assert.Equal("User", claims.Role);
            Assert.Empty(claims.Logins);
            Assert.Empty(claims.AdditionalClaims);
        }

        [Fact]
        public void GetFromPrincipalThrowsOnMalformedValues()
        {
            Assert.Throws<FormatException>(() => TokenClaims.Get(Principal((ClaimTypes.NameIdentifier, "not-a-guid"))));
            // "yes" is not a boolean word, so it is expected to throw FormatException, the same
            // type the example program catches.
            Assert.Throws<FormatException>(() => TokenClaims.Get(Principal(("IsVerified", "yes"))));
        }

        [Fact]
        public void JsonNullAdditionalClaimsStayNullThenBecomeEmptyOnTheUser()
        {
            // The JSON literal null deserializes to null, so TokenClaims keeps null while
            // UserModel.Get is expected to substitute an empty dictionary.
            TokenClaims claims = TokenClaims.Get(Principal(("AdditionalClaims", "null")));

            Assert.Null(claims.AdditionalClaims);
            Assert.Empty(UserModel.Get(claims).AdditionalClaims);
        }

        /// <summary>
        /// Overlord and MelrinixStaff both expect IsAdmin, while the check at 146 expects
        /// IsMelrinixStaff only for MelrinixStaff.
        /// </summary>
        [Theory]
        [InlineData(UserModel.Roles.Overlord, "Overlord", true)]
        [InlineData(UserModel.Roles.MelrinixStaff, "MelrinixStaff", true)]
        [InlineData(UserModel.Roles.User, "User", false)]
        public void GetFromUserMakesClaimsWithAdminForOverlordAndStaff(UserModel.Roles role, string roleName, bool isAdmin)
        {
            UserModel user = new() { Id = Guid.NewGuid(), Role = role, IsVerified = true, Logins = new[] { "a@x.io" } };

            TokenClaims claims = TokenClaims.Get(user);

            Assert.Equal(user.Id, claims.Id);
            Assert.True(claims.IsVerified);
            Assert.Equal(roleName, claims.Role);
            Assert.Equal(isAdmin, claims.IsAdmin);
            Assert.Equal(role == UserModel.Roles.MelrinixStaff, claims.IsMelrinixStaff);
            Assert.Equal(user.Logins, claims.Logins);
        }
    }
}
