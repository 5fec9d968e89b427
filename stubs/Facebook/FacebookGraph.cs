// Stand-in for Facebook's servers behind the Facebook SDK stand-in (FB.cs): an in-memory social
// graph (the local user, friends who play or can be invited, Open Graph objects, app requests and
// feed posts) that answers the Graph API paths the game queries, with Graph-style field selection
// such as "id,name,friends.fields(name,id,picture.width(64).height(64))". Host and test side.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Facebook.StandIn
{
    public class FacebookUser
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string PictureUrl { get; set; }
        /// <summary>A friend who plays the game (listed in friends); otherwise in invitable_friends.</summary>
        public bool Installed { get; set; } = true;
    }

    /// <summary>An Open Graph object that requests point to, e.g. type "escapesaga:ink".</summary>
    public class FacebookObject
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string Title { get; set; }
    }

    public class FacebookRequest
    {
        public string Id { get; set; } = FacebookGraph.NextId();
        public string FromId { get; set; }
        public string ToId { get; set; }
        public string Message { get; set; }
        /// <summary>"send" or "askfor".</summary>
        public string ActionType { get; set; }
        public string ObjectId { get; set; }
    }

    public class FacebookPost
    {
        public string Id { get; set; }
        public string LinkDescription { get; set; }
    }

    public static class FacebookGraph
    {
        private static long nextId = 1000;

        /// <summary>The user who logs in on this device.</summary>
        public static FacebookUser Me { get; set; } = NewMe();
        public static readonly List<FacebookUser> Friends = new List<FacebookUser>();
        public static readonly List<FacebookObject> Objects = new List<FacebookObject>();
        /// <summary>Every app request, to the local user or sent by them (FB.AppRequest adds one per recipient).</summary>
        public static readonly List<FacebookRequest> Requests = new List<FacebookRequest>();
        /// <summary>What FB.Feed posted, in order.</summary>
        public static readonly List<FacebookPost> Feed = new List<FacebookPost>();
        /// <summary>When set, the login dialog is cancelled by the user.</summary>
        public static bool DeclineLogin { get; set; }
        /// <summary>When set, the request dialog is cancelled by the user: no error and no recipients.</summary>
        public static bool DeclineRequests { get; set; }
        /// <summary>Whether the device keeps a login for the next FB.Init (set by Login, cleared by Logout).</summary>
        public static bool RememberSession { get; set; }
        internal static string RememberedScopes;

        internal static string NextId() { return (++nextId).ToString(); }

        private static FacebookUser NewMe() { return new FacebookUser { Id = "100001", Name = "Local Player" }; }

        /// <summary>A friend's request arrives for the local user.</summary>
        public static FacebookRequest Receive(string fromId, string actionType, string objectId, string message = "")
        {
            var r = new FacebookRequest { FromId = fromId, ToId = Me.Id, ActionType = actionType, ObjectId = objectId, Message = message };
            Requests.Add(r);
            return r;
        }

        /// <summary>The app starts again: the SDK is not initialized and no one is logged in; the graph and a remembered session stay.</summary>
        public static void Restart() { FB.Reset(); }

        /// <summary>Forgets everything: SDK state, session, graph, requests and posts.</summary>
        public static void Reset()
        {
            FB.Reset();
            Me = NewMe();
            Friends.Clear(); Objects.Clear(); Requests.Clear(); Feed.Clear();
            DeclineLogin = false; DeclineRequests = false; RememberSession = false; RememberedScopes = null;
        }

        // ---- the Graph API ----

        internal static string Answer(string query, HttpMethod method, out string error)
        {
            error = null;
            int q = query.IndexOf('?');
            string path = (q < 0 ? query : query.Substring(0, q)).Trim('/');
            var args = new Dictionary<string, string>();
            if (q >= 0)
                foreach (var pair in query.Substring(q + 1).Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0) args[pair.Substring(0, eq)] = pair.Substring(eq + 1);
                }
            string token, fields;
            if (args.TryGetValue("access_token", out token) && token != FB.AccessToken) { error = "Invalid OAuth access token."; return null; }
            args.TryGetValue("fields", out fields);

            if (method == HttpMethod.GET && path == "me")
                return Project(Me, fields).ToJsonString();
            if (method == HttpMethod.GET && path == "me/apprequests")
                return List(Requests.Where(r => r.ToId == Me.Id), fields).ToJsonString();
            if (method == HttpMethod.DELETE && path.Length > 0 && !path.Contains("/"))
            {
                var request = Requests.FirstOrDefault(r => r.Id == path && (r.ToId == Me.Id || r.FromId == Me.Id));
                if (request == null) { error = "Unsupported delete request."; return null; }
                Requests.Remove(request);
                return "true";
            }
            // Only three requests get an answer here: GET me, GET me/apprequests, and DELETE of a
            // single request id. Any other path, such as me/friends or me/picture, ends in this
            // error, while the real Graph API serves those paths.
            error = "Unknown path components: /" + path;
            return null;
        }

        internal static string SendRequests(string message, string actionType, string objectId, string[] to, out string error)
        {
            error = null;
            var recipients = (to ?? new string[0]).Where(id => Friends.Any(f => f.Id == id)).Distinct().ToList();
            if (recipients.Count == 0) { error = "No valid recipients"; return null; }
            string requestId = NextId();
            foreach (var id in recipients)
                Requests.Add(new FacebookRequest
                {
                    Id = requestId + "_" + id, FromId = Me.Id, ToId = id, Message = message, ActionType = actionType,
                    ObjectId = objectId,
                });
            var list = new JsonArray();
            foreach (var id in recipients) list.Add(id);
            return new JsonObject { ["request"] = requestId, ["to"] = list }.ToJsonString();
        }

        private static JsonObject List(IEnumerable<object> items, string fields)
        {
            var data = new JsonArray();
            foreach (var item in items) data.Add(Project(item, fields));
            return new JsonObject { ["data"] = data };
        }

        private static JsonObject Project(object entity, string fields)
        {
            var result = new JsonObject();
            foreach (var spec in SplitTop(fields ?? "id"))
            {
                var mods = new Dictionary<string, string>();
                string name = ParseSpec(spec, mods);
                var value = Field(entity, name, mods);
                // A field the entity does not know gives null and is simply left out of the
                // answer. The real Graph API rejects a request for a field that does not exist
                // with an error instead.
                if (value != null) result[name] = value;
            }
            return result;
        }

        private static JsonNode Field(object entity, string name, Dictionary<string, string> mods)
        {
            string sub;
            mods.TryGetValue("fields", out sub);
            var user = entity as FacebookUser;
            if (user != null)
                switch (name)
                {
                    case "id": return user.Id;
                    case "name": return user.Name;
                    case "picture": return Picture(user, mods);
                    case "friends":
                    case "invitable_friends":
                        if (user != Me || !FB.GrantedScopes.Contains("user_friends")) return null;
                        return List(Friends.Where(f => f.Installed == (name == "friends")), sub);
                }
            var request = entity as FacebookRequest;
            if (request != null)
                switch (name)
                {
                    case "id": return request.Id;
                    case "from": return request.FromId == null ? null : Project(FindUser(request.FromId), sub);
                    case "to": return request.ToId == null ? null : Project(FindUser(request.ToId), sub ?? "id,name");
                    case "message": return request.Message;
                    case "action_type": return request.ActionType;
                    case "object":
                        if (request.ObjectId == null) return null;
                        var o = Objects.FirstOrDefault(x => x.Id == request.ObjectId) ?? new FacebookObject { Id = request.ObjectId };
                        return Project(o, sub);
                }
            var obj = entity as FacebookObject;
            if (obj != null)
                switch (name)
                {
                    case "id": return obj.Id;
                    case "type": return obj.Type;
                    case "title": return obj.Title;
                }
            return null;
        }

        private static FacebookUser FindUser(string id)
        {
            if (Me.Id == id) return Me;
            return Friends.FirstOrDefault(f => f.Id == id) ?? new FacebookUser { Id = id };
        }

        private static JsonNode Picture(FacebookUser user, Dictionary<string, string> mods)
        {
            var data = new JsonObject
            {
                ["url"] = user.PictureUrl,
                ["is_silhouette"] = user.PictureUrl == null,
                ["width"] = int.Parse(mods["width"]),
                ["height"] = int.Parse(mods["height"]),
            };
            return new JsonObject { ["data"] = data };
        }

        // Splits "a,b.fields(c,d),e" at the commas outside parentheses.
        private static IEnumerable<string> SplitTop(string fields)
        {
            int depth = 0, start = 0;
            for (int i = 0; i <= fields.Length; i++)
            {
                if (i == fields.Length || (fields[i] == ',' && depth == 0))
                {
                    var part = fields.Substring(start, i - start).Trim();
                    if (part.Length > 0) yield return part;
                    start = i + 1;
                }
                else if (fields[i] == '(') depth++;
                else if (fields[i] == ')') depth--;
            }
        }

        // "picture.width(64).height(64)" gives "picture" and the modifiers width=64, height=64.
        private static string ParseSpec(string spec, Dictionary<string, string> mods)
        {
            int dot = spec.IndexOf('.');
            if (dot < 0) return spec;
            string name = spec.Substring(0, dot);
            int i = dot;
            while (i < spec.Length && spec[i] == '.')
            {
                int open = spec.IndexOf('(', i);
                if (open < 0) break;
                int depth = 0, close = open;
                for (; close < spec.Length; close++)
                {
                    if (spec[close] == '(') depth++;
                    else if (spec[close] == ')' && --depth == 0) break;
                }
                mods[spec.Substring(i + 1, open - i - 1)] = spec.Substring(open + 1, Math.Max(0, close - open - 1));
                i = close + 1;
            }
            return name;
        }
    }
}
