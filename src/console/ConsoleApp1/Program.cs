/*
 * Sends the first command-line argument as a form field named "message" to a URL taken from app
 * settings, authenticating with a bearer token also read from app settings. It then parses the
 * JSON reply and prints a success or failure line. Every network call blocks on Result, so Main
 * runs fully synchronously.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net;
using Newtonsoft.Json;

namespace ConsoleApp1
{
    class Program
    {
        static void Main(string[] args)
            {
                // Running with no arguments throws IndexOutOfRangeException here, before any
                // request is made.
                string argText = args[0];

                string strAccessToken = System.Configuration.ConfigurationManager.AppSettings["token"];

                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Authorization
                    = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", strAccessToken);

                // セキュリティプロトコルをTLS 1.2に指定
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("message", argText)
                    });

                var apiUrl = System.Configuration.ConfigurationManager.AppSettings["apiUrl"];
                // Result blocks until the response arrives; the HTTP status code itself is never
                // inspected.
                var response = httpClient.PostAsync(apiUrl, formContent).Result;
                var responseTask = response.Content.ReadAsStringAsync();

                var result = JsonConvert.DeserializeObject<LineNotifyResult>(responseTask.Result);
                // Success is decided only by the status field in the JSON body, so a 200 there is
                // the one path to the success message.
                if (result.status == 200)
                {
                    System.Console.WriteLine("Message sent successfully!");
                }
                else
                {
                    System.Console.WriteLine("Message sending failed!");
                }

            }

            /// <summary>
            /// Lowercase property names match the reply's JSON keys, which Json.NET binds
            /// case-insensitively.
            /// </summary>
            public class LineNotifyResult
            {
                public int status { get; set; }
                public string message { get; set; }
            }


            public class Payload
            {
                [System.Text.Json.Serialization.JsonPropertyName("text")]
                public string Text { get; set; }
            }
    }
}
