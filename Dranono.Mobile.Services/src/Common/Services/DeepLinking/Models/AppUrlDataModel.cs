/*
 * Parsed pieces of an app URL: the URL and its original string, path, sub-path and segments, plus
 * a string parameter map and an object data map.
 */
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Common.Services.DeepLinking.Models
{
    public class AppUrlDataModel
    {
        public string AppUrl { get; set; }
        public string Path { get; set; }
        public string SubPath { get; set; }
        public string[] Segments { get; set; }
        public string OriginalUrl { get; set; }
        public Dictionary<string, object> Data { get; set; }
        public Dictionary<string, string> Parameters { get; set; }
    }
}
