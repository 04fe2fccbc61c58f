/*
 * Issues an HS256-signed JWT for a user, with the user's id as an id claim and an expiry one hour
 * after issue in UTC. The signing key comes from JWT_SECRET when it is set, and otherwise from a
 * fixed fallback string.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using LorbeNex.DTO;
using Microsoft.IdentityModel.Tokens;

namespace LorbeNex
{
    public class JwtTokenGenerator
    {
        private readonly string secretKey = Environment.GetEnvironmentVariable("JWT_SECRET") ?? "YOUR_JWT_SECRET_OF_AT_LEAST_32_BYTES";

        public string GenerateJwtToken(UserInfo userInfo)
        {
            var credentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(secretKey)), SecurityAlgorithms.HmacSha256);
            var token = new JwtSecurityToken(
                claims: new[] { new Claim("id", userInfo.user.id.ToString()) },
                expires: DateTime.UtcNow.AddHours(1),
                signingCredentials: credentials);
            return new JwtSecurityTokenHandler().WriteToken(token);
        }
    }
}
