/*
 * Sends authenticated requests through one HttpClient that carries the base address and a Bearer
 * API key. GetInfoOfAuthenticatedUser blocks on a GET of api/user and turns its JSON body into
 * UserInfo.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using LorbeNex.DTO;
using Newtonsoft.Json;

namespace LorbeNex.Helpers
{
    public class BackendAPIClient
    {
        private readonly HttpClient httpClient = new HttpClient();

        public BackendAPIClient(string baseUrl, string apiKey)
        {
            httpClient.BaseAddress = new System.Uri(baseUrl);
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);
        }

        public UserInfo GetInfoOfAuthenticatedUser()
        {
            var response = httpClient.GetAsync("api/user").Result;
            // A non-success status throws HttpRequestException here.
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<UserInfo>(response.Content.ReadAsStringAsync().Result);
        }
    }
}
