// Stand-in for the web portal hosting the game's page, its JavaScript side: the page address with the portal's URL
// parameters (the PORTAL_PAGE_URL setting, else a page on this machine for viewer 1), and the portal's API reached
// through Application.ExternalCall("callPortalApi", object, callback, method, name, value, …): users.get, friends.get
// (the friends as users), wall.post (logged) and payments.getItem; the payments dialog ("showOrderBox") answers "cancel",
// so nothing is ever paid. Users and goods come from portal.json; each answer goes back by SendMessage, as JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;

namespace WebPortal
{
    public static class Portal
    {
        private static JsonNode _data;
        private static int _posts;

        public static string PageAddress
        {
            get
            {
                return Environment.GetEnvironmentVariable("PORTAL_PAGE_URL")
                    ?? "http://127.0.0.1/game.html?api_id=1&viewer_id=1&auth_key=local&app_url=http%3A%2F%2F127.0.0.1%2Fapp1";
            }
        }

        private static JsonNode Data
        {
            get { return _data ?? (_data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "WebPortal", "portal.json")))); }
        }

        // The one script the game runs asks the page to send its address back.
        internal static void Eval(string script)
        {
            Match call = Regex.Match(script, @"SendMessage\('([^']*)', '([^']*)', window\.location\.toString\(\)\);");
            if (call.Success)
            {
                Send(call.Groups[1].Value, call.Groups[2].Value, PageAddress);
            }
        }

        internal static void Call(string function, object[] args)
        {
            if (function == "showOrderBox")
            {
                Debug.Log("[WebPortal] payments dialog for " + args[2] + ": cancelled");
                Send((string)args[0], (string)args[1], "cancel");
            }
            else if (function == "callPortalApi")
            {
                var parameters = new Dictionary<string, string>();
                for (int i = 3; i + 1 < args.Length; i += 2)
                {
                    parameters[(string)args[i]] = (string)args[i + 1];
                }
                Send((string)args[0], (string)args[1], Api((string)args[2], parameters));
            }
        }

        private static string Api(string method, Dictionary<string, string> parameters)
        {
            var users = Data["users"].AsArray();
            switch (method)
            {
                case "users.get":
                    var ids = parameters["user_ids"].Split(',');
                    return Answer(users.Where(u => ids.Contains((string)u["id"])));
                case "friends.get":
                    var user = users.FirstOrDefault(u => (string)u["id"] == parameters["user_id"]);
                    return user == null ? Error("no such user") : Answer(users.Where(u => user["friends"].AsArray().Any(f => (string)f == (string)u["id"])));
                case "wall.post":
                    _posts++;
                    Debug.Log("[WebPortal] wall post " + _posts + " by " + parameters["owner_id"] + ": " + parameters["message"] + " " + parameters["attachments"]
                        + (parameters["photo"] == "" ? "" : " with " + parameters["photo_name"] + " (" + Convert.FromBase64String(parameters["photo"]).Length + " bytes)"));
                    return "{\"response\":{\"post_id\":" + _posts + "}}";
                case "payments.getItem":
                    var item = Data["items"].AsArray().FirstOrDefault(i => (string)i["item_id"] == parameters["item_id"]);
                    return item == null ? Error("no such item") : "{\"response\":" + item.ToJsonString() + "}";
            }
            return Error("unknown method " + method);
        }

        private static string Answer(IEnumerable<JsonNode> found)
        {
            return "{\"response\":[" + string.Join(",", found.Select(n => n.ToJsonString())) + "]}";
        }

        private static string Error(string message)
        {
            return "{\"error\":" + JsonValue.Create(message).ToJsonString() + "}";
        }

        private static void Send(string objectName, string method, string value)
        {
            GameObject.Find(objectName).SendMessage(method, value);
        }
    }
}
