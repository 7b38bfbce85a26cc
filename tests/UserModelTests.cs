/*
 * Tests UserModel: rebuilding a user from TokenClaims, converting roles to and from their names,
 * the role flags, and the per-business roles read from the AdditionalClaims JSON.
 */
using System;
using Xunit;

namespace Melrinix.X.Auth.Contracts.Tests
{
    public class UserModelTests
    {
        [Fact]
        public void GetFromClaimsRebuildsTheUser()
        {
            TokenClaims claims = new()
            {
                Id = Guid.NewGuid(),
                IsVerified = true,
                Role = "Overlord",
                Logins = new[] { "a@x.io" },
                AdditionalClaims = new() { ["k"] = "v" }
            };

            UserModel user = UserModel.Get(claims);

            Assert.Equal(claims.Id, user.Id);
            Assert.True(user.IsVerified);
            Assert.Equal(UserModel.Roles.Overlord, user.Role);
            Assert.Equal(claims.Logins, user.Logins);
            Assert.Equal("v", user.AdditionalClaims["k"]);
        }

        [Fact]
        public void RoleNamesRoundTripAndMatchCaseSensitively()
        {
            // Each enum value must survive StringifyRole followed by ParseRole.
            foreach (UserModel.Roles role in Enum.GetValues<UserModel.Roles>())
            {
                Assert.Equal(role, UserModel.ParseRole(UserModel.StringifyRole(role)));
            }
            // Lowercase "overlord" does not match, so parsing is case-sensitive and an unknown
            // name falls back to User.
            Assert.Equal(UserModel.Roles.User, UserModel.ParseRole("overlord"));
            Assert.True(new UserModel { Role = UserModel.Roles.Overlord }.IsOverlord);
            // Unlike the TokenClaims IsAdmin flag, IsMelrinixStaff is false for Overlord.
            Assert.False(new UserModel { Role = UserModel.Roles.Overlord }.IsMelrinixStaff);
            Assert.True(new UserModel { Role = UserModel.Roles.MelrinixStaff }.IsMelrinixStaff);
        }

        [Fact]
        public void RoleByBusinessReadsBusinessRolesClaim()
        {
            Guid business = Guid.NewGuid();
            // A new user has no businessRoles entry, so RoleByBusiness is expected to be empty,
            // and AdditionalClaims must already exist for the assignment below.
            UserModel user = new();

            Assert.Empty(user.RoleByBusiness);

            // The doubled braces produce literal braces, giving JSON such as {"<guid>":"Owner"}
            // that maps a business id to its role name.
            user.AdditionalClaims["businessRoles"] = $"{{\"{business}\":\"Owner\"}}";
            Assert.Equal("Owner", user.RoleByBusiness[business]);
        }
    }
}
