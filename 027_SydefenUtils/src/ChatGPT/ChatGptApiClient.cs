/*
 * Sends a text prompt to the OpenAI completions endpoint and returns the raw JSON response body as
 * a string, without parsing it. The constructor fixes the base address and bearer authorization on
 * one HttpClient, which every call to SendPrompt then reuses.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Sydefen.Utils.ChatGPT
{
    public class ChatGptApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _apiKey;

        public ChatGptApiClient(string apiKey)
        {
            _apiKey = apiKey;
            _httpClient = new HttpClient();
            _httpClient.BaseAddress = new Uri("https://api.openai.com/v1/");
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);
        }

        /// <summary>
        /// The prompt and model come from the caller, while max_tokens 150 and temperature 0.5 are
        /// fixed. The anonymous object is serialized with Json.NET, so its property names become
        /// the JSON keys exactly as written.
        /// </summary>
        public async Task<string> SendPrompt(string prompt, string model)
        {
            var requestBody = new
            {
                prompt = prompt,
                model = model,
                max_tokens = 150,
                temperature = 0.5
            };

            var requestJson = JsonConvert.SerializeObject(requestBody);
            var content = new StringContent(requestJson, Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync("completions", content);
            // Throws HttpRequestException for any non-success status, so callers get either an
            // exception or the body of a successful reply.
            response.EnsureSuccessStatusCode();

            var responseString = await response.Content.ReadAsStringAsync();
            return responseString;
        }
    }
}
